/*
 * Checks the rules the game depends on, one area per test, each with hand-worked inputs and
 * expected values. Value types such as CustomInteger, PowerUpItem and CommonRandomResult are
 * tested on their own. Anything that needs the game's managers, saved prefs or service classes
 * opens an App first and disposes of it through using. Saved state is read back through
 * SaveManager and PlayerPrefs; in the purchase test it is read again after a second app.Start. The
 * colour stops come from BlockColorSettings.json, so changing that data changes these
 * expectations.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityGame.Obrarex;
using UnityMyIAP;
using UnityMyMultiLanguage;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the jobs rest on, related cases grouped in one test each.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds a CustomInteger from a digit string, so values beyond long's range can be written
        /// out in full.
        /// </summary>
        static CustomInteger Big(string digits) => new CustomInteger(digits);

        [Fact]
        public void CustomInteger_ArithmeticAndComparison()
        {
            // The carry runs across every digit: 21 nines plus 2 is 10^21 + 1, a 22-digit result.
            Assert.Equal("1000000000000000000001", (Big("999999999999999999999") + 2).ToString());
            Assert.Equal("-5", (Big("10") - 15).ToString());
            Assert.Equal("5", (-Big("-5")).ToString());
            // 10^12 × 10^12 = 10^24, far past long's limit of about 9.2 × 10^18.
            Assert.Equal("1000000000000000000000000", (Big("1000000000000") * Big("1000000000000")).ToString());
            // A float rate is taken at its decimal form and the product cut toward zero.
            Assert.Equal("130", (Big("100") * 1.3f).ToString());
            Assert.Equal("148", (Big("99") * 1.5f).ToString());
            // Casting to int clamps at the int limits instead of wrapping around.
            Assert.Equal(int.MaxValue, (int)Big("99999999999"));
            Assert.Equal(int.MinValue, (int)Big("-99999999999"));

            Assert.True(Big("99999999999") > 1);
            Assert.True(Big("-3") < Big("-2"));
            Assert.True(Big("7") <= 7 && Big("7") >= 7 && !(Big("7") < 7));
        }

        [Fact]
        public void CustomInteger_ToUnitCutsDecimalsAndNamesUnits()
        {
            Assert.Equal("999", Big("999").ToUnit(false, false, 1));
            Assert.Equal("1.2K", Big("1234").ToUnit(false, false, 1));
            // 1234 and 1299 both give 1.2K because the decimal is cut, not rounded; without the
            // second flag a .0 is dropped (1K), with it the .0 is kept (1.0K); the first flag
            // upper-cases the letter units.
            Assert.Equal("1.2K", Big("1299").ToUnit(false, false, 1));
            Assert.Equal("1K", Big("1000").ToUnit(false, false, 1));
            Assert.Equal("1.0K", Big("1000").ToUnit(false, true, 1));
            Assert.Equal("-1.2K", Big("-1234").ToUnit(false, false, 1));
            Assert.Equal("1B", Big("1000000000").ToUnit(false, false, 1));
            // 999999999999999 is just under 10^15, so it stays in T and shows 999.9, cut rather
            // than rounded up to 1000T.
            Assert.Equal("999.9T", Big("999999999999999").ToUnit(false, false, 1));
            // After T come two letters: aa, ab, ... az, ba.
            Assert.Equal("1aa", Big("1000000000000000").ToUnit(false, false, 1));
            Assert.Equal("1AA", Big("1000000000000000").ToUnit(true, false, 1));
            Assert.Equal("1ab", Big("1000000000000000000").ToUnit(false, false, 1));
            // Each unit adds three digits: aa at 10^15, ab at 10^18, and 26 units later ba at
            // 10^(15 + 26 × 3) = 10^93.
            Assert.Equal("1ba", Big("1" + new string('0', 15 + 26 * 3)).ToUnit(false, false, 1));
        }

        [Fact]
        public void PlayerPrefsX_RoundTripsDefaultsAndEncryption()
        {
            using var app = new App("PlayerPrefsXDemo2");
            // Missing keys give the defaults.
            Assert.Equal(87, PlayerPrefsX.GetInt("none", 87));
            Assert.True(PlayerPrefsX.GetBool("none", true));
            Assert.Equal(0.25, PlayerPrefsX.GetDouble("none", 0.25));
            Assert.Equal(7, PlayerPrefsX.GetClass("none", new Dictionary<string, int> { ["a"] = 7 })["a"]);

            // PlayerPrefsX reads values stored with plain PlayerPrefs: a bool from the int 1, and
            // a double from its string, read back as the same double.
            PlayerPrefs.SetInt("bool", 1);
            PlayerPrefs.SetString("double", "123.12311111111133");
            Assert.True(PlayerPrefsX.GetBool("bool"));
            Assert.Equal(123.12311111111133, PlayerPrefsX.GetDouble("double"));

            var value = new Dictionary<string, int> { ["a"] = 1, ["b"] = 2 };
            PlayerPrefsX.SetClass("plain", value);
            Assert.Equal(value, PlayerPrefsX.GetClass<Dictionary<string, int>>("plain"));
            PlayerPrefsX.SetClassEncrypt("secret", value);
            Assert.Equal(value, PlayerPrefsX.GetClassDecrypt<Dictionary<string, int>>("secret"));
            string stored = PlayerPrefs.GetString("secret");
            // The encrypted form holds no plain key text and is valid Base64; FromBase64String
            // throws otherwise, which fails the test.
            Assert.DoesNotContain("\"a\"", stored);
            System.Convert.FromBase64String(stored);

            // Unreadable values give the default.
            var fallback = new Dictionary<string, int> { ["x"] = 9 };
            PlayerPrefs.SetString("secret", "not base64 !");
            // Assert.Same requires the very fallback instance back, not an equal copy: for text
            // that is not Base64, for Base64 bytes not written by SetClassEncrypt, and for broken
            // JSON.
            Assert.Same(fallback, PlayerPrefsX.GetClassDecrypt("secret", fallback));
            PlayerPrefs.SetString("secret", System.Convert.ToBase64String(new byte[40]));
            Assert.Same(fallback, PlayerPrefsX.GetClassDecrypt("secret", fallback));
            PlayerPrefs.SetString("plain", "{broken");
            Assert.Same(fallback, PlayerPrefsX.GetClass("plain", fallback));

            // The int mask: reversible, not the value itself, 0 stays 0.
            Assert.NotEqual(1000, PlayerPrefsX.FastMask(1000));
            Assert.Equal(1000, PlayerPrefsX.FastUnMask(PlayerPrefsX.FastMask(1000)));
            Assert.Equal(0, PlayerPrefsX.FastMask(0));
        }

        [Fact]
        public void CommonRandomResult_WeightsAndShuffle()
        {
            // Entries at zero or below are never drawn.
            var weights = new Dictionary<string, int> { ["zero"] = 0, ["minus"] = -3, ["one"] = 1, ["three"] = 3 };
            // Weights 1 and 3 give 3 draws in 4, about 3000 of 4000; the range 2700 to 3300 allows
            // ±10 %.
            string[] draws = CommonRandomResult.GetRandomResult(weights, 4000);
            Assert.Equal(4000, draws.Length);
            Assert.DoesNotContain("zero", draws);
            Assert.DoesNotContain("minus", draws);
            Assert.InRange(draws.Count(d => d == "three"), 2700, 3300);

            var rates = new Dictionary<string, float> { ["none"] = 0f, ["all"] = 1f };
            // A float rate of 1 against 0 gives that entry in every one of the 200 draws.
            Assert.All(CommonRandomResult.GetRandomResult(rates, 200), d => Assert.Equal("all", d));

            // Shuffle keeps every element and leaves the caller's list alone.
            List<int> list = Enumerable.Range(1, 50).ToList(), shuffled = CommonRandomResult.Shuffle(list, 2);
            Assert.Equal(list, shuffled.OrderBy(x => x));
            Assert.Equal(Enumerable.Range(1, 50), list);
            // Fifty elements coming back in their first order is so unlikely that a differing
            // order is required.
            Assert.NotEqual(list, shuffled);
        }

        [Fact]
        public void PowerUpItem_LevelCapAndRebuiltValues()
        {
            // Level 1 holds 3 and each LevelUp adds 1, so level 30 holds 3 + 29 = 32; the 40 calls
            // show that level-ups past the cap of 30 do nothing.
            var capped = new PowerUpItem(3, 30);
            for (int i = 0; i < 40; i++)
            {
                capped.LevelUp(1, 1.9f);
            }
            Assert.Equal(30, capped.Level);
            Assert.True(capped.IsMaxLevel());
            Assert.Equal(32f, capped.MainValue);

            // No cap is given, so the item never reports max level; three steps of 0.5 from 2 at
            // level 1 give level 4 and a value of 3.5.
            var open = new PowerUpItem(2);
            for (int i = 0; i < 3; i++)
            {
                open.LevelUp(0.5f, 1.5f);
            }
            Assert.False(open.IsMaxLevel());
            Assert.Equal(4, open.Level);
            Assert.Equal(3.5f, open.MainValue);
            // 337 fits a base of 100 that rises ×1.5 per level: 100 × 1.5³ = 337.5, cut toward
            // zero, in line with the 225 (100 × 1.5²) below.
            Assert.Equal("337", open.NextLevelUpPoint.ToString());

            // Rebuilt from another base: base 1, step 1 at level 4 gives 4; the comment's 100 x 1.5 at
            // level 3 gives 225.
            open.SetBaseMainValue(1, 1f);
            Assert.Equal(4f, open.MainValue);
            var third = new PowerUpItem(1);
            third.LevelUp(1, 1.3f);
            third.LevelUp(1, 1.3f);
            third.SetBaseNextLevelUpPoint(100, 1.5f);
            Assert.Equal("225", third.NextLevelUpPoint.ToString());
        }

        /// <summary>
        /// Builds a record as if loaded from saved JSON, with only PlayerLastExitTime given, set
        /// that far before now in UTC.
        /// </summary>
        static PlayerTimeRecord AwayFor(System.TimeSpan away)
        {
            string time = JsonConvert.SerializeObject(System.DateTime.UtcNow - away);
            return JsonConvert.DeserializeObject<PlayerTimeRecord>("{\"PlayerLastExitTime\":" + time + "}");
        }

        [Fact]
        public void PlayerTimeRecord_OfflineRateClampAndTimers()
        {
            using var app = new App();
            // The three rates fit one step per full ten minutes away, held between 1 and 144: 5
            // min gives 0, raised to 1; 95 min gives 9; 2 days gives 288, held at 144.
            Assert.Equal(1, AwayFor(System.TimeSpan.FromMinutes(5)).GetPlayerLastExitBonusRate());
            Assert.Equal(9, AwayFor(System.TimeSpan.FromMinutes(95)).GetPlayerLastExitBonusRate());
            Assert.Equal(144, AwayFor(System.TimeSpan.FromDays(2)).GetPlayerLastExitBonusRate());
            // The bonus comes once the delay (0.001 h, 3.6 s) has passed.
            Assert.True(AwayFor(System.TimeSpan.FromSeconds(10)).IsGetOfflineBonus());
            Assert.False(AwayFor(System.TimeSpan.FromSeconds(1)).IsGetOfflineBonus());

            var record = new PlayerTimeRecord();
            record.ResetPresentPlayerPoints();
            Assert.False(record.IsPlayerPointsAvailable());
            // Both timers run for 180 s (0.05 h, the delay the debug panel shows); the range
            // leaves room for time passing during the test.
            Assert.InRange(record.GetPlayerPointsRemain().TotalSeconds, 170, 181);
            record.ResetPresentFreeDiamond();
            Assert.False(record.IsPlayerFreeDiamondAvailable());
            Assert.InRange(record.GetPlayerFreeDiamondRemain().TotalSeconds, 170, 181);
            record.ResetPlayerLastExitUtcTime();
            // A just-reset exit time is still inside the 3.6 s delay, so there is no offline bonus
            // yet.
            Assert.False(record.IsGetOfflineBonus());

            // With the delay set to zero, a reset timer is due at once; the 5 ms sleep makes the
            // remaining time strictly negative.
            ConstantVars.GetFreePointDelayHour = 0f;
            record.ResetPresentPlayerPoints();
            System.Threading.Thread.Sleep(5);
            Assert.True(record.IsPlayerPointsAvailable());
            Assert.True(record.GetPlayerPointsRemain() < System.TimeSpan.Zero);
        }

        static void SameColor(float r, float g, float b, Color color)
        {
            // Each channel is compared to three decimal places.
            Assert.Equal(r, color.r, 3);
            Assert.Equal(g, color.g, 3);
            Assert.Equal(b, color.b, 3);
        }

        [Fact]
        public void BlockColorManager_ColourStepsByLevelAndHp()
        {
            using var app = new App();
            GameManager game = App.Game;
            // Level 1 stops (BlockColorSettings.json): 0 % green, 50 % yellow, 100 % orange.
            SameColor(0.55f, 0.85f, 0.35f, game.GetBlockColor(1, 0, 100));
            SameColor(0.95f, 0.8f, 0.2f, game.GetBlockColor(1, 50, 100));
            SameColor(0.95f, 0.45f, 0.2f, game.GetBlockColor(1, 100, 100));
            // Between stops the colour is blended: 25 % is half way from green to yellow.
            SameColor(0.75f, 0.825f, 0.275f, game.GetBlockColor(1, 25, 100));
            // Each level has its own stops; past the last level the last one is used.
            SameColor(0.35f, 0.8f, 0.9f, game.GetBlockColor(2, 0, 100));
            // Level 99 is past the last level, and 30 of 30 is 100 %.
            SameColor(0.25f, 0.15f, 0.4f, game.GetBlockColor(99, 30, 30));
        }

        [Fact]
        public void MLManager_LanguageFallback()
        {
            using var app = new App(language: SystemLanguage.Japanese);
            // Japanese has no texts, so the game falls back to English.
            Assert.Equal("English", MLManager.Language);
            Assert.Equal("Are you enjoying the game?", MLManager.Texts.COMMENT_TITLE_IS_FUN);
            // A short name maps to the traditional Chinese set, an unknown name falls back to
            // English, and the full name is kept as given.
            MLManager.LoadLanguage("Chinese");
            Assert.Equal("ChineseTraditional", MLManager.Language);
            Assert.Equal("NotoSansTC-Bold", MLManager.Fonts.PANEL_COMMENT_TITLE_FONT);
            MLManager.LoadLanguage("Klingon");
            Assert.Equal("English", MLManager.Language);
            MLManager.LoadLanguage("ChineseTraditional");
            Assert.Equal("ChineseTraditional", MLManager.Language);
        }

        [Fact]
        public void GameUIManager_GameOverContinueFirstThenResultsCountedOnce()
        {
            using var app = new App();
            GameManager game = App.Game;
            app.Run("click ButtonStart", "wait 0.5");
            // Called twice, game over still opens one continue screen, and no game is counted
            // before the results.
            game.GameOver();
            game.GameOver();
            Assert.True(App.Active("GameContinueUI"));
            Assert.Equal(0, SaveManager.GetPlayerGamingTimes());

            // Meter not full: straight to the results, counted once however often asked.
            game.Result();
            Assert.True(App.Active("GameResultUI"));
            Assert.False(App.Active("GamePresentUI"));
            // Asking for the results twice more, once through the UI manager, still leaves the
            // count at 1.
            game.Result();
            game.m_GameUIManager.ShowResult();
            Assert.Equal(1, SaveManager.GetPlayerGamingTimes());
        }

        [Fact]
        public void Gacha_DrawLeavesOutWhatIsOwned()
        {
            using var app = new App();
            // With every cannon owned except the laser and the default one, and every ball after
            // the first, the laser is the one item the gacha can still give.
            foreach (ItemBase cannon in ItemFactory.GetTotalCannonTypes().Where(c => c._ID != "CannonLaser" && c._ID != "CannonDefault"))
            {
                SaveManager.SetNewCannon(cannon);
            }
            foreach (ItemBase ball in ItemFactory.GetTotalBallTypes().Skip(1))
            {
                SaveManager.SetNewBall(ball);
            }
            // In 300 draws, each one must be the laser or points, and the laser must turn up at
            // least once.
            ItemBase[] draws = Enumerable.Range(0, 300).Select(i => GameMediator.GachaController.TurnGachaGetResult()).ToArray();
            Assert.All(draws, d => Assert.True(d._ID == "CannonLaser" || d._ItemType == ItemBase.ItemType.Point, d._ID));
            Assert.Contains(draws, d => d._ID == "CannonLaser");

            // All owned: only points.
            SaveManager.SetNewCannon(ItemFactory.GetTotalCannonTypes().First(c => c._ID == "CannonLaser"));
            Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(ItemBase.ItemType.Point, GameMediator.GachaController.TurnGachaGetResult()._ItemType));
        }

        [Fact]
        public void IronSourceManager_NoAdsStopsInterstitialAndBannerNotRewardedVideo()
        {
            using var app = new App();
            int closed = 0, rewarded = 0;
            IronSourceManager.SetEventOnInterstitialClosed(() => closed++);
            // Showing an interstitial runs the close callback once, and another is ready right
            // after.
            IronSourceManager.ShowInterstitial();
            Assert.Equal(1, closed);
            Assert.True(IronSourceManager.IsInterstitialReady());
            IronSourceManager.ShowBanner();
            Assert.True(IronSource.IsBannerShown);

            IronSourceManager.DisableAd();
            Assert.False(IronSource.IsBannerShown);
            // After DisableAd, the show calls do nothing: no banner and no further close callback.
            IronSourceManager.ShowBanner();
            IronSourceManager.ShowInterstitial();
            Assert.False(IronSource.IsBannerShown);
            Assert.Equal(1, closed);

            // Started with No Ads: nothing loads; rewarded videos still play and reward.
            IronSourceManager.Init(true);
            IronSourceManager.LoadInterstitial();
            IronSourceManager.LoadBanner(IronSourceBannerPosition.BOTTOM);
            Assert.False(IronSourceManager.IsInterstitialReady());
            Assert.False(IronSourceManager.IsBannerLoaded());
            IronSourceManager.SetEventOnRewardedVideoGetRewarded(() => rewarded++);
            Assert.True(IronSourceManager.IsRewardedVideoReady());
            IronSourceManager.ShowRewardedVideo();
            Assert.Equal(1, rewarded);
            Assert.True(IronSourceManager.IsRewardedVideoGetRewarded());
        }

        [Fact]
        public void Purchases_UnpaidGrantNothingRestoredNoAdsGrantedAsBought()
        {
            using var app = new App();
            foreach (IAPShoppingCart.ConsumableProduct pack in System.Enum.GetValues(typeof(IAPShoppingCart.ConsumableProduct)))
            {
                IAPManager.PurchaseConsumableProduct(pack);
            }
            IAPManager.PurchaseNonConsumableProduct(IAPShoppingCart.NonConsumableProduct.No_Ads);
            // The 7 declined entries cover every consumable pack plus No Ads; nothing is granted,
            // and no transaction reaches Tenjin.
            Assert.Equal(7, Store.History.Count(h => h.EndsWith(": declined")));
            Assert.Equal(0, SaveManager.GetPlayerDiamond());
            Assert.False(SaveManager.IsPurchasedNoAds());
            Assert.Empty(Tenjin.Transactions);

            // A restore gives back only what the test approved: No Ads, granted as bought.
            IAPManager.RestorePurchases();
            Assert.False(SaveManager.IsPurchasedNoAds());
            Store.ApproveNextRestore(IAPShoppingCart.GetProductId(IAPShoppingCart.NonConsumableProduct.No_Ads));
            IAPManager.RestorePurchases();
            Assert.True(SaveManager.IsPurchasedNoAds());
            Assert.False(IronSourceManager.IsInterstitialReady());
            app.Start();
            Assert.True(SaveManager.IsPurchasedNoAds());
        }
    }
}

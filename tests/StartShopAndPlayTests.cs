/*
 * Drives the whole game end to end, one fact per feature: start-up, the top page, saving,
 * upgrades, settings, rewards, the shop, prize draws, the wardrobe, offline bonus and play. Each
 * test builds its own App and feeds it script steps such as "tap", "click", "wait", "drag" and
 * "pause". It then reads the screen back through Show, Text, Active, Sprite, Child and All. The
 * tests also check shared static records: SaveManager for saved state, Store for purchase history,
 * IronSource for shown ads and Tenjin for sent transactions. Calling app.Start mid-test restarts
 * the game, so anything asserted after it must have come from the save rather than from memory.
 */
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityGame.Obrarex;
using UnityMyIAP;
using UnityMyMultiLanguage;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One short test a job: the start, the top page, the shop and play, through the scenes as the program joins them.
    /// </summary>
    public class StartShopAndPlayTests
    {
        /// <summary>
        /// The four upgrade items on the top page; their names double as path segments in Show
        /// output, such as "TopPage/_powerUpItemBallPower/_textLevel".
        /// </summary>
        static readonly string[] PowerUps = { "_powerUpItemBallPower", "_powerUpItemBallCount", "_powerUpItemBallSpeed", "_powerUpItemOfflineBonus" };

        [Fact]
        public void Start_InitStartsServicesThenMainShowsTopPage()
        {
            // A fresh save starts with zero points and diamonds, the default cannon, and every
            // upgrade at level 1 costing 100. The assertions below rely on exactly these values.
            using var app = new App();
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.Contains("initialize: ready", Store.History);
            Assert.True(IronSourceManager.IsRewardedVideoReady());
            Assert.True(IronSourceManager.IsInterstitialReady());
            Assert.True(IgaworksInitManager.IsStarted);
            Assert.Equal("English", MLManager.Language);
            // Start-up schedules exactly one notification; a second schedule call would make
            // Single fail.
            Assert.Single(NotificationManager.Pending);

            string top = app.Show("Top");
            Assert.Contains("TopPage/TextPoints: 0", top);
            Assert.Contains("TopPage/TextDiamonds: 0", top);
            Assert.Contains("TopPage/AvatarCannon: [sprite CannonDefault]", top);
            foreach (string item in PowerUps)
            {
                Assert.Contains($"TopPage/{item}/_textLevel: Lv.1", top);
                Assert.Contains($"TopPage/{item}/_textCostPoint: 100", top);
            }
        }

        [Fact]
        public void Save_KeptEncryptedAfterRestartAndClearedByDebugPanel()
        {
            using var app = new App();
            // The debug panel grants points and diamonds; the restart below shows them as 1000
            // diamonds and "1B" points.
            app.Run("tap DebugPanelController.ShowDebugPanel", "click OnButtonGetPointDiamond_Click", "click HideDebugPanel");
            string file = File.ReadAllText(Path.Combine(app.DataDir, "PlayerPrefs.json"));
            // The granted point count and the cannon id must not appear as plain text in the save
            // file, so the file is not readable JSON of the raw values.
            Assert.DoesNotContain("1000000000", file);
            Assert.DoesNotContain("CannonDefault", file);

            // Restarting reloads from the file, so the values read next prove the stored form
            // decodes back correctly.
            app.Start();
            Assert.Equal("1000", App.Text("TextDiamonds"));
            Assert.Equal("1B", App.Text("TextPoints"));

            // Clearing save data takes effect at once and still holds after the next restart.
            app.Run("tap DebugPanelController.ShowDebugPanel", "click OnButtonClearSaveData_Click");
            Assert.Equal("0", App.Text("TextDiamonds"));
            app.Start();
            Assert.Equal("0", App.Text("TextDiamonds"));
            Assert.Equal("0", SaveManager.GetPlayerPoint().ToString());
        }

        [Fact]
        public void Upgrades_SpendPointsRaiseLevelValueCostAndGreyOut()
        {
            using var app = new App();
            // 230 points pays for two upgrades at 100 each and leaves 30, which is less than any
            // next cost.
            SaveManager.AttachPlayerPoint(230);
            // The page does not notice points set straight into SaveManager until RefreshAll runs.
            app.Run("tap TopController.RefreshAll");
            Assert.Contains("_powerUpItemBallPower: [button]", app.Show("Top"));

            // Power: cost x1.3; speed: cost x1.9, value +5 %.
            app.Run("click _powerUpItemBallPower", "click _powerUpItemBallSpeed");
            string top = app.Show("Top");
            Assert.Contains("_powerUpItemBallPower/_textLevel: Lv.2", top);
            Assert.Contains("_powerUpItemBallPower/_textValue: 3", top);
            Assert.Contains("_powerUpItemBallPower/_textCostPoint: 130", top);
            Assert.Contains("_powerUpItemBallSpeed/_textValue: 105%", top);
            Assert.Contains("_powerUpItemBallSpeed/_textCostPoint: 190", top);
            Assert.Equal("30", App.Text("TextPoints"));

            // 30 points: every upgrade is greyed out and a click does nothing.
            foreach (string item in PowerUps)
            {
                Assert.Contains($"{item}: [button, disabled]", top);
            }
            // A disabled button answers a click with "not interactable", and the point count stays
            // at 30.
            Assert.Contains("not interactable", app.Run("click _powerUpItemBallCount"));
            Assert.Equal("30", SaveManager.GetPlayerPoint().ToString());

            // Ball count stops at level 30 even with points to spare.
            SaveManager.AttachPlayerPoint(new CustomInteger("1000000000000"));
            app.Run("tap TopController.RefreshAll");
            app.Run(Enumerable.Repeat("click _powerUpItemBallCount", 30).ToArray());
            top = app.Show("Top");
            Assert.Contains("_powerUpItemBallCount/_textLevel: Lv.30", top);
            Assert.Contains("_powerUpItemBallCount: [button, disabled]", top);
            // Power stays enabled, so the greying out above comes from the ball-count cap, not
            // from running out of points.
            Assert.Contains("_powerUpItemBallPower: [button]", top);
        }

        [Fact]
        public void Settings_PanelOpensClosesAndSwitchesAreKept()
        {
            using var app = new App();
            // The settings panel starts hidden, and switches on a hidden panel refuse clicks
            // ("hidden panel").
            Assert.Contains("Top/PanelSettings: [hidden]", app.Show("Top"));
            app.Run("click ButtonSettings");
            Assert.Contains("_switchButtonIsAudio: [sprite _spriteOn]", app.Show("PanelSettings"));

            // Turning audio off mutes sound effects, and turning taptic off leaves no impact
            // recorded by TapticManager.
            app.Run("click _switchButtonIsAudio", "click _switchButtonIsTaptic");
            Assert.True(EnvironmentManager.IsAudioMute(EnvironmentManager.AudioType.SE));
            Assert.False(EnvironmentManager.IsTapticEnable);
            Assert.Null(TapticPlugin.TapticManager.LastImpact);
            Assert.Contains("_switchButtonIsAudio: [sprite _spriteOff]", app.Show("PanelSettings"));

            app.Run("click ButtonCloseSettings");
            Assert.Contains("Top/PanelSettings: [hidden]", app.Show("Top"));
            Assert.Contains("hidden panel", app.Run("click _switchButtonIsAudio"));

            // After a restart, both switches must still show off, so switch states are saved, not
            // just held on the page.
            app.Start();
            Assert.True(EnvironmentManager.IsAudioMute(EnvironmentManager.AudioType.SE));
            Assert.False(EnvironmentManager.IsTapticEnable);
            Assert.Equal("_spriteOff", App.Sprite("_switchButtonIsAudio"));
            Assert.Equal("_spriteOff", App.Sprite("_switchButtonIsTaptic"));

            // Turning taptic back on plays a medium impact as feedback for the click itself.
            app.Run("click ButtonSettings", "click _switchButtonIsAudio", "click _switchButtonIsTaptic");
            Assert.False(EnvironmentManager.IsAudioMute(EnvironmentManager.AudioType.SE));
            Assert.Equal(TapticPlugin.ImpactFeedback.Medium, TapticPlugin.TapticManager.LastImpact);
            Assert.Equal("_spriteOn", App.Sprite("_switchButtonIsAudio"));
        }

        [Fact]
        public void FreePoints_VideoGivesPointsAndRestartsTimer()
        {
            using var app = new App();
            // The free-points button plays a rewarded video, and the reward follows only once the
            // ad reports "rewarded".
            app.Run("click _buttonRemainPlayerPoints");
            Assert.Equal("rewarded video: rewarded", IronSource.Shown.Last());
            // Max ball power: (power 1 + attack 1) x best cannon rate 1.5 = 3; x 50.
            Assert.True(App.Active("PlayerPoints"));
            // Max ball power 3 times 50 gives 150 points, added to the save and to the top page
            // counter.
            Assert.Equal("150 pts", App.Text("_textPoints"));
            Assert.Equal("150", SaveManager.GetPlayerPoint().ToString());
            Assert.Equal("150", App.Text("TextPoints"));

            // The wait lets the result panel finish before it is closed.
            app.Run("wait 1.1", "click ButtonClosePlayerPoints");
            Assert.False(App.Active("PlayerPoints"));
            // The timer restarts at about three minutes; the pattern accepts 02 or 03 so that
            // seconds passing during the test do not fail it.
            Assert.Matches(@"^NEXT\n00:0[23]:\d\d$", App.Text("_buttonRemainPlayerPoints"));
            Assert.Contains("not interactable", app.Run("click _buttonRemainPlayerPoints"));
            Assert.Equal("150", SaveManager.GetPlayerPoint().ToString());
        }

        [Fact]
        public void Shop_PricesThenUnpaidGivesNothingPaidGivesGemsAndTenjin()
        {
            using var app = new App();
            app.Run("click ButtonShop");
            string shop = app.Show("Shop");
            // Prices come from the store's localized product data, and no item in the shop is
            // locked.
            Assert.Contains("Shop/ButtonDiamond_100/Price: $0.99", shop);
            Assert.Contains("Shop/ButtonDiamond_14000/Price: $99.99", shop);
            Assert.Contains("Shop/ButtonShopNoAds/Price: $2.99", shop);
            Assert.DoesNotContain("_imageLock", shop);

            // Store declines purchases by default; an unpaid buy adds no diamonds and sends no
            // Tenjin transaction.
            app.Run("click ButtonDiamond_100");
            Assert.Equal($"purchase {IAPShoppingCart.GetProductId(IAPShoppingCart.ConsumableProduct.Diamond_100)}: declined", Store.History.Last());
            Assert.Equal(0, SaveManager.GetPlayerDiamond());
            Assert.Empty(Tenjin.Transactions);

            // Approval holds for the next purchase only, so it must come just before the click it
            // is meant for.
            Store.ApproveNextPurchase();
            app.Run("click ButtonDiamond_1200");
            Assert.Equal(1200, SaveManager.GetPlayerDiamond());
            Assert.Equal("1200", App.Text("TextDiamonds"));
            // A paid buy sends one Tenjin transaction with the product id, USD and unit price
            // 9.99, compared to three decimals.
            TenjinTransaction sent = Assert.Single(Tenjin.Transactions);
            Assert.Equal(IAPShoppingCart.GetProductId(IAPShoppingCart.ConsumableProduct.Diamond_1200), sent.ProductId);
            Assert.Equal("USD", sent.CurrencyCode);
            Assert.Equal(9.99, sent.UnitPrice, 3);

            app.Start();
            Assert.Equal("1200", App.Text("TextDiamonds"));
        }

        [Fact]
        public void NoAds_UnpaidOrNothingRestoredChangesNothingPaidStopsAds()
        {
            using var app = new App();
            // The unpaid No Ads buy and an empty restore must leave ads running and the buy button
            // visible.
            app.Run("click _buttonBuyNoAds", "click ButtonSettings", "click _buttonRestore");
            Assert.Equal("restore: nothing to restore", Store.History.Last());
            Assert.False(SaveManager.IsPurchasedNoAds());
            Assert.True(App.Active("_buttonBuyNoAds"));
            Assert.True(IronSourceManager.IsInterstitialReady());

            Store.ApproveNextPurchase();
            app.Run("click _buttonBuyNoAds");
            // Once paid, No Ads stops interstitials and banners but keeps rewarded video, which
            // the player still chooses to watch.
            Assert.True(SaveManager.IsPurchasedNoAds());
            Assert.False(App.Active("_buttonBuyNoAds"));
            Assert.False(IronSourceManager.IsInterstitialReady());
            Assert.False(IronSourceManager.IsBannerLoaded());
            Assert.True(IronSourceManager.IsRewardedVideoReady());
            Assert.Equal(IAPShoppingCart.GetProductId(IAPShoppingCart.NonConsumableProduct.No_Ads), Tenjin.Transactions.Single().ProductId);

            // The No Ads state is saved, so the button stays hidden and interstitials stay off
            // after a restart.
            app.Start();
            Assert.False(App.Active("_buttonBuyNoAds"));
            Assert.False(IronSourceManager.IsInterstitialReady());
        }

        [Fact]
        public void PrizeDraw_PaysDrawsUnownedGrantsOnCloseEquipRerollFreeGems()
        {
            using var app = new App();
            // With no diamonds, tapping the prize box opens the shop instead of drawing.
            app.Run("click ButtonGacha", "click _objTouchToOpen");
            Assert.True(App.Active("Shop"));
            app.Run("click ButtonCloseShop");

            SaveManager.AttachPlayerDiamond(500);
            // A draw costs 20 diamonds (500 to 480); the short wait lets the result panel come up.
            app.Run("click _objTouchToOpen", "wait 0.1");
            Assert.Equal(480, SaveManager.GetPlayerDiamond());
            Assert.True(App.Active("_objPartGachaResult"));
            Assert.StartsWith("GET ", App.Text("_textItemTitle"));

            // One reroll by video, for free; its button then hides.
            app.Run("click _buttonChangeItem", "wait 0.1");
            Assert.Equal("rewarded video: rewarded", IronSource.Shown.Last());
            Assert.Equal(480, SaveManager.GetPlayerDiamond());
            Assert.False(App.Active("_buttonChangeItem"));

            // Granted on close, as shown: an unowned cannon or ball, which equip makes current, or
            // the gacha's points, which have nothing to equip.
            string shown = App.Text("_textItemName");
            // Ids and points are captured before closing because the prize is only granted on
            // close.
            string[] owned = SaveManager.GetPlayerTotalItemId().ToArray();
            CustomInteger points = SaveManager.GetPlayerPoint();
            app.Run("click _buttonEquip", "click ButtonCloseGacha");
            Assert.False(App.Active("Gacha"));
            string[] added = SaveManager.GetPlayerTotalItemId().Except(owned).ToArray();
            // If no new item id appeared, the prize was gacha points; otherwise gachaPoints is 0,
            // so the point check below expects no change.
            CustomInteger gachaPoints = added.Length == 0 ? SaveManager.GetPlayerGachaPoints() : 0;
            // The shown name is either the formatted points plus " pts", or the single new item
            // id.
            Assert.Equal(added.Length == 0 ? gachaPoints.ToUnit(false, false, 1) + " pts" : added.Single(), shown);
            Assert.Equal((points + gachaPoints).ToString(), SaveManager.GetPlayerPoint().ToString());
            // Every new item is now the current cannon or ball; with no new item, both sides are
            // empty and still equal.
            Assert.Equal(added, new[] { SaveManager.CurrentPlayerCannon, SaveManager.CurrentPlayerBall }.Intersect(added));

            // Free gems by video: timer restarts, the gem count counts up after the coins fly.
            int gems = SaveManager.GetPlayerDiamond();
            // Free gems add 20 to the save at once, but the gacha label keeps the old count until
            // the coin animation ends.
            app.Run("click ButtonGacha", "click _buttonRemainFreeGacha");
            Assert.Equal(gems + 20, SaveManager.GetPlayerDiamond());
            Assert.Equal(gems.ToString(), App.Text("Gacha/TextDiamonds"));
            Assert.Matches(@"^NEXT 00:0[23]:\d\d$", App.Text("_buttonRemainFreeGacha"));
            // Three seconds is enough for the count-up, after which the label matches the save.
            app.Run("wait 3");
            Assert.Equal((gems + 20).ToString(), App.Text("Gacha/TextDiamonds"));
        }

        [Fact]
        public void Wardrobe_ChoosingOwnedItemMovesBorderAndPreviewSavedOnClose()
        {
            using var app = new App();
            // Owning the power cannon makes it selectable; the assertions below rely on it being
            // second in the list.
            SaveManager.SetNewCannon(ItemFactory.GetTotalCannonTypes().First(c => c._ID == "CannonPower"));
            app.Run("click ButtonCustom");
            GameObject[] cannons = App.All("ItemCannon(Clone)");
            // Seven cannon slots plus two coming-soon slots, placed under the same parent after
            // the items.
            Assert.Equal(7, cannons.Length);
            // The coming-soon places follow the items.
            GameObject[] soon = App.All("CannonComingSoon(Clone)");
            Assert.Equal(2, soon.Length);
            Assert.True(soon[0].transform.parent == cannons[6].transform.parent);
            // An unowned cannon (index 2) is masked and cannot be clicked, and the default cannon
            // (index 0) starts with the border.
            Assert.False(cannons[2].GetComponent<Button>().interactable);
            Assert.True(App.Child(cannons[2], "_objMask").activeSelf);
            Assert.True(App.Child(cannons[0], "_imageBorder").activeSelf);

            // The number after the name picks the clone by 1-based order, so "2" means cannons[1],
            // the power cannon.
            app.Run("click ItemCannon(Clone) 2");
            Assert.False(App.Child(cannons[0], "_imageBorder").activeSelf);
            Assert.True(App.Child(cannons[1], "_imageBorder").activeSelf);
            Assert.Equal("CannonPower", App.Sprite("PreviewCannon"));

            app.Run("click ButtonCloseCustom");
            Assert.False(App.Active("Custom"));
            // The choice is saved on close, so a restart keeps it and the top page values reflect
            // the cannon's multipliers.
            app.Start();
            Assert.Equal("CannonPower", SaveManager.CurrentPlayerCannon);
            string top = app.Show("Top");
            Assert.Contains("AvatarCannon: [sprite CannonPower]", top);
            // Power cannon: power x1.5, count x0.8.
            Assert.Contains("_powerUpItemBallPower/_textValue: 3", top);
            Assert.Contains("_powerUpItemBallCount/_textValue: 2", top);
        }

        /// <summary>Saves an exit time two hours ago and starts again (as after a kill).</summary>
        static void AwayTwoHours(App app)
        {
            // The field is private, so it is set by reflection on the record that SaveManager
            // holds.
            typeof(PlayerTimeRecord).GetField("PlayerLastExitTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(SaveManager.GetPlayerTimeRecord(), System.DateTime.UtcNow.AddHours(-2));
            // Save writes the earlier time out, and Start then reloads it from the save.
            SaveManager.Save();
            app.Start();
        }

        [Fact]
        public void OfflineBonus_PanelAfterDelayCollectOnceOrTwice()
        {
            using var app = new App();
            Assert.False(App.Active("OfflineBonus"));
            // A plain restart right away gives no bonus, so the panel needs a real offline gap.
            app.Restart();
            Assert.False(App.Active("OfflineBonus"));

            // 10 x offline rate 1 x max ball power 3 x 12 (120 minutes / 10).
            AwayTwoHours(app);
            Assert.True(App.Active("OfflineBonus"));
            Assert.Equal("360", App.Text("_textGetPoints"));
            app.Run("click ButtonGetOfflinePoints1x");
            Assert.False(App.Active("OfflineBonus"));
            Assert.Equal("360", SaveManager.GetPlayerPoint().ToString());

            AwayTwoHours(app);
            // The 2x button plays a rewarded video and pays 720 on top of the earlier 360, making
            // 1080, which the top page shortens to "1K".
            app.Run("click _buttonGetOfflinePoints2x");
            Assert.Equal("rewarded video: rewarded", IronSource.Shown.Last());
            Assert.Equal("1080", SaveManager.GetPlayerPoint().ToString());
            Assert.Equal("1K", App.Text("TextPoints"));
        }

        [Fact]
        public void Play_CannonTurnsBallsBreakBlocksLevelsRise()
        {
            using var app = new App();
            // A stronger ball (power level 5) so that a short game reaches width level 2.
            for (int i = 0; i < 4; i++)
            {
                // Four level-ups take ball power from level 1 to 5.
                SaveManager.GetPowerUpItem(PowerUpItem.PowerUpItemType.BallPower).LevelUp(1f, 1.3f);
            }
            // Half a second lets the game start and the first blocks spawn.
            app.Run("click ButtonStart", "wait 0.5");
            GameManager game = App.Game;
            Assert.True(game.IsGaming());
            Assert.True(App.Active("GameUI"));
            Assert.False(App.Active("TopPage"));
            Assert.NotEmpty(game.m_BlockManager.GetBlocks());
            Transform field = game.m_BlockManager.m_BlockContent;
            float y = field.position.y;
            float cameraSize = Camera.main.orthographicSize;

            // Dragging left turns the cannon to a negative angle and draws a guide line of 3 to 9
            // points.
            string drag = app.Run("drag -200");
            Assert.Contains("cannon: angle -", drag);
            Assert.Matches(@"guide line [3-9] points", drag);

            app.Run("wait 1");
            // The block field moves down over time while the game runs, and the shoot sound has
            // played at least once.
            Assert.True(field.position.y < y);
            Assert.True(App.Get<AudioSource>("m_BallShootAudioSource").Played.Count > 0);

            // Play on for 40 s, aimed to the side so that the balls sweep the field, noting the
            // ball blocks that come.
            int balls = game.m_ShootController.m_BallCountMax;
            var ballBlocks = new System.Collections.Generic.HashSet<BlockBall>();
            // 80 waits of 0.5 s give 40 s of play; ball blocks are collected each time, since
            // broken ones leave the block list.
            for (int n = 0; n < 80; n++)
            {
                app.Run("wait 0.5");
                ballBlocks.UnionWith(game.m_BlockManager.GetBlocks().OfType<BlockBall>());
            }
            Assert.True(game.IsGaming());
            Assert.True(game.GetGameScore() > 0);
            // The HUD shows the score (paused, so that it holds still).
            app.Run("pause");
            string score = game.GetGameScore().ToUnit(false, false, 1);
            app.Run("click m_ButtonResume");
            Assert.Equal(score, App.Text("m_GameScore"));
            Assert.True(game.m_BlockManager.GetBlockLevel() >= 2);
            Assert.True(game.m_WidthLevelManager.GetLevel() >= 2);
            // Rising width level widens the field, so the camera's orthographic size has grown.
            Assert.True(Camera.main.orthographicSize > cameraSize);
            Assert.True(game.GetPresentExpRate() > 0);
            // Each ball block broken gave its ball to the volley.
            Assert.True(game.m_ShootController.m_BallCountMax - balls >= ballBlocks.Count(b => b == null));

            // A bomb or a laser plays its clip once over its display time.
            foreach ((EffectDamage.EffectType type, float time) in new[] { (EffectDamage.EffectType.Bomb, game.m_BombDisplayTime), (EffectDamage.EffectType.Laser, game.m_LaserDisplayTime) })
            {
                // Each effect's animator speed is base play time divided by display time, so the
                // clip plays once over the display time.
                int id = game.FireEffectDamage(type, LaserType.Horizontal, Vector2.zero);
                EffectDamage effect = game.m_EffectContent.gameObject.GetComponentsInChildren<EffectDamage>().First(e => e.m_InstanceID == id);
                Assert.Equal(effect.m_BasePlayTime / time, effect.m_Animator.speed, 3);
            }
        }

        [Fact]
        public void PauseResumeRetryHome()
        {
            using var app = new App();
            GameManager game = App.Game;
            app.Run("click ButtonStart", "wait 1", "pause");
            Assert.True(App.Active("GamePauseUI"));
            // While paused the game is not running, and the block field holds its position.
            Assert.False(game.IsGaming());
            // The block field holds still while paused.
            Transform field = game.m_BlockManager.m_BlockContent;
            float y = field.position.y;
            app.Run("wait 1");
            Assert.Equal(y, field.position.y);

            // After resume, the field moves on down.
            app.Run("click m_ButtonResume", "wait 0.5");
            Assert.False(App.Active("GamePauseUI"));
            Assert.True(game.IsGaming());
            Assert.True(field.position.y < y);

            // Aimed to the side, the balls sweep the field and score.
            app.Run("drag -200", "wait 12");
            Assert.True(game.GetGameScore() > 0);
            // Retry resets the score to 0 at once; play resumes after a short delay, hence the 0.7
            // s wait.
            app.Run("click m_Pause", "click m_ButtonRetry");
            Assert.Equal("0", game.GetGameScore().ToString());
            app.Run("wait 0.7");
            Assert.True(game.IsGaming());
            Assert.False(App.Active("GamePauseUI"));

            // Going home shows the top page, hides both game panels and clears every block.
            app.Run("click m_Pause", "click m_ButtonHome");
            Assert.True(App.Active("TopPage"));
            Assert.False(App.Active("GameUI"));
            Assert.False(App.Active("GamePauseUI"));
            Assert.Empty(game.m_BlockManager.GetBlocks());
        }
    }
}

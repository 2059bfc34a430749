/*
 * Plays the game end to end through the App harness: each test opens one App in a using block,
 * scripts input with app.Run command strings (clicks, waits, drags, direct method taps, text
 * input), then checks objects found by name in the scene, values kept by SaveManager and what the
 * recording service classes (IronSource, Tenjin, NotificationManager, Application) report. Counts
 * and flags are often seeded through SaveManager before play so that a rule fires in one short
 * game, such as the third-game interstitial or the fifth-game review prompt. When a test calls
 * app.Start and then repeats its SaveManager checks, those checks show which values outlast the
 * restart. Some tests open named demo scenes instead of the main game.
 */
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityGame.Obrarex;
using UnityMyMultiLanguage;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One short test a job: the end of a game, prompts, languages, panels and the demo scenes.
    /// </summary>
    public class GameEndPanelsAndDemoTests
    {
        /// <summary>
        /// Reads the countdown label as a whole number; int.Parse throws if the label holds
        /// anything else, so a blank or formatted label fails the test instead of giving a count.
        /// </summary>
        static int CountDown() => int.Parse(App.Text("m_CountDown"));

        [Fact]
        public void GameOver_ContinueCountsDownVideoContinuesOnceZeroGoesToResults()
        {
            using var app = new App();
            app.PlayUntilGameOver();
            Assert.True(App.Get<Animator>("GameUI/LimitLine").GetBool("IsShow"));
            app.Run("wait 1.5");
            int first = CountDown();
            // The count starts at 10 (the reset value checked further down) and falls by one each
            // second, so 1.5 s in it reads 10 or 9, depending on where the tick fell inside the
            // wait.
            Assert.InRange(first, 9, 10);
            // One lit mark a second left.
            Assert.Equal(first, App.Find("GameContinueUI").GetComponentsInChildren<Animator>().Count(a => a.GetBool("IsShow")));
            app.Run("wait 2");
            Assert.True(CountDown() < first);

            // A video closed without its reward: the countdown goes on.
            IronSource.NextRewardedVideoWithoutReward = true;
            // The unrewarded video must not stop the clock: 3.2 s (2 + 1.2) have passed since
            // first was read, so at least three ticks are gone and the count must be first − 3 or
            // lower, which is what the strict check against first − 2 demands.
            app.Run("click m_Continue", "wait 1.2");
            Assert.True(App.Game.IsGameOver());
            Assert.True(CountDown() < first - 2);

            // Block count taken before a rewarded continue; the check after it shows that
            // continuing clears some blocks from the field.
            int blocks = App.Game.m_BlockManager.GetBlocks().Count;
            // This second click gets its reward, so the flag set above affected just the one
            // video.
            app.Run("click m_Continue", "wait 0.5");
            Assert.True(App.Game.IsGaming());
            Assert.True(App.Game.m_BlockManager.GetBlocks().Count < blocks);

            // Once a game: the next game over skips the continue screen.
            app.Run("wait 300 GamePresentUI,GameResultUI");
            Assert.False(App.Active("GameContinueUI"));
            app.ToResults();

            // Next game: at zero the results follow by themselves.
            app.Run("click m_Home");
            app.PlayUntilGameOver();
            // 12 s covers the full 10 s count plus slack; with no click, the continue panel closes
            // by itself.
            app.Run("wait 12");
            Assert.False(App.Active("GameContinueUI"));
            // The results reset the countdown for the next game over.
            Assert.Equal(10, App.Game.GetCountDownValue());
            app.ToResults();
            // Both game overs reached results and were counted, one each.
            Assert.Equal(2, SaveManager.GetPlayerGamingTimes());
        }

        [Fact]
        public void Present_FullMeterGiftSavedShownOpenedThenResults()
        {
            using var app = new App();
            // Ten exp is seeded and saved before play; the fillAmount of 1 checked at game over
            // shows that this fills the meter at the starting level.
            SaveManager.SetGamingPresentLevelExp(10);
            SaveManager.Save();
            // Item ids owned before the game, kept so that the difference shows which item, if
            // any, the gift added.
            string[] owned = SaveManager.GetPlayerTotalItemId().ToArray();
            app.PlayUntilGameOver();
            Assert.Equal(1f, App.Get<Image>("m_PresentSlice").fillAmount);
            // With a full meter, the result button leads to the present panel first, and the
            // result info stays hidden.
            app.Run("click m_Result", "wait 1");

            Assert.True(App.Active("GamePresentUI"));
            Assert.False(App.Active("m_ResultInfoGroup"));
            // Saved at once: the meter's next level, and the gift as shown (a new item, or the
            // gacha's 100 points).
            Assert.Equal(2, SaveManager.GetPlayerGamingPresentLevel());
            Assert.Equal(0, SaveManager.GetPlayerGamingPresentLevelExp());
            string[] added = SaveManager.GetPlayerTotalItemId().Except(owned).ToArray();
            Assert.Equal(added.Length == 0 ? "100 pts" : added.Single(), App.Text("m_TextItemName"));
            // An item gift leaves the points at 0, so nothing else has been added to them at this
            // stage; the fallback gift adds exactly 100.
            Assert.Equal(added.Length == 0 ? "100" : "0", SaveManager.GetPlayerPoint().ToString());

            // Opening the present brings up the result info; Next then swaps the present panel for
            // the result panel.
            app.Run("click m_ButtonOpenPresent", "wait 0.1");
            Assert.True(App.Active("m_ResultInfoGroup"));
            app.Run("click m_ButtonNext");
            Assert.False(App.Active("GamePresentUI"));
            Assert.True(App.Active("GameResultUI"));

            // The saved level is read again after app.Start, so the level-up must outlast it.
            app.Start();
            Assert.Equal(2, SaveManager.GetPlayerGamingPresentLevel());
        }

        [Fact]
        public void Results_ScoreSavedRewardOnceInterstitialEveryThirdThenBanner()
        {
            using var app = new App();
            // Two games are already counted, so this one is the third, where the interstitial rule
            // applies; the 50 seeded diamonds check that the game's diamonds are added to the
            // total rather than set.
            SaveManager.AddPlayerGamingTimes();
            SaveManager.AddPlayerGamingTimes();
            SaveManager.AttachPlayerDiamond(50);
            // The gift meter at its top level (60 exp), out of reach in this short game.
            for (int i = 1; i < 10; i++)
            {
                SaveManager.AddGamingPresentLevel();
            }
            // Aimed to the side, the balls sweep the field and score; then the game ends.
            app.Run("click ButtonStart", "wait 0.5", "drag -200", "wait 12", "tap GameManager.GameOver", "click m_Result", "wait 0.5");
            app.ToResults();

            // before is the total shown on screen, still without this game's score, so the saved
            // total must equal before + score.
            CustomInteger score = App.Game.GetGameScore(), before = new CustomInteger(App.Text("m_PlayerScore"));
            Assert.True(score > 0);
            // The result label uses the same ToUnit(false, false, 1) form that RuleTests checks.
            Assert.Equal(score.ToUnit(false, false, 1), App.Text("GameResultUI/m_Score"));
            Assert.Equal((before + score).ToString(), SaveManager.GetPlayerPoint().ToString());
            Assert.Equal(50 + App.Game.GetGameDiamondCount(), SaveManager.GetPlayerDiamond());
            Assert.Equal(3, SaveManager.GetPlayerGamingTimes());
            // Third game: an interstitial, then the banner once it closes.
            Assert.Equal(new[] { "interstitial", "banner shown" }, IronSource.Shown.TakeLast(2));
            Assert.True(IronSource.IsBannerShown);

            // Watching the reward ad adds the game's score once more, doubling this game's share
            // of the total.
            app.Run("wait 0.1", "click m_RewardAd");
            Assert.Equal((before + score + score).ToString(), SaveManager.GetPlayerPoint().ToString());
            // A second press is refused and the total is unchanged, so the reward is not given
            // twice.
            Assert.Contains("not interactable", app.Run("wait 0.1", "click m_RewardAd"));
            Assert.Equal((before + score + score).ToString(), SaveManager.GetPlayerPoint().ToString());

            // After app.Start the doubled total and the count of 3 are unchanged: the reward was
            // saved, and starting again does not count another game.
            app.Start();
            Assert.Equal((before + score + score).ToString(), SaveManager.GetPlayerPoint().ToString());
            Assert.Equal(3, SaveManager.GetPlayerGamingTimes());
        }

        [Fact]
        public void ReviewPrompt_FifthGameFeelThenReviewOrImproveOpensAddress()
        {
            using var app = new App();
            // Four counted games make this one the fifth, when the feel prompt comes up on the
            // results; no banner shows while the prompt is open.
            for (int i = 0; i < 4; i++)
            {
                SaveManager.AddPlayerGamingTimes();
            }
            app.PlayUntilGameOver();
            app.Run("click m_Result", "wait 0.5");
            app.ToResults();
            Assert.True(App.Active("_objCommentFeel"));
            Assert.False(IronSource.IsBannerShown);

            app.Run("click ButtonFun");
            Assert.True(App.Active("_objCommentReview"));
            // Going to the review opens the store page, closes the prompt, saves that the review
            // was shown and lets the banner show.
            app.Run("click ButtonToComment");
            Assert.Equal("market://details?id=com.app.unstoppableballz", Application.LastOpenedURL);
            Assert.False(App.Active("Comment"));
            Assert.True(SaveManager.IsPlayerIsReviewShowed());
            Assert.True(IronSource.IsBannerShown);

            // Once ever: the tenth game goes straight on.
            for (int i = 0; i < 4; i++)
            {
                SaveManager.AddPlayerGamingTimes();
            }
            app.Run("click m_Home");
            app.PlayUntilGameOver();
            app.Run("click m_Result", "wait 0.5");
            app.ToResults();
            Assert.False(App.Active("Comment"));

            // Not fun: the feedback form.
            app.Run("tap CommentController.OnButtonShowComment_Click", "click ButtonBoring");
            Assert.True(App.Active("_objCommentImprove"));
            app.Run("click ButtonToOpnion");
            Assert.Equal("https://feedback.example/form", Application.LastOpenedURL);
            Assert.False(App.Active("Comment"));
        }

        [Fact]
        public void Languages_PromptTextsSizesFontsAndSwitchByIndex()
        {
            // A Chinese system language starts the game in traditional Chinese; the list's indexes
            // (0 English, 1 traditional Chinese) are what LoadLanguageAtCurrentScene takes below.
            using var app = new App(language: SystemLanguage.Chinese);
            Assert.Equal(new[] { "English", "繁體中文" }, MLManager.GetLanguagesType());
            app.Run("tap CommentController.OnButtonShowComment_Click");
            Text title = App.Get<Text>("_textTitleIsFun"), fun = App.Get<Text>("_textFun");
            Assert.Equal("你覺得這款遊戲好玩嗎？", title.text);
            // Size, font and line spacing come with the language: the same title is 48 in
            // NotoSans-Bold once English is loaded.
            Assert.Equal(52, title.fontSize);
            Assert.Equal("NotoSansTC-Bold", title.font.name);
            Assert.Equal(1.2f, title.lineSpacing);
            Assert.Equal("NotoSansTC-Regular", fun.font.name);
            Assert.Equal(44, fun.fontSize);

            // In this scene, no reload: the prompt shows it the next time it opens.
            MLManager.LoadLanguageAtCurrentScene(0);
            Assert.Equal("English", MLManager.Language);
            // The prompt is closed with Boring and then back, and opened again, which is when it
            // picks up the new language.
            app.Run("click ButtonBoring", "click ButtonBackToGame2", "tap CommentController.OnButtonShowComment_Click");
            Assert.Equal("Are you enjoying the game?", App.Text("_textTitleIsFun"));
            Assert.Equal(48, App.Get<Text>("_textTitleIsFun").fontSize);
            Assert.Equal("NotoSans-Bold", App.Get<Text>("_textTitleIsFun").font.name);

            // With a reload of the scene.
            app.Run("click ButtonBoring", "click ButtonBackToGame2");
            // Passing true reloads the scene; the short wait lets the reload finish before the
            // active scene and the prompt are checked.
            MLManager.LoadLanguageAtCurrentScene(1, true);
            app.Run("wait 0.1");
            Assert.Equal("ChineseTraditional", MLManager.Language);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            app.Run("tap CommentController.OnButtonShowComment_Click");
            Assert.Equal("好玩！", App.Text("_textFun"));
        }

        [Fact]
        public void ReminderNotification_ScheduledWithLocalisedMessage()
        {
            using var app = new App(language: SystemLanguage.Chinese);
            // Assert.Single also fails if more or fewer than one reminder was scheduled at start.
            PendingNotification reminder = Assert.Single(NotificationManager.Pending);
            Assert.Equal(System.TimeSpan.FromHours(24), reminder.Delay);
            Assert.Equal(Application.productName, reminder.Title);
            Assert.Equal("磚塊越堆越多了！快回來打碎它們！", reminder.Message);
            Assert.Equal(NotificationIcon.Bell, reminder.Icon);
        }

        [Fact]
        public void DebugPanel_TuningCannonRatesAdsBannerTenjin()
        {
            using var app = new App();
            app.Run("tap DebugPanelController.ShowDebugPanel", "wait 1.1");
            // The fields show the current tuning values when the panel opens: a free-point delay
            // of 0.05 h (3 minutes) and a power rate of 1.5.
            Assert.Equal("0.05", App.Get<InputField>("_getFreePointDelayHour").text);
            Assert.Equal("1.5", App.Get<InputField>("_cannonPowerRatePower").text);

            // Each input is followed by its group's Apply click, and the checks read the outcome
            // from ConstantVars and SaveManager, not from the fields.
            app.Run("input _playerBonusPointBase 100", "click ApplyCustomView", "input _cannonPowerRateDefault 2", "click ApplyCannonView");
            Assert.Equal(100f, ConstantVars.PlayerBonusPointBase);
            Assert.Equal(4, SaveManager.GetCurrentBallPower());

            app.Run("click _buttonRewardedVideo", "click _buttonInterstitialAd", "click _buttonShowBanner");
            Assert.Equal("GetReward!", App.Text("_textGetRewarded"));
            Assert.Contains("interstitial", IronSource.Shown);
            Assert.True(IronSource.IsBannerShown);
            // After disabling ads no interstitial is ready, and the test purchase is recorded as
            // exactly one transaction.
            app.Run("click OnButtonHideBanner_Click", "click OnButtonSendTestTenjinPurchased_Click", "click OnButtonDisableAd_Click");
            Assert.False(IronSource.IsBannerShown);
            Assert.Equal("com.app.Test.Test.Test", Tenjin.Transactions.Single().ProductId);
            Assert.False(IronSourceManager.IsInterstitialReady());

            app.Run("click HideDebugPanel");
            Assert.False(App.Active("DebugPanel"));
        }

        [Fact]
        public void Tenjin_ConnectsAtStartAndOnResume()
        {
            using var app = new App();
            Assert.Equal(new[] { "connect" }, Tenjin.Calls);
            // Pausing does not connect again; the resume alone adds the second connect.
            app.Run("pause");
            Assert.Single(Tenjin.Calls);
            app.Run("resume");
            Assert.Equal(new[] { "connect", "connect" }, Tenjin.Calls);
        }

        [Fact]
        public void EnvironmentManagerDemo_SoundVolumeFrameRateHaptics()
        {
            using var app = new App("EnvironmentManagerDemo");
            app.Run("click ButtonAudioSE");
            Assert.Equal("OFF", App.Text("ButtonAudioSE"));
            Assert.True(App.Get<AudioSource>("AudioSourceSE").mute);
            app.Run("click ButtonAudioBGM");
            AudioSource bgm = App.Get<AudioSource>("AudioSourceBGM");
            Assert.Equal("OFF", App.Text("ButtonAudioBGM"));
            Assert.True(bgm.mute);

            // Dropdown index 0 sets a 30 fps target, and the slider value goes straight to the BGM
            // volume.
            app.Run("input SliderAudioBGM 0.25", "input DropdownTargetFrameRate 0", "click ButtonPlayBGM");
            Assert.Equal(0.25f, bgm.volume);
            Assert.Equal("BGM", bgm.LastPlayed.name);
            Assert.Equal(30, Application.targetFrameRate);

            // With haptics off, the heavy impact records nothing; turning them on again lets the
            // light impact through.
            app.Run("click ButtonTaptic", "click ButtonImpactHeavy");
            Assert.Equal("OFF", App.Text("ButtonTaptic"));
            Assert.Null(TapticPlugin.TapticManager.LastImpact);
            app.Run("click ButtonTaptic", "click ButtonImpactLight");
            Assert.Equal("ON", App.Text("ButtonTaptic"));
            Assert.Equal(TapticPlugin.ImpactFeedback.Light, TapticPlugin.TapticManager.LastImpact);
        }

        [Fact]
        public void PlayerPrefsXDemos_PrintTheirValuesBack()
        {
            // Opens the scene in its own App, which is disposed when the function returns, so the
            // two scenes never share an App; returns the lines logged at start, trimmed and
            // without blank lines.
            string[] Printed(string scene)
            {
                using var app = new App(scene);
                return app.StartLog.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            }
            Assert.Equal(new[] { "87", "True", "123.123", "123.12311111111133", "777", "123", "0.33", "0.11", "99999", "0", "123", "0.33", "0.11", "99999", "0" },
                Printed("PlayerPrefsXDemo"));
            Assert.Equal(new[] { "456", "456", "777", "777.34" }, Printed("PlayerPrefsXDemo2"));
        }

        [Fact]
        public void TestChangeLevel_MovesCameraCannonWallsLabelBackground()
        {
            using var app = new App("TestChangeLevel");
            Assert.Equal("Level:1", App.Text("LevelText"));
            app.Run("click ButtonLevelUp");
            Camera camera = Camera.main;
            Assert.Equal("Level:2", App.Text("LevelText"));
            Assert.Equal(9.8f, camera.orthographicSize);
            // Compared to three decimal places, since the camera height is a computed float.
            Assert.Equal(0.8f, camera.transform.localPosition.y, 3);
            Assert.Equal(new Vector3(0f, -7.5f, 0f), App.Find("CannonBase").transform.localPosition);
            Assert.Equal(5f, App.Find("WallRight").transform.localPosition.x);
            Assert.Equal(-5f, App.Find("WallLeft").transform.localPosition.x);
            Assert.True(App.Active("Background2"));
            Assert.False(App.Active("Background1"));

            // Two steps down from level 2 end at level 1: the second press does not take the level
            // below 1.
            app.Run("click ButtonLevelDown", "click ButtonLevelDown");
            Assert.Equal("Level:1", App.Text("LevelText"));
            Assert.Equal(8f, camera.orthographicSize);
            Assert.Equal(4f, App.Find("WallRight").transform.localPosition.x);
            Assert.True(App.Active("Background1"));
        }

        [Fact]
        public void SmallScripts_WhereTheSceneUsesThem()
        {
            using var app = new App();
            // NoAdsController takes itself off the No Ads button; the button stays.
            Assert.Null(App.Find("_buttonBuyNoAds").GetComponent<NoAdsController>());
            Assert.True(App.Active("_buttonBuyNoAds"));

            // PlayButtonClickSound: a click plays the button sound.
            AudioSource se = App.Get<AudioSource>("AudioSourceSE");
            // Counting from the number already played makes the check hold whatever sounds the
            // scene played before the click.
            int played = se.Played.Count;
            app.Run("click ButtonGacha");
            Assert.Equal(played + 1, se.Played.Count);
            Assert.Equal("COMMON_BUTTON", se.LastPlayed.name);

            // ButtonRemain: free gems available, so its button can be pressed and the off image hides.
            Assert.True(App.Get<Button>("_buttonRemainFreeGacha").interactable);
            Assert.False(App.Active("_buttonRemainFreeGacha/_imageOff"));

            // ShakeObject: the touch-to-open shakes while shown and is put back when hidden.
            RectTransform touch = (RectTransform)App.Find("_objTouchToOpen").transform;
            Vector2 rest = touch.anchoredPosition;
            app.Run("wait 0.2");
            // Vector2 checks in these asserts go through Equals, which is exact, so any movement
            // counts; for the same reason, the hidden object must be put back at exactly its
            // starting position.
            Assert.NotEqual(rest, touch.anchoredPosition);

            app.Run("click ButtonCloseGacha");
            Assert.False(App.Active("Gacha"));
            Assert.Equal(rest, touch.anchoredPosition);

            // ButtonCannonBallItem: a locked ball.
            app.Run("click ButtonCustom");
            // app.Show gives the page as text lines of path and content, which are matched here by
            // substring.
            string wardrobe = app.Show("BallPage0");
            Assert.Contains("ItemBall(Clone)/_imageAvatar: [sprite BallFire]", wardrobe);
            Assert.Contains("ItemBall(Clone)/_textAvatar: Fire Ball", wardrobe);
            Assert.Contains("not interactable", app.Run("click ItemBall(Clone) 2"));
        }
    }
}

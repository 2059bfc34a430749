/*
 * Builds the Main scene in code. MainScene makes GameMediator first, then the play field, the
 * canvas, one controller object per screen with the parts each page needs, and finally the
 * GameManager with its subsystems, prefabs and game screens. Most links between objects are made
 * with Build.Set, which names the member to set by string, so every such string must match a field
 * of the game class it targets. Once everything exists, the new roots are filled, buttons without
 * a click sound get one, screens that start hidden are switched off, and the whole tree is moved
 * under GameMediator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using geniikw.DataRenderer2D;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityGame.Obrarex;
using UnityMyIAP;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The Main scene: GameMediator and every screen with its controller, the game with its items,
        /// systems and screens, the play field and the prefabs. Screens that start hidden in the
        /// scene file start inactive; the top page is shown.
        /// </summary>
        static void MainScene()
        {
            // These are the roots that existed before this method ran. The Except further down
            // subtracts them, so only this scene's new roots are filled, given sounds and moved
            // under GameMediator.
            List<GameObject> kept = Engine.Roots;
            // First, so that its Awake comes before the screens' OnEnable, which reach it.
            GameMediator mediator = Build.Add<GameMediator>("GameMediator");
            // The play field is built from the first entry of the camera settings, and the field's
            // camera is also handed to the canvas.
            Field field = BuildField(Build.Settings<CameraSettings>().m_CameraSettings[0]);
            GameObject canvasObject = Canvas(field.Camera);
            Transform canvas = canvasObject.transform;

            CommonController common = Build.Add<CommonController>("Common", canvas);
            // CommonView on the Common object holds the shared point, gem and avatar displays, and
            // the pages built below register their texts and images into it.
            CommonView commonView = common.GetComponent<CommonView>();
            // Each sprite array is built from ItemFactory's full list of cannon, ball or point
            // types.
            Build.Set(commonView, "_spritesCannon", Build.ItemSprites(ItemFactory.GetTotalCannonTypes()));
            Build.Set(commonView, "_spritesBall", Build.ItemSprites(ItemFactory.GetTotalBallTypes()));
            Build.Set(commonView, "_spritesPoint", Build.ItemSprites(ItemFactory.GetTotalPointTypes()));

            // Each screen controller gets an object of that name under the canvas. Its view is
            // read back with GetComponent on that same object in the page builders below.
            TopController top = Build.Add<TopController>("Top", canvas);
            ShopController shop = Build.Add<ShopController>("Shop", canvas);
            GachaController gacha = Build.Add<GachaController>("Gacha", canvas);
            CustomController custom = Build.Add<CustomController>("Custom", canvas);
            OfflineBonusController offline = Build.Add<OfflineBonusController>("OfflineBonus", canvas);
            PlayerPointsController playerPoints = Build.Add<PlayerPointsController>("PlayerPoints", canvas);
            CommentController comment = Build.Add<CommentController>("Comment", canvas);
            DebugPanelController debug = Build.Add<DebugPanelController>("DebugPanel", canvas);

            // TopPage returns the avatar image so that CustomPage can register it beside its own
            // cannon preview.
            Image avatar = TopPage(top, commonView, gacha, custom, debug);
            ShopPage(shop, top);
            GachaPage(gacha, commonView, canvasObject.GetComponent<Canvas>());
            CustomPage(custom, commonView, avatar);
            // Only the 2x button is stored on the view; the 1x button is just wired to its
            // handler.
            Build.Set(offline.GetComponent<OfflineBonusView>(), "_buttonGetOfflinePoints2x",
                Build.Button("_buttonGetOfflinePoints2x", offline.transform, offline.GetOfflinePoints2x));
            Build.Button("ButtonGetOfflinePoints1x", offline.transform, offline.GetOfflinePoints1x);
            Build.Button("ButtonClosePlayerPoints", playerPoints.transform, playerPoints.HidePlayerPointsView);
            CommentPage(comment);
            DebugPage(debug);

            // Game builds everything GameManager reaches, and it needs the comment screen for the
            // game UI manager.
            GameManager game = Game(field, canvas, comment);
            // The tester panels sit in the debug panel.
            game.m_DebugPresentLevelSetting = Build.Add<DebugPresentLevelSetting>("DebugPresentLevelSetting", debug.transform);
            game.m_DebugBlockHPSetting = Build.Add<DebugBlockHPSetting>("DebugBlockHPSetting", debug.transform);
            game.m_DebugBlockTypeSetting = Build.Add<DebugBlockTypeSetting>("DebugBlockTypeSetting", debug.transform);
            game.m_DebugBlockCountSetting = Build.Add<DebugBlockCountSetting>("DebugBlockCountSetting", debug.transform);
            game.m_DebugGameParamentSetting = Build.Add<DebugGameParamentSetting>("DebugGameParamentSetting", debug.transform);
            // OfflineBonusManager starts as a root of its own, outside the canvas and GameManager,
            // until the final reparenting.
            Build.Add<OfflineBonusManager>("OfflineBonusManager");

            // GameMediator's references, one per screen and game part. GameBaseParament is
            // searched for including inactive children.
            Build.Set(mediator, "_shopController", shop);
            Build.Set(mediator, "_topController", top);
            Build.Set(mediator, "_offlineBonusController", offline);
            Build.Set(mediator, "_commonController", common);
            Build.Set(mediator, "_gachaController", gacha);
            Build.Set(mediator, "_customController", custom);
            Build.Set(mediator, "_gameManager", game);
            Build.Set(mediator, "_gameBaseParament", game.GetComponentInChildren<GameBaseParament>(true));
            Build.Set(mediator, "_playerPointsController", playerPoints);

            // The rest of the fields, then a click sound on every button.
            List<GameObject> roots = Engine.Roots.Except(kept).ToList();
            // Build.Fill runs on the new roots only, after all the explicit Set calls above.
            roots.ForEach(Build.Fill);
            foreach (Button button in roots.SelectMany(r => r.GetComponentsInChildren<Button>(true)))
            {
                // Buttons that already carry PlayButtonClickSound are skipped, such as those given
                // Build.Sound while their pages were built, so none gets two.
                if (button.GetComponent<PlayButtonClickSound>() == null)
                {
                    Build.Sound(button);
                }
            }
            // These screens are switched off only after filling and sound setup. Top and Common
            // are not in the list and stay active.
            foreach (Component screen in new Component[] { shop, gacha, custom, offline, playerPoints, comment, debug })
            {
                screen.gameObject.SetActive(false);
            }
            // The scene sits under GameMediator, which is kept across scene loads, so a reload of
            // Main (MLManager's reload) keeps it whole and drops the new copy.
            roots.Where(r => r != mediator.gameObject).ToList().ForEach(r => r.transform.SetParent(mediator.transform));
        }

        #region Screens

        /// <summary>
        /// The top page and its settings panel; returns the avatar cannon image.
        /// </summary>
        static Image TopPage(TopController top, CommonView commonView, GachaController gacha, CustomController custom, DebugPanelController debug)
        {
            // TopView and CommonView fields are set by name, so each string here must match a
            // member of those classes.
            TopView view = top.GetComponent<TopView>();
            Transform page = Build.UI("TopPage", top.transform).transform;
            Build.Set(view, "_animatorTopPage", Build.Animator(page.gameObject));
            Build.Set(commonView, "_textTopPlayerPoints", Build.Text("TextPoints", page));
            Build.Set(commonView, "_textTopPlayerDiamonds", Build.Text("TextDiamonds", page));
            Image avatar = Build.Add<Image>("AvatarCannon", page);
            Build.Button("ButtonStart", page, top.OnButtonGameStart_Click);
            Build.Button("ButtonShop", page, top.OnButtonShowShopPanel_Click);
            Build.Button("ButtonGacha", page, () => gacha.ShowPanelGacha(false));
            Build.Button("ButtonCustom", page, custom.ShowCustomPanel);
            Build.Button("ButtonSettings", page, top.OnButtonShowPanelSettings_Click);
            // The no-ads button also carries a NoAdsController and is kept on the view.
            Button noAds = Build.Button("_buttonBuyNoAds", page, top.OnButtonPurchaseNoAds_Click);
            noAds.gameObject.AddComponent<NoAdsController>();
            Build.Set(view, "_buttonBuyNoAds", noAds);
            Build.Set(view, "_buttonRemainPlayerPoints", Remain("_buttonRemainPlayerPoints", page, top.OnButtonGetPlayerPoints_Click));
            Build.Set(view, "_buttonDebug", Build.Button("_buttonDebug", page, debug.ShowDebugPanel));
            Build.Set(view, "_TextBallCount", Build.Text("_TextBallCount", page));
            // Each entry's string is both the button object's name and the TopView field that
            // receives the item's PowerUpItemView.
            var powerUps = new (string, UnityAction)[]
            {
                ("_powerUpItemBallPower", top.OnButtonLevelUpBallPower_Click),
                ("_powerUpItemBallCount", top.OnButtonLevelUpBallCount_Click),
                ("_powerUpItemBallSpeed", top.OnButtonLevelUpBallSpeed_Click),
                ("_powerUpItemOfflineBonus", top.OnButtonLevelUpOfflineBonus_Click),
            };
            foreach ((string name, UnityAction levelUp) in powerUps)
            {
                Button button = Build.Button(name, page, levelUp);
                PowerUpItemView item = button.gameObject.AddComponent<PowerUpItemView>();
                // The group greys out the item and stops its button.
                Build.Set(item, "_canvasGroupPowerUpItem", button.gameObject.AddComponent<CanvasGroup>());
                Build.Set(view, name, item);
            }

            // The settings panel, moved in and out by its animator ("Active" -1 is hidden).
            GameObject panel = Build.UI("PanelSettings", top.transform);
            // Starting at -1 is what Commands.Click and Show treat as a hidden panel, so its
            // controls cannot be clicked until something sets Active to another value.
            Build.Animator(panel).SetInteger("Active", -1);
            Build.Set(view, "_animatorPanelSettings", panel.GetComponent<Animator>());
            Build.Set(view, "_switchButtonIsAudio", Switch("_switchButtonIsAudio", panel.transform, top.OnButtonIsAudioSE_Click));
            Build.Set(view, "_switchButtonIsTaptic", Switch("_switchButtonIsTaptic", panel.transform, top.OnButtonIsTaptic_Click));
            // Both haptics switches call the same handler.
            Build.Set(view, "_switchButtonIsTaptic2", Switch("_switchButtonIsTaptic2", panel.transform, top.OnButtonIsTaptic_Click));
            Build.Set(view, "_buttonRestore", Build.Button("_buttonRestore", panel.transform, top.OnButtonRestorePurchase_Click));
            // Closing calls the same handler as ButtonSettings on the page.
            Build.Button("ButtonCloseSettings", panel.transform, top.OnButtonShowPanelSettings_Click);
            return avatar;
        }

        /// <summary>
        /// A button that also carries ButtonSwitch, with the button's own Image as its target
        /// image.
        /// </summary>
        static ButtonSwitch Switch(string name, Transform parent, UnityAction onClick)
        {
            ButtonSwitch button = Build.Button(name, parent, onClick).gameObject.AddComponent<ButtonSwitch>();
            Build.Set(button, "_buttonTargetImage", button.GetComponent<Image>());
            return button;
        }

        /// <summary>
        /// A button that also carries ButtonRemain, pointed at its own Button.
        /// </summary>
        static ButtonRemain Remain(string name, Transform parent, UnityAction onClick)
        {
            ButtonRemain button = Build.Button(name, parent, onClick).gameObject.AddComponent<ButtonRemain>();
            Build.Set(button, "_buttonPresentPlayerPoints", button.GetComponent<Button>());
            return button;
        }

        static void ShopPage(ShopController shop, TopController top)
        {
            var prices = new List<Text>();
            // One buy button for each ConsumableProduct value, in Enum.GetValues order (ascending
            // underlying value). Each button's price text goes into the same list, so entry i of
            // _textShopItems is the price of the i-th value, and the no-ads price comes last.
            foreach (IAPShoppingCart.ConsumableProduct pack in Enum.GetValues(typeof(IAPShoppingCart.ConsumableProduct)))
            {
                // In C# the foreach variable is fresh for each iteration, so every lambda passes
                // its own pack as an int.
                Button button = Build.Button("Button" + pack, shop.transform, () => shop.OnButtonPurchaseDiamond((int)pack));
                prices.Add(Build.Text("Price", button.transform));
            }
            prices.Add(Build.Text("Price", Build.Button("ButtonShopNoAds", shop.transform, top.OnButtonPurchaseNoAds_Click).transform));
            ShopView view = shop.GetComponent<ShopView>();
            Build.Set(view, "_textShopItems", prices.ToArray());
            // The lock image gets its sprite here and is kept on the view.
            Image imageLock = Build.Add<Image>("_imageLock", shop.transform);
            imageLock.sprite = Build.Sprite("Lock");
            Build.Set(view, "_imageLock", imageLock);
            Build.Button("ButtonCloseShop", shop.transform, shop.HideShop);
        }

        static void GachaPage(GachaController gacha, CommonView commonView, Canvas canvas)
        {
            GachaView view = gacha.GetComponent<GachaView>();
            // Its open animation calls the controller through events, so it sits on the same object.
            Build.Set(view, "_animatorGahca", Build.Animator(gacha.gameObject,
                Build.Controller("TriggerOpen>Open", "Open!PlayGachaResultAudio", "Open!ShowTurnGachaResult")));
            // The same Text is registered with CommonView here and later handed to IconAnimation
            // as m_NumText.
            Text gems = Build.Text("TextDiamonds", gacha.transform);
            Build.Set(commonView, "_textGachaPlayerDiamonds", gems);
            Image gemIcon = Build.Add<Image>("IconDiamond", gacha.transform);
            gemIcon.sprite = Build.Sprite("Diamond");

            // The main part holds the tap-to-open button, which shakes through ShakeObject, and
            // the two cost areas, paid and free.
            Transform main = Build.UI("_objPartGachaMain", gacha.transform).transform;
            Build.Set(view, "_objPartGachaMain", main.gameObject);
            Button touch = Build.Button("_objTouchToOpen", main, gacha.TurnGachaByDiamond);
            touch.gameObject.AddComponent<ShakeObject>();
            Build.Set(view, "_objTouchToOpen", touch.gameObject);
            GameObject require = Build.UI("_objDiamondRequire", main);
            Build.Set(view, "_objDiamondRequire", require);
            Build.Set(view, "_textDiamondRequire", Build.Text("_textDiamondRequire", require.transform));
            GameObject freeGet = Build.UI("_objDiamondFreeGet", main);
            Build.Set(view, "_objDiamondFreeGet", freeGet);
            Build.Set(view, "_buttonRemainFreeGacha", Remain("_buttonRemainFreeGacha", freeGet.transform, gacha.GetFreeDiamond));

            // The result part holds the item title and name texts, the avatar, the equip and
            // change buttons, and Again, whose child text is kept as _textDiamondNextRequire.
            Transform result = Build.UI("_objPartGachaResult", gacha.transform).transform;
            Build.Set(view, "_objPartGachaResult", result.gameObject);
            foreach (string name in new[] { "_textItemTitle", "_textItemName" })
            {
                Build.Set(view, name, Build.Text(name, result));
            }
            Build.Set(view, "_imageGachaAvatar", Build.Add<Image>("_imageGachaAvatar", result));
            Build.Set(view, "_buttonEquip", Build.Button("_buttonEquip", result, gacha.EquipItem));
            Build.Set(view, "_buttonChangeItem", Build.Button("_buttonChangeItem", result, gacha.ChangeResultGachaItem));
            Button again = Build.Button("ButtonGachaAgain", result, gacha.TurnGachaByDiamond);
            Build.Set(view, "_textDiamondNextRequire", Build.Text("_textDiamondNextRequire", again.transform));
            Build.Button("ButtonCloseGacha", gacha.transform, gacha.ClosePanelGacha);

            // Gems flying to the gem count, which then counts up.
            IconAnimation icons = Build.Add<IconAnimation>("IconAnimation", gacha.transform);
            // The icon, target text, canvas and counts are set directly on the IconAnimation.
            // Content starts fully transparent at alpha 0.
            icons.m_Icon = gemIcon;
            icons.m_NumText = gems;
            icons.m_Content = Build.Add<CanvasGroup>("Content", icons.transform);
            icons.m_Content.alpha = 0f;
            icons.m_Canvas = canvas;
            icons.m_StartPoint = new Vector2(0f, -300f);
            icons.m_Range = 150f;
            icons.m_SizeMin = 0.6f;
            icons.m_SizeMax = 1f;
            icons.m_TargetScale = 0.3f;
            icons.m_IconCount = 8;
            icons.m_MoveSpeed = 60f;
            icons.m_ScaleSpeed = 0.1f;
            icons.m_ShowTime = 0.3f;
            icons.m_ChangeTextTime = 0.5f;
            Build.Set(view, "_IconAnimation", icons);
        }

        static void CustomPage(CustomController custom, CommonView commonView, Image topAvatar)
        {
            CustomView view = custom.GetComponent<CustomView>();
            // The item and coming-soon prefabs go on the controller, not on the view.
            Build.Set(custom, "_prefabItemCannon", ItemPrefab("ItemCannon"));
            Build.Set(custom, "_prefabItemBall", ItemPrefab("ItemBall"));
            Build.Set(custom, "_prefabItemCannonComingSoon", ComingSoonPrefab("CannonComingSoon"));
            Build.Set(custom, "_prefabItemBallComingSoon", ComingSoonPrefab("BallComingSoon"));
            // The tabs hold the pages; a page holds 9 items (the coming-soon places follow the items).
            Image cannons = Build.Button("_panelCustomCannons", custom.transform, custom.ShowPanelCustomCannons).GetComponent<Image>();
            Image balls = Build.Button("_panelCustomBalls", custom.transform, custom.ShowPanelCustomBalls).GetComponent<Image>();
            Build.Set(view, "_panelCustomCannons", cannons);
            Build.Set(view, "_panelCustomBalls", balls);
            // Cannons reserve 2 coming-soon places and balls 1; Pages turns each total into a page
            // count.
            Build.Set(view, "_pagesCustomCannons", Pages("CannonPage", cannons.transform, ItemFactory.GetTotalCannonTypes().Count + 2));
            Build.Set(view, "_pagesCustomBalls", Pages("BallPage", balls.transform, ItemFactory.GetTotalBallTypes().Count + 1));
            Build.Set(view, "_panelUnactiveColor", new Color(0.6f, 0.6f, 0.6f, 1f));
            Build.Set(view, "_imageMainAvatarBalls", new[] { Build.Add<Image>("PreviewBall", custom.transform) });
            Image previewCannon = Build.Add<Image>("PreviewCannon", custom.transform);
            // Both the top page avatar and this preview are registered as player avatar cannons.
            Build.Set(commonView, "_imagesPlayerAvatarCannon", new[] { topAvatar, previewCannon });
            Build.Button("ButtonCloseCustom", custom.transform, custom.HideCustomPanel);
        }

        static GameObject[] Pages(string name, Transform parent, int items)
        {
            // This is the ceiling of items / 9: 9 items give 1 page, 10 give 2, and 0 give none.
            // Pages are named with their index, such as CannonPage0.
            return Enumerable.Range(0, (items + 8) / 9).Select(i => Build.UI(name + i, parent)).ToArray();
        }

        /// <summary>
        /// An item prefab. Its root Button gets its click sound here, and the prefab is filled on
        /// its own rather than by the root pass at the end of MainScene.
        /// </summary>
        static ButtonCannonBallItem ItemPrefab(string name)
        {
            GameObject root = Engine.NewPrefab(name);
            ButtonCannonBallItem item = root.AddComponent<ButtonCannonBallItem>();
            Build.Set(item, "_buttonItem", Build.Sound(root.AddComponent<Button>()));
            Image border = Build.Add<Image>("_imageBorder", root.transform);
            border.sprite = Build.Sprite("Border");
            Build.Set(item, "_imageBorder", border.gameObject);
            Image mask = Build.Add<Image>("_objMask", root.transform);
            mask.sprite = Build.Sprite("Locked");
            Build.Set(item, "_objMask", mask.gameObject);
            Build.Fill(root);
            return item;
        }

        /// <summary>
        /// A bare RectTransform root with a COMING SOON text child.
        /// </summary>
        static GameObject ComingSoonPrefab(string name)
        {
            GameObject root = Engine.NewPrefab(name);
            root.AddComponent<RectTransform>();
            Build.Text("Text", root.transform, "COMING SOON");
            return root;
        }

        static void CommentPage(CommentController comment)
        {
            CommentView view = comment.GetComponent<CommentView>();
            // Three panels, each with its title text, all stored on the view under their own
            // names.
            Transform feel = Panel(view, "_objCommentFeel", comment.transform, "_textTitleIsFun");
            Transform review = Panel(view, "_objCommentReview", comment.transform, "_textTitleStoreComment");
            Transform improve = Panel(view, "_objCommentImprove", comment.transform, "_textTitleOpnion");
            // Each tuple holds the panel, button name, handler and label field. Ordinary and
            // Boring share one handler, and so do both back buttons.
            var buttons = new (Transform, string, UnityAction, string)[]
            {
                (feel, "ButtonFun", comment.OnButtonHappy_Click, "_textFun"),
                (feel, "ButtonOrdinary", comment.OnButtonOrdinaryNotGood_Click, "_textOrdinary"),
                (feel, "ButtonBoring", comment.OnButtonOrdinaryNotGood_Click, "_textBoring"),
                (review, "ButtonToComment", comment.OnButtonReviewYes_Click, "_textToComment"),
                (review, "ButtonBackToGame1", comment.OnButtonCloseComment_Click, "_textBackToGame1"),
                (improve, "ButtonToOpnion", comment.OnButtonImproveYes_Click, "_textToOpnion"),
                (improve, "ButtonBackToGame2", comment.OnButtonCloseComment_Click, "_textBackToGame2"),
            };
            foreach ((Transform panel, string name, UnityAction onClick, string label) in buttons)
            {
                // The label text is a child of its button and is stored on the view under the
                // label name.
                Build.Set(view, label, Build.Text(label, Build.Button(name, panel, onClick).transform));
            }
        }

        static Transform Panel(CommentView view, string name, Transform parent, string title)
        {
            // Build.UI gets false here, as the game screens do below.
            GameObject panel = Build.UI(name, parent, false);
            Build.Set(view, name, panel);
            Build.Set(view, title, Build.Text(title, panel.transform));
            return panel.transform;
        }

        /// <summary>
        /// Names of DebugPanelController methods; each becomes a button of the same name on the
        /// debug panel.
        /// </summary>
        static readonly string[] DebugButtons =
        {
            "ApplyCannonView", "ApplyCustomView", "HideDebugPanel", "OnButtonClearSaveData_Click", "OnButtonGetPointDiamond_Click",
            "OnButtonDisableAd_Click", "OnButtonHideBanner_Click", "OnButtonSendTestTenjinPurchased_Click",
        };

        static void DebugPage(DebugPanelController debug)
        {
            // Filled first, because the three ad button fields read on the next lines are used
            // right after.
            Build.Fill(debug.gameObject);
            Build.Sound(debug._buttonInterstitialAd, debug.OnButtonShowInterstitial_Click);
            Build.Sound(debug._buttonRewardedVideo, debug.OnButtonShowRewardedVideo_Click);
            Build.Sound(debug._buttonShowBanner, debug.OnButtonShowBanner_Click);
            foreach (string method in DebugButtons)
            {
                // CreateDelegate binds the named method on debug. A name with no method matching
                // UnityAction's signature makes it throw ArgumentException, which stops the build.
                Build.Button(method, debug.transform, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), debug, method));
            }
        }

        #endregion

        #region Game

        /// <summary>
        /// GameManager with its items (children) and screens (under GameUIManager on the canvas). The
        /// numbers are what the scene file holds.
        /// </summary>
        static GameManager Game(Field field, Transform canvas, CommentController comment)
        {
            // GameManager is its own root and its subsystems are its children. The effect and
            // block containers sit under the field's root instead.
            GameManager game = Build.Add<GameManager>("GameManager");
            game.m_ContinueTimesMax = 1;
            game.m_LaserDisplayTime = 0.3f;
            game.m_LaserDamageRate = 0.5f;
            game.m_BombDisplayTime = 0.4f;
            game.m_BombDamageRate = 1f;
            game.m_BombRange = 3f;
            game.m_PowerUpAttackRate = 2f;
            game.m_EffectContent = Build.Obj("EffectContent", field.Root).transform;
            Transform items = game.transform;

            CannonController cannon = Build.Add<CannonController>("CannonController", items);
            // The cannon's parts come from the field. Its guide line is a WorldLine on the field
            // root, which the drag command reads back.
            Build.Set(cannon, "m_Cannon", field.Cannon);
            Build.Set(cannon, "m_SpwanPoint", field.SpawnPoint);
            Build.Set(cannon, "m_LimitLinePos", field.LimitLine);
            Build.Set(cannon, "m_CannonSprite", field.Cannon.GetComponent<SpriteRenderer>());
            Build.Set(cannon, "m_WorldLine", Build.Add<WorldLine>("WorldLine", field.Root));
            cannon.m_ShootLineWidth = 0.1f;
            cannon.m_Reflections = 3;
            cannon.m_ShootLineLength = 14f;
            game.m_CannonController = cannon;

            // ShootController shares the cannon, and its ball count text hangs under the cannon
            // base, 0.8 below it.
            ShootController shoot = Build.Add<ShootController>("ShootController", items);
            shoot.m_CannonController = cannon;
            shoot.m_ShootSpeedBase = 12f;
            shoot.m_BallCountText = Build.Add<TextMeshPro>("BallCountText", field.CannonBase);
            shoot.m_BallCountText.transform.localPosition = new Vector3(0f, -0.8f);
            game.m_ShootController = shoot;

            BallManager balls = Build.Add<BallManager>("BallManager", items);
            balls.m_BallSpwanPoint = field.SpawnPoint;
            balls.m_Cannon = field.Cannon;
            // The ball prefab is made once here; NewBall(null) gives a prefab rather than a scene
            // object.
            balls.m_BallPrefab = NewBall(null).transform;
            balls.m_BallContent = balls.transform;
            balls.m_PowerUpScaleRate = 1.5f;
            game.m_BallManager = balls;

            BlockCreateSettings create = Build.Settings<BlockCreateSettings>();
            // Every block type in the settings gets its prefab before BlockManager receives the
            // settings, so the object it holds already carries them.
            foreach (BlockTypeSetting type in create.m_BlockTypeSetting)
            {
                type.Block = BlockPrefab(type);
            }
            BlockManager blocks = Build.Add<BlockManager>("BlockManager", items);
            blocks.m_BlockCreateSettings = create;
            blocks.m_BlockContent = Build.Obj("BlockContent", field.Root).transform;
            blocks.m_BlockBreakParticle = Engine.NewPrefab("BlockBreakParticle").transform;
            game.m_BlockManager = blocks;

            EffectDamageManager effects = Build.Add<EffectDamageManager>("EffectDamageManager", items);
            // The lasers are long thin boxes, 60 by 0.5 and 0.5 by 60, and the bomb is 2 by 2.
            // LaserType.None is what marks the bomb in EffectPrefab.
            effects.m_LaserHorizontalPrefab = EffectPrefab("LaserHorizontal", LaserType.Horizontal, new Vector2(60f, 0.5f));
            effects.m_LaserVerticalPrefab = EffectPrefab("LaserVertical", LaserType.Vertical, new Vector2(0.5f, 60f));
            effects.m_BombPrefab = EffectPrefab("Bomb", LaserType.None, new Vector2(2f, 2f));
            game.m_EffectDamageManager = effects;

            GamingPresentController present = Build.Add<GamingPresentController>("GamingPresentController", items);
            // The normal and debug present settings are the same object, and so are the base and
            // test parameters further down.
            present.m_GamingPresentSettings = present.m_GamingPresentDebugSettings = Build.Settings<GamingPresentSettings>();
            game.m_GamingPresentController = present;

            WidthLevelManager width = Build.Add<WidthLevelManager>("WidthLevelManager", items);
            width.m_Camera = field.Camera;
            width.m_Cannon = field.CannonBase;
            width.m_WallLeft = field.WallLeft;
            width.m_WallRight = field.WallRight;
            width.m_WallTop = field.WallTop;
            width.m_CameraSettings = Build.Settings<CameraSettings>();
            width.m_BlockFontSettings = Build.Settings<BlockFontSettings>();
            // Each font level gets an empty TMP_FontAsset named after its level, such as
            // BlockFont3.
            foreach (BlockFontSettings.BlockLevelFontSetting font in width.m_BlockFontSettings.m_BlockLevelCountSettings)
            {
                font.FontAsset = new TMP_FontAsset { name = "BlockFont" + font.Level };
            }
            game.m_WidthLevelManager = width;

            BlockColorManager color = Build.Add<BlockColorManager>("BlockColorManager", items);
            Build.Set(color, "m_BlockColorSettings", Build.Settings<BlockColorSettings>());
            // The colour manager reaches GameManager through Build.Set by name, unlike the other
            // parts, which are assigned directly.
            Build.Set(game, "m_BlockColorManager", color);
            GameBaseParament parament = Build.Add<GameBaseParament>("GameBaseParament", items);
            parament.m_GameParamentBaseSetting = parament.m_GameParamentBaseTestSetting = Build.Settings<GameParamentBaseSetting>();

            game.m_GameUIManager = GameScreens(canvas, comment);
            return game;
        }

        static GameUIManager GameScreens(Transform canvas, CommentController comment)
        {
            GameUIManager ui = Build.Add<GameUIManager>("GameUIManager", canvas);
            ui.m_CommentController = comment;
            // Each screen is a UI object under GameUIManager, created with false, that carries its
            // screen component.
            T Screen<T>(string name) where T : IGameUISystem
            {
                GameObject screen = Build.UI(name, ui.transform, false);
                return screen.AddComponent<T>();
            }

            ui.m_GameUI = Screen<GameUI>("GameUI");
            // GameUI has its own animator, and the LimitLine child gets a second one.
            ui.m_GameUI.m_Animator = Build.Animator(ui.m_GameUI.gameObject, Build.Controller("StartShow>GameUIStand", "Reset>Idle"));
            Build.Set(ui.m_GameUI, "m_LimitLine", Build.Animator(Build.UI("LimitLine", ui.m_GameUI.transform)));

            ui.m_GamePauseUI = Screen<GamePauseUI>("GamePauseUI");

            GameContinueUI continueUI = ui.m_GameContinueUI = Screen<GameContinueUI>("GameContinueUI");
            continueUI.m_Animator = Build.Animator(continueUI.gameObject, Build.Controller("StartShow>ContinueCountDownStand", "StartHide>EndHide"));
            // Ten countdown effects, CountDownEffect0 to CountDownEffect9, each with its own
            // animator.
            continueUI.m_CountDownEffect1 = Enumerable.Range(0, 10)
                .Select(i => Build.Animator(Build.UI("CountDownEffect" + i, continueUI.transform))).ToArray();

            GamePresentUI presentUI = ui.m_GamePresentUI = Screen<GamePresentUI>("GamePresentUI");
            GameObject box = Build.UI("PresentBox", presentUI.transform);
            // The controller string names OnAnimationEnd for the Open state. AnimationDelegate is
            // added to the same box object, since Unity animation events go to components on the
            // animated object.
            Build.Set(presentUI, "m_PresentAnim", Build.Animator(box, Build.Controller("TriggerOpen>Open", "Open!OnAnimationEnd")));
            Build.Set(presentUI, "m_AnimationDelegate", box.AddComponent<AnimationDelegate>());
            Transform info = Build.UI("m_ResultInfoGroup", presentUI.transform).transform;
            Build.Set(presentUI, "m_ResultInfoGroup", info.gameObject);
            Build.Set(presentUI, "m_ImageAvatar", Build.Add<Image>("m_ImageAvatar", info));
            Build.Set(presentUI, "m_TextItemTitle", Build.Text("m_TextItemTitle", info));
            Build.Set(presentUI, "m_TextItemName", Build.Text("m_TextItemName", info));
            // The next button is made here without a handler.
            Build.Set(presentUI, "m_ButtonNext", Build.Button("m_ButtonNext", info));

            ui.m_GameResultUI = Screen<GameResultUI>("GameResultUI");
            ui.m_GamePowerUpBarUI = Screen<GamePowerUpBarUI>("GamePowerUpBarUI");
            return ui;
        }

        /// <summary>
        /// A ball: tag Ball, a body with a light pull down, a circle (0.16 world units at the balls'
        /// scale of 0.32), its sprite and the power-up child. A prefab when no parent is given.
        /// </summary>
        static Ball NewBall(Transform parent)
        {
            // The parts are the same either way; only whether the ball is a prefab or a child of
            // parent differs.
            GameObject go = parent == null ? Engine.NewPrefab("Ball") : Build.Obj("Ball", parent);
            go.tag = "Ball";
            go.transform.localScale = new Vector3(0.32f, 0.32f, 1f);
            Rigidbody2D body = go.AddComponent<Rigidbody2D>();
            body.gravityScale = 0.01f;
            CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
            Ball ball = go.AddComponent<Ball>();
            ball.m_Rigidbody = body;
            ball.m_Collider = circle;
            ball.m_SpriteRenderer = go.AddComponent<SpriteRenderer>();
            // The power-up child is a separate SpriteRenderer, and its transform is what the ball
            // keeps.
            ball.m_PowerUpSprite = Build.Add<SpriteRenderer>("PowerUp", go.transform).transform;
            return ball;
        }

        /// <summary>
        /// The block of a BlockType: BlockBase, BlockBall (with a frozen ball), BlockLaser (1, 2, 3:
        /// horizontal, vertical, both) or BlockItem, with a collider a little smaller than its cells,
        /// the HP text, the frame and the damage flash.
        /// </summary>
        static BlockBase BlockPrefab(BlockTypeSetting type)
        {
            // BlockIndex's text is both the prefab name and, by its prefix, what picks the block
            // class below.
            string name = type.BlockIndex.ToString();
            // Sizes outside 1 to 3 are clamped, and the collider is 0.1 smaller than the cells:
            // size 2 gives 1.9 by 1.9.
            int size = Mathf.Clamp(type.BlockSize, 1, 3);
            GameObject go = Engine.NewPrefab(name);
            BoxCollider2D box = Build.Box(go, new Vector2(size - 0.1f, size - 0.1f));
            BlockBase block;
            if (name.StartsWith("BallBlock"))
            {
                BlockBall ballBlock = go.AddComponent<BlockBall>();
                // The frozen ball is a full ball child at the block's centre, with its own body
                // and collider.
                ballBlock.m_Ball = NewBall(go.transform);
                ballBlock.m_Ball.transform.localPosition = new Vector3(0f, 0f, 0f);
                block = ballBlock;
            }
            else if (name.StartsWith("LaserBlock"))
            {
                BlockLaser laser = go.AddComponent<BlockLaser>();
                // The last character minus '1': LaserBlock1 gives 0 and LaserBlock3 gives 2.
                laser.m_LaserType = (LaserType)(name[name.Length - 1] - '1');
                block = laser;
            }
            else if (name.StartsWith("ItemBlock"))
            {
                BlockItem item = go.AddComponent<BlockItem>();
                // Names ending in Bomb or Diamond pick those item types; any other ItemBlock
                // becomes a power-up.
                item.m_ItemType = name.EndsWith("Bomb") ? BlockItem.ItemType.Bomb
                    : name.EndsWith("Diamond") ? BlockItem.ItemType.Daimond : BlockItem.ItemType.PowerUp;
                block = item;
            }
            else
            {
                block = go.AddComponent<BlockBase>();
            }
            block.m_blockSize = size;
            block.m_Collider = box;
            block.m_TextMeshPro = Build.Add<TextMeshPro>("Text", go.transform);
            Build.Set(block, "m_BlockSprite", Build.Add<SpriteRenderer>("Frame", go.transform));
            Build.Set(block, "m_DamageSprite", Build.Add<SpriteRenderer>("Damage", go.transform));
            // m_NormalColor is fully transparent white; m_DamageColor is white at alpha 0.6.
            Build.Set(block, "m_NormalColor", new Color(1f, 1f, 1f, 0f));
            Build.Set(block, "m_DamageColor", new Color(1f, 1f, 1f, 0.6f));
            return block;
        }

        /// <summary>
        /// A laser (trigger tagged Laser across the field) or a bomb (trigger tagged Bomb, 2 x 2 at
        /// scale 1; BombEffect scales it to the bomb range).
        /// </summary>
        static EffectDamage EffectPrefab(string name, LaserType laser, Vector2 size)
        {
            GameObject go = Engine.NewPrefab(name);
            // LaserType.None means a bomb: tag Bomb and a BombEffect. Any other value means tag
            // Laser and a LaserEffect carrying that laser type.
            bool bomb = laser == LaserType.None;
            BoxCollider2D box = Build.Box(go, size, true, bomb ? "Bomb" : "Laser");
            EffectDamage effect;
            if (bomb)
            {
                effect = go.AddComponent<BombEffect>();
                effect.m_EffectType = EffectDamage.EffectType.Bomb;
            }
            else
            {
                LaserEffect laserEffect = go.AddComponent<LaserEffect>();
                laserEffect.m_LaserType = laser;
                effect = laserEffect;
                effect.m_EffectType = EffectDamage.EffectType.Laser;
            }
            // The collider, sprite, animator and a base play time of 0.5 are the same for both
            // kinds.
            effect.m_Collider = box;
            effect.m_Sprite = go.AddComponent<SpriteRenderer>();
            effect.m_Animator = Build.Animator(go);
            effect.m_BasePlayTime = 0.5f;
            return effect;
        }

        #endregion
    }
}

/*
 * Builds each scene of the example in code and registers it with Engine under its name in Names,
 * so a name's index is its build index. RegisterAll pairs Names with a builders array by position.
 * Each registered callback notes the existing roots, runs the builder, and hands only the roots it
 * added to Build.Fill. Init prices the store products and creates the startup managers. The demo
 * and tester scenes wire UI widgets and a play field into their components' fields and handlers,
 * using the shared Canvas, BuildField and Wall helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityGame.Obrarex;
using UnityMyIAP;

namespace Example
{
    /// <summary>
    /// The scenes that Unity's scene files would hold, built in code. Build index is the order of
    /// Names: Init (0) loads Main (1); the demo and tester scenes follow.
    /// </summary>
    public static partial class Scenes
    {
        public static readonly string[] Names =
        {
            "Init", "Main", "EnvironmentManagerDemo", "PlayerPrefsXDemo", "PlayerPrefsXDemo2", "TestChangeLevel"
        };

        /// <summary>
        /// Registers every scene with the engine (after Engine.Reset).
        /// </summary>
        public static void RegisterAll()
        {
            // Must keep the same order and length as Names, since builders[i] is paired with
            // Names[i]; a shorter array throws IndexOutOfRangeException.
            Action[] builders = { Init, MainScene, EnvironmentDemo, PlayerPrefsXDemo, PlayerPrefsXDemo2, TestChangeLevel };
            for (int i = 0; i < Names.Length; i++)
            {
                // Copied to a local because a for loop shares one i across iterations: reading
                // builders[i] inside the lambda would see the final i, which equals Names.Length,
                // and fail when the scene loads.
                Action build = builders[i];
                Engine.RegisterScene(Names[i], () =>
                {
                    // Taken before build() runs, so the Except below selects just the roots this
                    // builder adds, not ones kept from an earlier scene.
                    List<GameObject> kept = Engine.Roots;
                    build();
                    // The editor's part for what the builder left unset (see Build.Fill).
                    foreach (GameObject root in Engine.Roots.Except(kept))
                    {
                        Build.Fill(root);
                    }
                });
            }
        }

        #region Init

        /// <summary>
        /// Prices of the gem packs in shop order, then No Ads, as the store console holds them.
        /// </summary>
        static readonly decimal[] Prices = { 0.99m, 4.99m, 9.99m, 19.99m, 49.99m, 99.99m };
        const decimal NoAdsPrice = 2.99m;

        static void Init()
        {
            foreach (IAPShoppingCart.ConsumableProduct pack in Enum.GetValues(typeof(IAPShoppingCart.ConsumableProduct)))
            {
                // Indexes Prices by the enum's numeric value, so the pack values must run from 0
                // to 5. For example, value 2 gives 9.99 and the label "$9.99". A value of 6 or
                // more throws.
                decimal price = Prices[(int)pack];
                Store.SetProduct(IAPShoppingCart.GetProductId(pack), price, "USD", "$" + price);
            }
            // The one non-consumable gets its own price outside the Prices table.
            Store.SetProduct(IAPShoppingCart.GetProductId(IAPShoppingCart.NonConsumableProduct.No_Ads), NoAdsPrice, "USD", "$" + NoAdsPrice);

            AddEnvironmentManager();
            Build.Add<SaveManager>("SaveManager");
            Build.Add<TenjinManager>("TenjinManager");
            InitManager init = Build.Add<InitManager>("InitManager");
            // The activity becomes a child of InitManager and is stored in its field named by
            // string. Renaming that field in InitManager needs the same change here.
            Build.Set(init, "m_LocalNotificationActivity", Build.Add<LocalNotificationActivity>("LocalNotificationActivity", init.transform));
        }

        /// <summary>
        /// EnvironmentManager with its SE and BGM sources and a clip for every AudioClipItem.
        /// </summary>
        static void AddEnvironmentManager()
        {
            EnvironmentManager env = Build.Add<EnvironmentManager>("EnvironmentManager");
            // Both sources are children of the manager and get a named placeholder clip. Only BGM
            // loops.
            AudioSource se = Build.Add<AudioSource>("AudioSourceSE", env.transform);
            se.clip = new AudioClip { name = "SE" };
            AudioSource bgm = Build.Add<AudioSource>("AudioSourceBGM", env.transform);
            bgm.clip = new AudioClip { name = "BGM" };
            bgm.loop = true;
            Build.Set(env, "_audioSourceSE", se);
            Build.Set(env, "_audioSourceBGM", bgm);
            // Appends to the list the manager already holds, one entry per AudioClipItem in enum
            // order, each with a clip named after the item.
            var clips = Build.Get<List<EnvironmentManager.AudioClipData>>(env, "_audioClipDatas");
            foreach (EnvironmentManager.AudioClipItem item in Enum.GetValues(typeof(EnvironmentManager.AudioClipItem)))
            {
                clips.Add(new EnvironmentManager.AudioClipData { _audioClipItem = item, _audioClip = new AudioClip { name = item.ToString() } });
            }
        }

        #endregion

        #region Demo and tester scenes

        static void EnvironmentDemo()
        {
            // When an EnvironmentManager is already among the roots (Init creates one), no second
            // one is made. If the demo is opened on its own, it builds its own manager.
            if (!Engine.Roots.Any(go => go.GetComponent<EnvironmentManager>() != null))
            {
                AddEnvironmentManager();
            }
            Transform canvas = Canvas(null).transform;
            EnvironmentManagerDemo demo = Build.Add<EnvironmentManagerDemo>("EnvironmentManagerDemo", canvas);
            // These three switch buttons get an "ON" label child through LabelButton. The play
            // buttons below have no label.
            demo._buttonAudioSE = LabelButton("ButtonAudioSE", canvas, demo.OnButtonAudioSE_Switch_Click);
            demo._buttonAudioBGM = LabelButton("ButtonAudioBGM", canvas, demo.OnButtonAudioBGM_Switch_Click);
            demo._buttonTaptic = LabelButton("ButtonTaptic", canvas, demo.OnButtonTaptic_Switch_Click);
            demo._dropdownTargetFrameRate = Build.Add<Dropdown>("DropdownTargetFrameRate", canvas);
            demo._sliderAudioSE = Build.Add<Slider>("SliderAudioSE", canvas);
            demo._sliderAudioBGM = Build.Add<Slider>("SliderAudioBGM", canvas);
            // Both volume sliders start at full, 1.
            demo._sliderAudioSE.value = demo._sliderAudioBGM.value = 1f;
            Build.Button("ButtonPlaySE", canvas, demo.OnButtonAudioSE_Play_Click);
            Build.Button("ButtonPlayBGM", canvas, demo.OnButtonAudioBGM_Play_Click);
            foreach (TapticPlugin.ImpactFeedback impact in Enum.GetValues(typeof(TapticPlugin.ImpactFeedback)))
            {
                // The foreach variable is a fresh copy on each pass, so each button sends its own
                // impact's numeric value.
                Build.Button("ButtonImpact" + impact, canvas, () => demo.OnButtonTaptic_Play_Click((int)impact));
            }
        }

        /// <summary>
        /// A switch button whose first child is its label.
        /// </summary>
        static Button LabelButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
        {
            Button button = Build.Button(name, parent, onClick);
            Build.Text("Label", button.transform, "ON");
            return button;
        }

        static void PlayerPrefsXDemo()
        {
            Build.Add<PlayerPrefsXDemo>("PlayerPrefsXDemo");
        }

        static void PlayerPrefsXDemo2()
        {
            Build.Add<PlayerPrefsXDemo2>("PlayerPrefsXDemo2");
        }

        static void TestChangeLevel()
        {
            CameraSettings settings = Build.Settings<CameraSettings>();
            // The field is laid out from the first camera setting, so an empty m_CameraSettings
            // throws here.
            Field field = BuildField(settings.m_CameraSettings[0]);
            Transform canvas = Canvas(field.Camera).transform;
            TestChangeLevel test = Build.Add<TestChangeLevel>("TestChangeLevel");
            test.m_Camera = field.Camera;
            test.m_Cannon = field.CannonBase;
            test.m_WallLeft = field.WallLeft;
            test.m_WallRight = field.WallRight;
            test.m_WallTop = field.WallTop;
            test.m_SpwanPoint = field.SpawnPoint;
            // The ball starts as a child of the spawn point, so it moves and turns with the
            // cannon.
            test.m_Ball = Build.Obj("Ball", field.SpawnPoint).transform;
            test.m_CameraSettings = settings;
            test.m_LevelText = Build.Text("LevelText", canvas);
            // Makes one background per camera setting, named "Background" plus its Level. The loop
            // below then looks up each sprite by that same name.
            test.m_TestBgs = settings.m_CameraSettings.Select(s => Build.Add<Image>("Background" + s.Level, canvas)).ToArray();
            foreach (Image bg in test.m_TestBgs)
            {
                bg.sprite = Build.Sprite(bg.name);
            }
            Build.Button("ButtonLevelUp", canvas, test.LevelUp);
            Build.Button("ButtonLevelDown", canvas, test.LevelDown);
        }

        #endregion

        #region Shared parts

        static GameObject Canvas(Camera camera)
        {
            Canvas canvas = Build.Add<Canvas>("Canvas");
            canvas.gameObject.AddComponent<RectTransform>();
            // The reference resolution is a 1080 x 1920 portrait layout. With a null camera,
            // worldCamera is left unset, which the demo scenes pass.
            canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080f, 1920f);
            canvas.worldCamera = camera;
            return canvas.gameObject;
        }

        /// <summary>
        /// The play field. One block cell is one world unit; the walls are 1 unit thick on layer Wall
        /// (WidthLevelManager and TestChangeLevel move them). The cannon base is what the width levels
        /// move; under it the turning cannon with its spawn point, the limit line, and the Bottom
        /// trigger whose top edge is level with the cannon.
        /// </summary>
        class Field
        {
            public Camera Camera;
            public Transform Root, WallLeft, WallRight, WallTop, CannonBase, Cannon, SpawnPoint, LimitLine;
        }

        static Field BuildField(CameraSetting level)
        {
            var f = new Field();
            f.Camera = Build.Add<Camera>("Main Camera");
            f.Camera.tag = "MainCamera";
            // The camera's size and x, y come from the level. The z of -10 puts it in front of the
            // field objects, which sit at z 0.
            f.Camera.orthographicSize = level.CameraSize;
            f.Camera.transform.localPosition = new Vector3(level.CameraPosition.x, level.CameraPosition.y, -10f);
            f.Root = Build.Obj("Field").transform;
            // The side walls sit at plus and minus WallLeftRight. For example, 5 puts them at x =
            // -5 and x = 5, each 60 units tall.
            f.WallLeft = Wall("WallLeft", f.Root, new Vector3(-level.WallLeftRight, 0f), new Vector2(1f, 60f));
            f.WallRight = Wall("WallRight", f.Root, new Vector3(level.WallLeftRight, 0f), new Vector2(1f, 60f));
            f.WallTop = Wall("WallTop", f.Root, new Vector3(0f, level.WallTop), new Vector2(60f, 1f));
            f.CannonBase = Build.Obj("CannonBase", f.Root, level.CannonPosition).transform;
            f.Cannon = Build.Obj("Cannon", f.CannonBase).transform;
            f.Cannon.gameObject.AddComponent<SpriteRenderer>();
            // Far enough out that a ball leaving it at the angle limit clears the Bottom trigger.
            f.SpawnPoint = Build.Obj("SpawnPoint", f.Cannon, new Vector3(0f, 0.8f)).transform;
            // The limit line is 2.5 units above the cannon base.
            f.LimitLine = Build.Obj("LimitLine", f.CannonBase, new Vector3(0f, 2.5f)).transform;
            // A 60 x 5 box centred 2.5 below the base spans y from -5 to 0 in the base's space.
            // That puts its top edge level with the cannon.
            Build.Box(Build.Obj("Bottom", f.CannonBase, new Vector3(0f, -2.5f)), new Vector2(60f, 5f), true, "Bottom");
            return f;
        }

        static Transform Wall(string name, Transform parent, Vector3 position, Vector2 size)
        {
            GameObject wall = Build.Obj(name, parent, position);
            // The layer is looked up by name, so the project must define a layer called Wall.
            wall.layer = LayerMask.NameToLayer("Wall");
            Build.Box(wall, size);
            return wall.transform;
        }

        #endregion
    }
}

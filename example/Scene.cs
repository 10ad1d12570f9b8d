// The game's scene built in code, as Unity's scene file would hold it.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using Buy = Shop.BuyType;

public static class Scene
{
    /// <summary>
    /// Builds the whole scene under one root kept inactive until every reference is wired at the
    /// end, so in Unity's terms no Awake runs before the fields it may read are set.
    /// </summary>
    public static void Build()
    {
        GameObject Root = new GameObject("Scene");
        Root.SetActive(false);
        Transform World = Root.transform;
        // The Prefabs holder is never activated, so the templates under it stay out of play while
        // copies made from them can be live.
        Transform Prefabs = new GameObject("Prefabs").transform;
        Prefabs.gameObject.SetActive(false);
        RenderSettings.fog = true;

        GameObject Managers = Make("Managers", World);
        Game MyGame = Managers.AddComponent<Game>();
        Interface MyInterface = Managers.AddComponent<Interface>();
        Shop MyShop = Managers.AddComponent<Shop>();
        AudioController Audio = Managers.AddComponent<AudioController>();
        Audio.MySource = Managers.AddComponent<AudioSource>();
        // One clip per TypeSound, named after it and in the enum's order, matching the int cast
        // AudioController indexes Clips with.
        Audio.Clips = System.Enum.GetNames(typeof(AudioController.TypeSound)).Select(Name => new AudioClip { name = Name }).ToArray();
        Managers.AddComponent<AdwareController>();
        Managers.AddComponent<IAP.InAppManager>();
        TakeScreenshot Screenshot = Managers.AddComponent<TakeScreenshot>();

        // The pitch: stages, field, lights, the points the player and the balls are placed at.
        MyGame.AllStages = new[]
        {
            Stage("Day", new Color(0.3f, 0.6f, 1f), new Color(1f, 0.96f, 0.85f)),
            Stage("Sunset", new Color(0.95f, 0.45f, 0.3f), new Color(1f, 0.7f, 0.5f)),
            Stage("Night", new Color(0.1f, 0.12f, 0.3f), new Color(0.6f, 0.7f, 1f))
        };
        MyGame.Fields = new Texture[] { Picture("Grass"), Picture("StripedGrass") };
        MyGame.Field = Painted<MeshRenderer>("Field", World);
        MyGame.LeftLight = Make<Light>("LeftLight", World);
        MyGame.RightLight = Make<Light>("RightLight", World);
        MyGame.PlayerPoint = Point("PlayerPoint", World, Vector3.zero);
        Transform Feet = Make("Feet", World).transform;
        // The two foot points differ only in x; Player.Kick picks one by which side of the player
        // the ball is on.
        MyGame.RightFootPoint = Point("RightFootPoint", Feet, new Vector3(0.1599128f, 0.06541898f, 2.280091f));
        MyGame.LeftFootPoint = Point("LeftFootPoint", Feet, new Vector3(-0.2180629f, 0.06541898f, 2.280091f));
        MyGame.KickPoint = Point("KickPoint", World, new Vector3(0f, 1.5f, 10f));
        GameObject Floor = Make("Floor", World);
        Floor.tag = "Floor";
        Floor.AddComponent<Collider>();
        // The floor's trigger calls Game.GameOver(false); from the host, trigger Floor Ball sends
        // OnTriggerEnter to both objects.
        OnTrigger FloorTrigger = Floor.AddComponent<OnTrigger>();
        FloorTrigger.Tag = "Ball";
        FloorTrigger.Do = new UnityEvent();
        FloorTrigger.Do.AddListener(() => Game.Instance.GameOver(false));
        MeshFilter Stadium = Make<MeshFilter>("Stadium", World);
        Stadium.sharedMesh = new Mesh
        {
            name = "Quad",
            normals = new[] { Vector3.back, Vector3.back, Vector3.back, Vector3.back }
        };
        Stadium.sharedMesh.SetTriangles(new[] { 0, 2, 1, 2, 3, 1 }, 0);
        Stadium.gameObject.AddComponent<ReverseNormals>();

        // The camera sits at its holder's origin, and the holder at (0, 1.5, -4), behind the
        // player point at the origin.
        GameObject CameraObject = Make("Main Camera", Point("CameraHolder", World, new Vector3(0f, 1.5f, -4f)));
        CameraObject.tag = "MainCamera";
        CameraObject.AddComponent<Camera>();
        CameraObject.AddComponent<EZCameraShake.CameraShaker>();
        CameraObject.AddComponent<FogOff>();
        CameraObject.AddComponent<ShakeOnKeyPress>();
        Make<Collider>("ShakeZone", World).gameObject.AddComponent<ShakeOnTrigger>();
        // The shake source stands 20 units along z from the origin and is given the player point's
        // object as its Player.
        Point("ShakeSource", World, new Vector3(0f, 0f, 20f)).gameObject.AddComponent<ShakeByDistance>().Player = MyGame.PlayerPoint.gameObject;

        // The prefabs: balls, the player set with its kick effects.
        MyGame.AllBalls = new[] { BallModel("Classic", Prefabs), BallModel("Street", Prefabs) };
        GameObject PlayerRoot = Make("PlayerSet", Prefabs);
        PlayerRoot.AddComponent<PlayerSet>();
        GameObject PlayerObject = Make("Player", PlayerRoot.transform);
        PlayerObject.tag = "Player";
        Player MyPlayer = PlayerObject.AddComponent<Player>();
        // The player's clips include Fall, which Player.Kill plays by name.
        Animate(PlayerObject, "Idle", "Kick", "Fall");
        PlayerObject.AddComponent<Collider>();
        MyPlayer.KickPoint = Point("KickPoint", PlayerObject.transform, new Vector3(0f, 1.2f, 0.3f));
        MyPlayer.BallPoint = Point("BallPoint", PlayerObject.transform, new Vector3(0f, 0.5f, 2.2f));
        MyPlayer.Body = Painted<SkinnedMeshRenderer>("Body", PlayerObject.transform);
        // The kick effects are templates under Prefabs; Player.KickEffect copies one and destroys
        // the copy after a second.
        MyPlayer.PlainKickEffect = Make<ParticleSystem>("PlainKickEffect", Prefabs).gameObject;
        MyPlayer.PreciseKickEffect = Make<ParticleSystem>("PreciseKickEffect", Prefabs).gameObject;
        MyGame.PlayerSet = PlayerRoot;

        // The interface: a canvas with the windows.
        Transform Ui = new GameObject("Canvas", typeof(RectTransform)).transform;
        Ui.parent = World;
        MyGame.Sky = Make<UIGradient>("Sky", Ui);
        MyGame.MoneyLabel = Label("MoneyLabel", Ui);
        // The transit window starts inactive with its single Transit_On clip.
        MyInterface.TransitWindow = Animate(Make("TransitWindow", Ui, false), "Transit_On");

        // Only the menu window starts active; each window's animator holds Name_Open and
        // Name_Close clips.
        MyInterface.MenuWindow = Window("Menu", Ui, true);
        Transform Menu = MyInterface.MenuWindow.transform;
        MyInterface.MenuButtons = new[] { Make("NoAdsButton", Menu), Make("NoAdsBoughtButton", Menu) };
        iPhoneXAdapter Adapter = Menu.gameObject.AddComponent<iPhoneXAdapter>();
        Adapter.Icons = new[] { Rect("ShopIcon", Menu), Rect("SettingsIcon", Menu), Rect("RatingIcon", Menu), Rect("LeaderboardIcon", Menu) };
        Adapter.Lines = new[] { Rect("TopLine", Menu), Rect("BottomLine", Menu) };

        MyInterface.GameWindow = Window("Game", Ui, false);
        Transform GameUi = MyInterface.GameWindow.transform;
        MyGame.ScoresLabel = Label("ScoresLabel", GameUi);
        MyInterface.Coin = Animate(Make("Coin", GameUi), "Add");
        MyInterface.Tutorial = Make("Tutorial", GameUi, false);

        MyInterface.SettingsWindow = Window("Settings", Ui, false);
        MyInterface.PauseWindow = Window("Pause", Ui, false);
        MyInterface.SoundButtons = new GameObject[4];
        MyInterface.TapticButtons = new GameObject[4];
        // Indexes 0 and 1 go on the settings window, 2 and 3 on the pause window; even ones are On
        // buttons and odd ones Off, so index 3 is the pause window's SoundOffButton.
        for (int i = 0; i < 4; i++)
        {
            Transform Panel = (i < 2 ? MyInterface.SettingsWindow : MyInterface.PauseWindow).transform;
            string State = i % 2 == 0 ? "On" : "Off";
            MyInterface.SoundButtons[i] = Make("Sound" + State + "Button", Panel);
            MyInterface.TapticButtons[i] = Make<TapticOff>("Taptic" + State + "Button", Panel).gameObject;
        }
        MyInterface.PolicyWindow = Window("Policy", Ui, false);

        MyInterface.GameOverWindow = Window("GameOver", Ui, false);
        Transform Over = MyInterface.GameOverWindow.transform;
        MyInterface.CurrentScoresLabel = Label("CurrentScoresLabel", Over);
        MyInterface.RecordContent = Animate(Make("RecordContent", Over), "On");
        MyInterface.CurrentRecordLabel = Label("CurrentRecordLabel", MyInterface.RecordContent.transform);
        Transform Rewards = Make("Rewards", Over).transform;
        MyInterface.HandsContent = Make("HandsContent", Rewards);
        MyInterface.CanBuySkin = Make("CanBuySkin", Rewards);
        MyInterface.NeedMoneyToSkin = Make("NeedMoneyToSkin", Rewards);
        MyInterface.NeedMoneyPregress = Make<Slider>("NeedMoneyProgress", MyInterface.NeedMoneyToSkin.transform);
        MyInterface.NeedMoneyLabel = Label("NeedMoneyLabel", MyInterface.NeedMoneyToSkin.transform);
        MyInterface.WatchAdForMoney = Make("WatchAdForMoney", Rewards);
        MyInterface.ShowAdsMoneyButton = Make("ShowAdsMoneyButton", Rewards);
        MyInterface.GetAdsMoneyButton = Make("GetAdsMoneyButton", Rewards);
        MyInterface.BonusCupWithMoney = Make("BonusCupWithMoney", Rewards);
        MyInterface.CupWindow = Make("CupWindow", Over, false);
        // Open and Close lack the underscore, so both get the 0.3 second length.
        MyInterface.CupPoint = Animate(Make("CupPoint", MyInterface.CupWindow.transform), "Open", "Close");
        MyInterface.CupPoint.gameObject.AddComponent<Rotator>().RotationVector = Vector3.up;
        MyInterface.CharacterCup = Painted<SkinnedMeshRenderer>("CupCharacterBody", Make("CupCharacter", MyInterface.CupPoint.transform).transform);
        MyInterface.CupGoldParticles = Make<ParticleSystem>("CupGoldParticles", MyInterface.CupWindow.transform);
        MyInterface.MoneyForMeLabel = Label("MoneyForMeLabel", MyInterface.CupWindow.transform);

        // The chance window reuses the GameOver_Open and GameOver_Close clips.
        MyInterface.AdditionalChanceWindow = Window("AdditionalChance", Ui, false, "GameOver");
        Transform Chance = MyInterface.AdditionalChanceWindow.transform;
        MyInterface.AdditionalScoresLabel = Label("AdditionalScoresLabel", Chance);
        MyInterface.AdditionalRecordLabel = Label("AdditionalRecordLabel", Chance);
        MyInterface.AdditionalBall = Animate(Make("AdditionalBall", Chance), "Timer");
        MyInterface.AdditionalBall.gameObject.AddComponent<BallEventer>();

        // The shop: its window, the skins and the turning preview on its stage.
        MyInterface.ShopWindow = Make("ShopWindow", Ui, false);
        Transform ShopUi = MyInterface.ShopWindow.transform;
        MyShop.DoButton = Make<Image>("DoButton", ShopUi);
        MyShop.Description = Label("Description", ShopUi);
        MyShop.TopLight = Make<Image>("TopLight", ShopUi);
        MyShop.CounterPoints = Rect("CounterPoints", ShopUi);
        MyShop.ActiveSkinPoint = Rect("ActiveSkinPoint", MyShop.CounterPoints);
        // ActiveSkinPoint plus these 19 give CounterPoints 20 children, one per skin below.
        for (int i = 1; i < 20; i++)
            Rect("SkinPoint", MyShop.CounterPoints);
        MyShop.DoTypes = new[] { "Ads", "Gold", "Facebook", "Instagram", "Locked", "Play" }.Select(Name => new Sprite { name = Name }).ToArray();
        // Types and Prices run in skin order, both with 20 entries, and are indexed together by
        // skin number.
        Buy[] Types =
        {
            Buy.Default, Buy.Coins, Buy.Random, Buy.Adware, Buy.Coins, Buy.Facebook, Buy.Random, Buy.Instagram, Buy.Coins, Buy.Random,
            Buy.Adware, Buy.Random, Buy.Coins, Buy.Random, Buy.Adware, Buy.Random, Buy.Coins, Buy.Condition, Buy.Condition, Buy.Condition
        };
        int[] Prices = { 0, 500, 0, 0, 1000, 0, 0, 0, 500, 0, 0, 0, 1000, 0, 0, 0, 1000, 50, 100, 150 };
        // Skin i takes Types[i] and Prices[i], so skin 4 is bought with 1000 coins and skin 17 is
        // a Condition skin needing 50; Player.Start reads the current skin's material from this
        // array.
        MyShop.PlayerSkins = Types.Select((Kind, i) => new Shop.Skin { SkinID = i, TypeOfBuy = Kind, NeedValueToBuy = Prices[i], SkinMaterial = new Material { name = "Skin" + i } }).ToArray();
        Transform ShopStage = Make("ShopStage", World).transform;
        MyShop.PlayerPreview = Point("PlayerPreview", ShopStage, Vector3.zero);
        // The preview is turned 180 degrees about y.
        MyShop.PlayerPreview.eulerAngles = new Vector3(0f, 180f, 0f);
        MyShop.PlayerBody = Painted<SkinnedMeshRenderer>("PlayerBody", MyShop.PlayerPreview);
        MyShop.FloorLight = Painted<MeshRenderer>("FloorLight", ShopStage);
        MyShop.ShopBall = Painted<MeshRenderer>("ShopBall", ShopStage);

        // The screenshot rig, off until a screenshot is taken.
        Transform Rig = Make("ScreenshotRig", World, false).transform;
        Screenshot.VirtualCamera = Make<Camera>("VirtualCamera", Rig, false).gameObject;
        Screenshot.VirtualScreen = new RenderTexture(256, 512, 24);
        Screenshot.Scores = Label("ScreenshotScores", Rig);

        // The haptics plug-in's sample objects.
        TapticPlugin.SampleBall Sample = Make<TapticPlugin.SampleBall>("SampleBall", World);
        Sample.se = new AudioClip { name = "SampleHit" };
        Sample.gameObject.AddComponent<Collider>();
        Make<TapticPlugin.SceneLoadButton>("SceneLoadButton", Ui).sceneName = "Sample";

        // Activation comes last: in Unity this runs the deferred Awake calls, and Start follows
        // before each object's first update.
        Root.SetActive(true);
    }

    static GameObject Make(string Name, Transform Parent, bool Active = true)
    {
        // Children of a RectTransform get one themselves, so UI objects nest as UI.
        GameObject NewObject = Parent is RectTransform ? new GameObject(Name, typeof(RectTransform)) : new GameObject(Name);
        NewObject.transform.parent = Parent;
        // An object made active under an inactive parent, as under Root or Prefabs, stays inactive
        // in the hierarchy until that parent is activated.
        NewObject.SetActive(Active);
        return NewObject;
    }

    static T Make<T>(string Name, Transform Parent, bool Active = true) where T : Component
    {
        return Make(Name, Parent, Active).AddComponent<T>();
    }

    static Transform Point(string Name, Transform Parent, Vector3 Position)
    {
        Transform NewPoint = Make(Name, Parent).transform;
        // The position is local, so points placed under other objects follow them.
        NewPoint.localPosition = Position;
        return NewPoint;
    }

    static RectTransform Rect(string Name, Transform Parent)
    {
        return (RectTransform)Make(Name, Parent).transform;
    }

    static TextMeshProUGUI Label(string Name, Transform Parent)
    {
        TextMeshProUGUI NewLabel = Make<TextMeshProUGUI>(Name, Parent);
        // Labels start at 0, so show prints 0 before the game writes any text.
        NewLabel.text = "0";
        return NewLabel;
    }

    static T Painted<T>(string Name, Transform Parent) where T : Renderer
    {
        T NewRenderer = Make<T>(Name, Parent);
        // Each renderer gets its own new material named after its object.
        NewRenderer.sharedMaterial = new Material { name = Name };
        return NewRenderer;
    }

    static Texture2D Picture(string Name)
    {
        return new Texture2D(64, 64) { name = Name };
    }

    static Animator Animate(GameObject Owner, params string[] Clips)
    {
        Animator NewAnimator = Owner.AddComponent<Animator>();
        NewAnimator.runtimeAnimatorController = new RuntimeAnimatorController
        {
            animationClips = Clips.Select(Clip => new AnimationClip { name = Clip, length = Clip.EndsWith("_Close") ? 0.25f : 0.3f }).ToArray()
        };
        return NewAnimator;
    }

    static Animator Window(string Name, Transform Parent, bool Active, string Clips = null)
    {
        // Clips gives the clip prefix when it differs from the window name; Window("Pause", ...)
        // makes PauseWindow with Pause_Open and Pause_Close.
        return Animate(Make(Name + "Window", Parent, Active), (Clips ?? Name) + "_Open", (Clips ?? Name) + "_Close");
    }

    static Game.Stage Stage(string Name, Color Sky, Color Light)
    {
        // Derived colors blend toward white: the Day sky (0.3, 0.6, 1) gives a bottom sky of
        // (0.72, 0.84, 1) at 60 percent and a fog of (0.58, 0.76, 1) at 40 percent, and the second
        // light is the first one halfway to white.
        return new Game.Stage
        {
            Name = Name,
            TopSkyColor = Sky,
            BottomSkyColor = Color.Lerp(Sky, Color.white, 0.6f),
            FogColor = Color.Lerp(Sky, Color.white, 0.4f),
            FirstLightColor = Light,
            SecondLightColor = Color.Lerp(Light, Color.white, 0.5f)
        };
    }

    static Game.BallModel BallModel(string Look, Transform Prefabs)
    {
        GameObject NewBall = Make("Ball", Prefabs);
        NewBall.tag = "Ball";
        Ball MyBall = NewBall.AddComponent<Ball>();
        NewBall.AddComponent<Rigidbody>();
        Animate(NewBall, "Idle");
        NewBall.AddComponent<Collider>();
        // The animation point starts inactive.
        MyBall.AnimPoint = Make("AnimPoint", NewBall.transform, false).transform;
        MyBall.MyMesh = Painted<MeshRenderer>("MyMesh", NewBall.transform).transform;
        // The mesh's material is renamed from MyMesh to the look, e.g. ClassicBall.
        MyBall.MyMesh.GetComponent<MeshRenderer>().sharedMaterial.name = Look + "Ball";
        // Each model carries two textures named for its look, e.g. ClassicWhite and ClassicBlack.
        return new Game.BallModel { BallObject = NewBall, BallTextures = new Texture[] { Picture(Look + "White"), Picture(Look + "Black") } };
    }
}

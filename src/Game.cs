/*
 * Runs the match loop and stores the player's lasting values. Awake publishes the shared Instance.
 * StartGame opens a transition whose callback, InitiatePlayer, recolors the scene and spawns the
 * player set. GameOver either pauses on a one-time extra-chance window or ends the round: it
 * counts sessions, shows an interstitial on every fifth one, sends the score and launches a loose
 * ball. RestartGame runs DestroyPlayer before StartGame, so the record is saved and the score
 * reset before the next round. Money, record, skin and the flags go straight through PlayerPrefs,
 * while the current score lives only in ScoresLabel's text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;
using PelvoRa.GameServices;
using TMPro;

public class Game : MonoBehaviour
{
    [System.Serializable]
    public struct Stage
    {
        public string Name;
        public Color TopSkyColor;
        public Color BottomSkyColor;
        public Color FogColor;
        public Color FirstLightColor;
        public Color SecondLightColor;
    };
    [System.Serializable]
    public struct BallModel
    {
        public GameObject BallObject;
        public Texture[] BallTextures;
    };

    [Header("Color Schemes")]
    public Stage[] AllStages;
    public bool UseTestScheme;
    public int SchemeID;

    public BallModel[] AllBalls;
    public Texture[] Fields;
    public Transform KickPoint, PlayerPoint, RightFootPoint, LeftFootPoint;
    public TextMeshProUGUI ScoresLabel, MoneyLabel;
    public GameObject PlayerSet;

    [Header("Random Scene Components")]
    public UIGradient Sky;
    public Light LeftLight, RightLight;
    public MeshRenderer Field;

    [HideInInspector] public GameObject DestroyerBall;
    [HideInInspector] public ObscuredBool IsGameOver = false, IsGameStarted = false;
    public ObscuredFloat BallSpeed = 4f;

    [HideInInspector] public xGameServices MyGameServices;
    [HideInInspector] public bool AdditionalChanceUsed;

    int SessionsCounter;
    public static Game Instance;
    /// <summary>
    /// On first access this clones the current Ball at KickPoint and turns the clone into a free
    /// physics body: it removes Ball, clears the tag, frees all constraints, sets zero drag and 0.1
    /// mass, then adds DeadBall. Later reads return DeadBall.Instance's object.
    /// </summary>
    public GameObject CurrentDeadBall
    {
        get
        {
            if (!DeadBall.Instance)
            {
                Transform NewBall = Instantiate(Ball.Instance.gameObject, KickPoint.position, Quaternion.identity).transform;
                Rigidbody body = NewBall.GetComponent<Rigidbody>();
                Destroy(NewBall.GetComponent<Ball>());
                NewBall.tag = "Untagged";
                body.constraints = RigidbodyConstraints.None;
                body.drag = 0;
                body.mass = 0.1f;
                NewBall.gameObject.AddComponent<DeadBall>();
                return NewBall.gameObject;
            }
            return DeadBall.Instance.gameObject;
        }
    }
    public ObscuredInt Scores
    {
        get
        {
            // The score is parsed back from the label's text, so any text that is not a whole
            // number makes Convert.ToInt32 throw a FormatException.
            return System.Convert.ToInt32(ScoresLabel.text);
        }
        set
        {
            ScoresLabel.text = value.ToString();
        }
    }
    public ObscuredInt Record
    {
        get
        {
            return PlayerPrefs.GetInt("Record", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Record", value);
        }
    }
    public ObscuredInt Money
    {
        get
        {
            return (ObscuredInt)PlayerPrefs.GetInt("Money", 0);
        }
        // Assigning updates both the on-screen label and the stored value, which is why Start
        // writes Money back to itself.
        set
        {
            MoneyLabel.text = value.ToString();
            PlayerPrefs.SetInt("Money", value);
        }
    }
    public ObscuredInt CurrentPlayerSkin
    {
        get
        {
            return PlayerPrefs.GetInt("PlayerSkin", 0);
        }
        set
        {
            PlayerPrefs.SetInt("PlayerSkin", value);
        }
    }
    public ObscuredBool IsNoAds
    {
        get
        {
            return (ObscuredBool)(PlayerPrefs.GetInt("NoAds", 0) == 1);
        }
        set
        {
            PlayerPrefs.SetInt("NoAds", value ? 1 : 0);
        }
    }
    public ObscuredBool IsReplayOn
    {
        get
        {
            return PlayerPrefs.GetInt("ReplayOn", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("ReplayOn", value ? 1 : 0);
        }
    }
    public int AllGameOversCount
	{
		get
		{
            return PlayerPrefs.GetInt("GameOversCount", 0);
        }
		set
		{
            PlayerPrefs.SetInt("GameOversCount", value);
        }
	}
    public bool AgreeGDPR
    {
        // Defaults to 1, so a player who has never set the key counts as agreeing.
        get
        {
            return PlayerPrefs.GetInt("AgreeGDPR", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("AgreeGDPR", value ? 1 : 0);
        }
    }
    public UnityAction OnChangeSound;
    public UnityAction OnChangeTaptic;
    public UnityAction OnChangeGDPR;
    void Awake()
    {
        // Instance is set in Awake, so other scripts can use Game.Instance from their own Start.
        Instance = this;
        Application.targetFrameRate = 60;
    }
    void Start()
    {
        Money = PlayerPrefs.GetInt("Money", 0);
        // Sign-in is delayed by half a second rather than run in Start.
        Invoke(nameof(SignInGameServices), 0.5f);
    }
    public void SignInGameServices()
    {
        string LeaderboardID = "com.minetec.footballhop.scores";
        LeaderboardID = "YOUR_LEADERBOARD_ID"; //Android
        MyGameServices = new xGameServices(LeaderboardID, true);
    }
    /// <summary>
    /// Counts up to 5, then resets. Because GameOver increments first, the fifth, tenth, and every
    /// later fifth ending returns true.
    /// </summary>
    public bool NowFiveSession()
    {
        if (SessionsCounter >= 5)
        {
            SessionsCounter = 0;
            return true;
        }
        return false;
    }
    public void GameOver(bool Force)
    {
        // Guards against a second ending for a round that has already ended, for example when
        // several triggers fire.
        if (IsGameOver)
            return;

        // Force skips the extra-chance offer. Otherwise the offer appears once per round while
        // NeedToShowChance holds.
        if (!NeedToShowChance() || Force)
        {
            SessionsCounter++;
            if (NowFiveSession())
                AdwareController.Instance.Show(AdwareController.AdType.Interstitial);

            IsGameOver = true;
            MyGameServices.SendScores(Scores);
            Shop.Instance.CheckConditions();
            KickPoint.LookAt(Player.Instance.KickPoint);
            Rigidbody DeadBallRigid = CurrentDeadBall.GetComponent<Rigidbody>();
            // The dead ball is aimed from KickPoint toward the player's kick point and pushed with
            // an impulse scaled by BallSpeed.
            DeadBallRigid.AddForce(KickPoint.forward * BallSpeed, ForceMode.Impulse);

            AudioController.Instance.PlaySound(AudioController.TypeSound.BallDown);
            AudioController.Instance.PlaySound(AudioController.TypeSound.Kick);

            StartCoroutine(PlayGameOverSound());

            Interface.Instance.OpenGameOver();
        }
        else
        {
            // Marking the chance as used before showing it means the next GameOver in this round
            // ends the game for good.
            AdditionalChanceUsed = true;

            // A time scale of zero freezes physics and scaled timers while the extra-chance window
            // is open.
            Time.timeScale = 0;

            Interface.Instance.AdditionalScoresLabel.text = Scores.ToString();
            Interface.Instance.AdditionalRecordLabel.text = Record.ToString();
            Interface.Instance.AdditionalBall.enabled = true;
            Interface.Instance.ShowAdditionalWindow(true, Interface.TypeWindow.GameOver);

        }
    }
    IEnumerator PlayGameOverSound()
	{
        AudioController.Instance.PlaySound(AudioController.TypeSound.GameOver, 0.8f);
        // The game-over sound plays twice, 0.35 s apart in scaled time.
        yield return new WaitForSeconds(0.35f);
        AudioController.Instance.PlaySound(AudioController.TypeSound.GameOver, 0.8f);
    }
    public void StartGame()
    {
        AudioController.Instance.PlaySound(AudioController.TypeSound.Click);
        
        Interface.Instance.ShowTutorial(true);
        AdditionalChanceUsed = false;

        StartCoroutine(StartGameThread());
    }
    IEnumerator StartGameThread()
    {
        // InitiatePlayer is handed to the transition window as a callback. The start sound follows
        // half a second later.
        Interface.Instance.OpenTransitWindow(InitiatePlayer);
        yield return new WaitForSeconds(0.5f);
        AudioController.Instance.PlaySound(AudioController.TypeSound.Start, 0.8f);
    }

    public void RestartGame()
    {
        DestroyPlayer();
        StartGame();
    }
    public void OpenFacebook()
    {
        AudioController.Instance.PlaySound(AudioController.TypeSound.Click);
        if (IsAppInstalled.IsFBInstalled())
            Application.OpenURL("fb://page/000000000000000");
        else
            Application.OpenURL("https://www.facebook.com/ExampleStudioGames/");
    }
    public void OpenInstagram()
    {
        AudioController.Instance.PlaySound(AudioController.TypeSound.Click);
        if (IsAppInstalled.IsInstagramInstalled())
            Application.OpenURL("instagram://user?username=example_studio");
        else
            Application.OpenURL("https://www.instagram.com/example_studio/");
    }
    public void ShareScreenshot()
    {
        AudioController.Instance.PlaySound(AudioController.TypeSound.Click);
        Debug.Log("Share");
        TakeScreenshot.Instance.TakeScreen();
    }

    void RandomizeField()
    {
        // When UseTestScheme is set, SchemeID picks a fixed stage. Otherwise the integer
        // Random.Range excludes its upper bound, so any index from 0 to Length-1 can be chosen.
        Stage CurrentStage = AllStages[UseTestScheme ? SchemeID : Random.Range(0, AllStages.Length)];
        Texture CurrentField = Fields[Random.Range(0, Fields.Length)];

        Sky.m_color1 = CurrentStage.TopSkyColor;
        Sky.m_color2 = CurrentStage.BottomSkyColor;
        LeftLight.color = CurrentStage.FirstLightColor;
        RightLight.color = CurrentStage.SecondLightColor;
        RenderSettings.fogColor = CurrentStage.FogColor;

        // Reading Renderer.materials gives this renderer its own material instances, so the field
        // texture changes only here.
        Field.materials[0].SetTexture("_MainTex", CurrentField);

        // Turning the sky component off and on runs its disable and enable handlers after the
        // colors have changed.
        Sky.enabled = false;
        Sky.enabled = true;
    }
    void InitiatePlayer()
    {
        Interface.Instance.StartReplayRecording();
        Interface.Instance.ChangeMenuToGame();
        RandomizeField();

        // The player set is parented under PlayerPoint. DestroyPlayer later removes PlayerPoint's
        // first child.
        Transform NewPlayer = Instantiate(PlayerSet, PlayerPoint).transform;
        NewPlayer.localPosition = Vector3.zero;
    }
    public void DestroyPlayer()
    {
        AudioController.Instance.Reload();

        RightFootPoint.localPosition = new Vector3(0.1599128f, 0.06541898f, 2.280091f);
        LeftFootPoint.localPosition = new Vector3(-0.2180629f, 0.06541898f, 2.280091f);
        // The record must be compared before Scores is zeroed on the next line. Otherwise the
        // round's score would be lost.
        if (Scores > Record)
            Record = Scores;
        Scores = 0;
        Destroy(DestroyerBall); //Кинули на 0
        Destroy(PlayerPoint.GetChild(0).gameObject); //Умер
        IsGameOver = false;
    }
    public void KickBall()
    {
        Interface.Instance.ShowTutorial(false);
        Player.Instance.Kick();
    }
    IEnumerator OpenSettingsThread()
	{
        Interface.Instance.CloseWindow(Interface.TypeWindow.Menu);
        yield return new WaitForSeconds(0.3f);
        Interface.Instance.OpenWindow(Interface.TypeWindow.Settings);
    }
    public void AddMoneyFromKick(float Angle, Vector3 EffectPosition, Transform Foot)
    {
        // The sign gives the ball's spin direction. An angle of exactly 0 counts as not left.
        bool IsLeft = Angle > 0f;

        Angle = Mathf.Abs(Angle);

        int EffectType = 0;
        
        // A near-centered kick earns more. For |Angle| = 0.04 EffectType is 3, giving +3 money.
        // For |Angle| = 0.2 it is 1, giving +1. The effect type is also the coin amount.
        if (Angle < 0.06f)
        {
            EffectType = 3;
        }
        else
		{
            EffectType = 1;
        }

        Player.Instance.KickEffect(EffectType, EffectPosition, Foot);

        Interface.Instance.PlayCoinAnim();

        Money = Money + EffectType;
        Ball.Instance.RotateMe(IsLeft);
    }
    public int GetBonusMoneyValue()
	{
        if (AllGameOversCount < 15)
            return 250;

        // The bonus starts at 250 and drops 10% for every full 15 game overs, using integer
        // division, with a floor of 100. For example, 40 game overs gives 40/15 = 2, so 250 × 0.8
        // = 200. From 90 onward it stays at 100.
        return (int)Mathf.Clamp(250f * (1f-0.1f * (AllGameOversCount / 15)), 100f, 250f);
    }
    bool NeedToShowChance()
    {
        // Offered when the score is at least 10 or within 2 of the record, and only if unused. For
        // example, score 5 with record 7 gives true, while score 3 with record 10 gives false.
        return ((Scores >= 10 || Scores + 2 >= Record) && !AdditionalChanceUsed);
    }
    public GameObject GetRandomBall()
    {
        int RandBallID = Random.Range(0, AllBalls.Length);
        GameObject CurrentModelBall = AllBalls[RandBallID].BallObject;

        int RandBallTexture = Random.Range(0, AllBalls[RandBallID].BallTextures.Length);
        // The random texture is set on the chosen model object in AllBalls itself, and that same
        // object is returned.
        CurrentModelBall.GetComponent<Ball>().SetBallTexture(AllBalls[RandBallID].BallTextures[RandBallTexture]);

        return CurrentModelBall;
    }
    public void TapticEngine(AudioController.TypeSound CurrentType)
    {
        // TapticOn defaults to on. Only Click, Kick and PlayerHit produce feedback, and any other
        // sound type does nothing.
        if (PlayerPrefs.GetInt("TapticOn", 1) == 1)
        {
            switch (CurrentType)
            {
                case AudioController.TypeSound.Click:
                    TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
                    break;
                case AudioController.TypeSound.Kick:
                    TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
                    break;
                case AudioController.TypeSound.PlayerHit:
                    TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Midium);
                    break;
            }
        }
    }
    public void OpenPolicy()
	{
        Application.OpenURL("https://unity3d.com/ru/legal/gdpr");
        Application.OpenURL("https://www.fyber.com/legal/privacy-policy/");
    }
}

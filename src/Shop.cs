/*
 * Runs the skin shop around a preview model that the player turns by dragging or flicks by
 * swiping. Each change of selection spins the model away, fades the old skin out, swaps the
 * material, fades in if the skin is owned, spins back and slides the row of counter points.
 * Ownership lives in PlayerPrefs through the nested Skin class. Skins are unlocked by coins,
 * rewarded ads, social links, score goals or a random draw. Every ForceBuy raises
 * OnIngameBuySucced, which Start wires to replay the fade-in and refresh the action button.
 * CanRotatePlayer is the shared lock: a skin change clears it, and the counter slide sets it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using TMPro;
using UnityEngine.Purchasing;
using IAP;

public class Shop : MonoBehaviour
{
    /// <summary>
    /// Array position is the selection index. ShowShop reads Game.CurrentPlayerSkin back as an
    /// index, but BuyRandomSkin stores a SkinID there. The two agree only while each SkinID equals
    /// its array position.
    /// </summary>
    public Skin[] PlayerSkins;
    /// <summary>
    /// Indexed by ChangeDoButton: 0 ads, 1 coins, 2 Facebook, 3 Instagram, 4 score goal and every
    /// other unowned type, 5 already owned.
    /// </summary>
    public Sprite[] DoTypes;

    public SkinnedMeshRenderer PlayerBody;
    public Transform PlayerPreview;
    public float RotatePlayerSpeed = 3;
    public RectTransform CounterPoints;
    public RectTransform ActiveSkinPoint;

    public Image DoButton;
    public TextMeshProUGUI Description;
    public Image TopLight;
    public MeshRenderer FloorLight;
    public MeshRenderer ShopBall;

    [HideInInspector]
    public List<Skin> RandomSkins = new List<Skin>();

    Vector2 SwipeStartPosition;
    Vector2 SwipeEndPosition;
    float SwipeDistance;
    float SwipeStartTime;
    /// <summary>
    /// Also acts as a flag: a nonzero value means a release is waiting for DetectSwipe to measure
    /// it.
    /// </summary>
    float SwipeDiffTime;
    float SwipeSpeed;

    /// <summary>
    /// Lock: false while ChangePlayerSkinThread runs, so drags, swipes and ClickToDo are ignored
    /// until the counter slide begins.
    /// </summary>
    bool CanRotatePlayer;
    Quaternion StartPlayerRotation;
    int CurrentSelectedSkin;

    public static Shop Instance;
    public UnityAction OnIngameBuySucced;

    public void OnBuyProduct(PurchaseEventArgs Callback)
    {
        // Only the no-ads product is handled; any other product id falls through and does nothing.
        switch(Callback.purchasedProduct.definition.id)
        {
            case "com.example.footballhop.noads":
                {
                    Game.Instance.IsNoAds = true;
                    Interface.Instance.ShowNoAdsButton();
                    AdwareController.Instance.DestroyBanner();
                    Debug.Log("Ads removed");
                }
                break;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // ForceBuy invokes this delegate without a null check, so no unlock may happen before this
        // subscription runs.
        OnIngameBuySucced += OnIngameBuy;

        CanRotatePlayer = true;

        StartPlayerRotation = PlayerPreview.rotation;
        // Runs after Awake, so it fills the list once per scene load with the random skins not yet
        // owned.
        LoadRandomSkins();
    }

    void Update()
    {
        DetectSwipe();
    }

    void LoadRandomSkins()
    {
        for(int i = 0; i < PlayerSkins.Length; i++)
        {
            if(PlayerSkins[i].TypeOfBuy == BuyType.Random && !PlayerSkins[i].Opened())  RandomSkins.Add(PlayerSkins[i]);
        }
    }

    public Material BuyRandomSkin()
    {
        if(RandomSkins.Count > 0)
        {
            // The integer overload excludes the upper bound, so every index in the list can be
            // drawn.
            int RandomIndex = Random.Range(0, RandomSkins.Count);
            Skin RandomSkin = RandomSkins[RandomIndex];
            // ForceBuy fires OnIngameBuySucced, whose fade-in checks the shop's current selection
            // rather than this random skin.
            RandomSkin.ForceBuy();
            Material RandomMaterial = RandomSkin.SkinMaterial;
            RandomSkins.RemoveAt(RandomIndex);
            Game.Instance.CurrentPlayerSkin = RandomSkin.SkinID;

            return RandomMaterial;
        }
        else
        {
            // An empty pool returns null, so callers must handle the case where every random skin
            // is owned.
            return null;
        }
    }

    public void RotatePlayer()
    {
        if(CanRotatePlayer)
        {
            // Touch delta wins over the mouse axis. A value of exactly zero takes the else branch
            // and turns the model back.
            float Sign = Input.touchCount > 0 ? Input.touches[0].deltaPosition.x : Input.GetAxis("Mouse X");

            if(Sign > 0)    PlayerPreview.Rotate(PlayerPreview.up * RotatePlayerSpeed);
            else            PlayerPreview.Rotate(-PlayerPreview.up * RotatePlayerSpeed);

            Vector3 Limits = PlayerPreview.eulerAngles;

            // End clamps block moves past the ends. For the first skin y never reaches 270, so it
            // cannot go back. For the last, y never falls to 85, so it cannot go forward.
            if(CurrentSelectedSkin <= 0)                    Limits.y = Mathf.Clamp(Limits.y, 0, 265);
            else if(CurrentSelectedSkin >= PlayerSkins.Length - 1)   Limits.y = Mathf.Clamp(Limits.y, 90, 360);

            PlayerPreview.eulerAngles = Limits;

            // StartCoroutine runs the coroutine up to its first yield right away, so
            // CanRotatePlayer is already false before the next frame calls this again.
            if (PlayerPreview.eulerAngles.y <= 85)          StartCoroutine(ChangePlayerSkinThread(true));
            else if (PlayerPreview.eulerAngles.y >= 270)    StartCoroutine(ChangePlayerSkinThread(false));
        }
    }

    public void ShowShop()
    {
        // Used as an index into PlayerSkins, so the saved skin must be a valid array position.
        CurrentSelectedSkin = Game.Instance.CurrentPlayerSkin;

        CanRotatePlayer = true;
        PlayerPreview.rotation = StartPlayerRotation;

        PlayerBody.material = PlayerSkins[CurrentSelectedSkin].SkinMaterial;

        // FirstSet makes the counter row jump into place instead of sliding.
        ChangeActiveSkinPoint(true);
    }

    public void ClickToDo()
    {
        if(CanRotatePlayer)
        {
            Skin CurrentSkinToBuy = PlayerSkins[CurrentSelectedSkin];
            // If the skin is owned it is chosen and the game starts. Otherwise Buy is tried and
            // its result is ignored; the button refreshes through OnIngameBuySucced.
            if (CurrentSkinToBuy.Opened())
            {
                AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
                Game.Instance.CurrentPlayerSkin = CurrentSelectedSkin;
                Game.Instance.StartGame();
            }
            else CurrentSkinToBuy.Buy();
        }
    }

    public void CheckConditions()
    {
        // Each call rewrites the flags and raises OnIngameBuySucced once for every tier reached,
        // even if the skin was already owned.
        int CurrentScore = Game.Instance.Scores;

        // Fixed indices 17 to 19 are the score-goal skins. Every reached tier unlocks: a score of
        // 120 unlocks indices 17 and 18.
        if(CurrentScore >= 150)         PlayerSkins[19].ForceBuy();
        if(CurrentScore >= 100)         PlayerSkins[18].ForceBuy();
        if(CurrentScore >= 50)          PlayerSkins[17].ForceBuy();
    }

    void ChangeActiveSkinPoint(bool FirstSet)
    {
        // Moves the marker among its siblings to the slot that matches the selection.
        ActiveSkinPoint.transform.SetSiblingIndex(CurrentSelectedSkin);

        ChangeDoButton();

        // Row x is 475 minus 50 per index. Index 0 gives 475 and index 3 gives 325.
        if (!FirstSet) StartCoroutine(ChangeActivePointThread(CurrentSelectedSkin));
        else CounterPoints.anchoredPosition = new Vector2(475 - 50 * CurrentSelectedSkin, CounterPoints.anchoredPosition.y);
    }

    void ChangeDoButton()
    {
        Skin CurrentSkinToBuy = PlayerSkins[CurrentSelectedSkin];
        if (!CurrentSkinToBuy.Opened())
        {
            switch (PlayerSkins[CurrentSelectedSkin].TypeOfBuy)
            {
                case BuyType.Adware:
                {
                    // Remaining ad views, read from PlayerPrefs and counting down from a default
                    // of 5.
                    Description.text = CurrentSkinToBuy.GetNeedAdwareCount() + " ADS";
                    DoButton.sprite = DoTypes[0];
                }
                break;

                case BuyType.Coins:
                {
                    Description.text = CurrentSkinToBuy.NeedValueToBuy + " GOLD";
                    DoButton.sprite = DoTypes[1];
                }
                break;

                case BuyType.Facebook:
                {
                    Description.text = "VISIT OUR FACEBOOK PAGE";
                    DoButton.sprite = DoTypes[2];
                }
                break;

                case BuyType.Instagram:
                {
                    Description.text = "VISIT OUR INSTAGRAM PAGE";
                    DoButton.sprite = DoTypes[3];
                }
                break;

                case BuyType.Condition:
                {
                    Description.text = PlayerSkins[CurrentSelectedSkin].NeedValueToBuy + " SCORE";
                    DoButton.sprite = DoTypes[4];
                }
                break;

                // Covers Random and Default, which have no purchase route here.
                default:
                {
                    Description.text = string.Empty;
                    DoButton.sprite = DoTypes[4];
                }
                break;
            }
        }
        else
        {
            Description.text = string.Empty;
            DoButton.sprite = DoTypes[5];
        }
    }

    public void BuyNoAds()
    {
        InAppManager.Instance.BuyNonConsumable(0);
    }

    void DetectSwipe()
    {
        // Swipes count only while the shop window is open and no skin change is running.
        if(CanRotatePlayer && Interface.Instance.ShopWindow.activeSelf)
        {
            if(Input.GetMouseButtonDown(0))
            {
                SwipeStartPosition = Input.mousePosition;
                SwipeEndPosition = SwipeStartPosition;
                SwipeStartTime = Time.time;
            }
            if(Input.GetMouseButtonUp(0))
            {
                SwipeEndPosition = Input.mousePosition;
                SwipeDiffTime = Time.time - SwipeStartTime;
                SwipeStartTime = 0;
            }
            if(SwipeDiffTime != 0)
            {
                SwipeDistance = Vector2.Distance(SwipeStartPosition, SwipeEndPosition);
                // A zero-distance click leaves SwipeDiffTime set, so the check repeats each frame
                // until the next press resets the values.
                if(SwipeDistance > 0)
                {
                    SwipeSpeed = SwipeDistance / SwipeDiffTime;
                    SwipeDiffTime = 0;

                    // Speed is in pixels per second. For example, 420 px in 0.25 s is 1680, which
                    // is above 1400. A leftward swipe (start x greater than end x) moves to the
                    // next skin.
                    if(SwipeSpeed > 1400)
                    {
                        StartCoroutine(ChangePlayerSkinThread(SwipeStartPosition.x > SwipeEndPosition.x));
                    }
                }
            }
        }
    }

    IEnumerator ChangePlayerSkinThread(bool ToNew)
    {
        // Selection stays between 0 and 19. Out-of-range requests end at once and leave the lock
        // untouched.
        if((ToNew && CurrentSelectedSkin < 19) || (!ToNew && CurrentSelectedSkin > 0)) 
        {
            CanRotatePlayer = false;

            if(ToNew)   CurrentSelectedSkin++;
            else        CurrentSelectedSkin--;

            // Runs alongside the spin, so the fade-out and the material swap happen while the
            // model turns.
            StartCoroutine(ShowNewSkinThread(ToNew));

            if (ToNew)
            {
                // Only the w component is used, as a threshold of 0.1. If w already starts at or
                // below it, NeedRotate forces the spin to pass above 0.1 and drop back below, so
                // the model always goes through a turn.
                Quaternion CurrentWay = new Quaternion(0, 0.7f, 0, 0.1f);
                bool NeedRotate = PlayerPreview.rotation.w <= CurrentWay.w;

                while (PlayerPreview.rotation.w > CurrentWay.w || NeedRotate)
                {
                    // Turns 800 degrees per second, scaled by frame time.
                    float step = 800 * Time.deltaTime;
                    PlayerPreview.Rotate(-PlayerPreview.up * step);

                    if (PlayerPreview.rotation.w > CurrentWay.w) NeedRotate = false;

                    yield return new WaitForSeconds(0);
                }
            }
            else
            {
                // Mirror of the forward case: the opposite direction with a threshold of -0.1.
                Quaternion CurrentWay = new Quaternion(0, 0.7f, 0, -0.1f);
                bool NeedRotate = PlayerPreview.rotation.w >= CurrentWay.w;

                while (PlayerPreview.rotation.w < CurrentWay.w || NeedRotate)
                {
                    float step = 800 * Time.deltaTime;
                    PlayerPreview.Rotate(PlayerPreview.up * step);

                    if (PlayerPreview.rotation.w < CurrentWay.w) NeedRotate = false;

                    yield return new WaitForSeconds(0);
                }
            }

            // RotateTowards lands exactly on the target once the remaining angle is smaller than
            // the step, so this loop ends.
            while (PlayerPreview.rotation != StartPlayerRotation)
            {
                float step = 440 * Time.deltaTime;
                PlayerPreview.rotation = Quaternion.RotateTowards(PlayerPreview.rotation, StartPlayerRotation, step);

                yield return new WaitForSeconds(0);
            }

            // Starts the counter slide, which re-enables CanRotatePlayer.
            ChangeActiveSkinPoint(false);
        }
    }

    IEnumerator ShowSkinAfterBuy()
    {
        // Fades in only if the selected skin is now owned. Otherwise, after an ad that did not
        // unlock, only the button text refreshes.
        if(PlayerSkins[CurrentSelectedSkin].Opened())
        {
            float LerpValue = 0;
            // The value climbs by 0.1 per frame to just over 1, about 11 frames. Color.Lerp clamps
            // t, so the body ends fully white.
            while (LerpValue <= 1.1f)
            {
                TopLight.color = new Color(TopLight.color.r, TopLight.color.g, TopLight.color.b, LerpValue);
                FloorLight.material.SetColor("_Color", new Color(FloorLight.material.color.r, FloorLight.material.color.g, FloorLight.material.color.b, LerpValue));
                PlayerBody.material.SetColor("_Color", Color.Lerp(Color.black, Color.white, LerpValue));
                ShopBall.material.SetColor("_Color", PlayerBody.material.color);

                LerpValue += 0.1f;
                yield return null;
            }
        }

        ChangeDoButton();
    }

    IEnumerator ShowNewSkinThread(bool ToNew)
    {
        // The selection has already moved, so this index is the previous skin. It fades out only
        // if it was owned; otherwise the body turns black at once.
        if (PlayerSkins[CurrentSelectedSkin + (ToNew ? -1 : 1)].Opened())
        {
            float LerpValue = 0;
            while (LerpValue <= 1.1f)
            {
                TopLight.color = new Color(TopLight.color.r, TopLight.color.g, TopLight.color.b, 1 - LerpValue);
                FloorLight.material.SetColor("_Color", new Color(FloorLight.material.color.r, FloorLight.material.color.g, FloorLight.material.color.b, 1 - LerpValue));
                PlayerBody.material.SetColor("_Color", Color.Lerp(Color.white, Color.black, LerpValue));
                ShopBall.material.SetColor("_Color", PlayerBody.material.color);

                LerpValue += 0.1f;
                yield return null;
            }
        }
        else PlayerBody.material.SetColor("_Color", Color.black);

        // The material is swapped after the fade-out, then faded in if owned or left black if
        // locked.
        PlayerBody.material = PlayerSkins[CurrentSelectedSkin].SkinMaterial;
        if(PlayerSkins[CurrentSelectedSkin].Opened())
        {
            float LerpValue = 0;
            while (LerpValue <= 1.1f)
            {
                TopLight.color = new Color(TopLight.color.r, TopLight.color.g, TopLight.color.b, LerpValue);
                FloorLight.material.SetColor("_Color", new Color(FloorLight.material.color.r, FloorLight.material.color.g, FloorLight.material.color.b, LerpValue));
                PlayerBody.material.SetColor("_Color", Color.Lerp(Color.black, Color.white, LerpValue));
                ShopBall.material.SetColor("_Color", PlayerBody.material.color);

                LerpValue += 0.1f;
                yield return null;
            }
        }
        else PlayerBody.material.SetColor("_Color", Color.black);
    }

    IEnumerator ChangeActivePointThread(int CurrentStep)
    {
        Vector2 NewX = new Vector2(475 - 50 * CurrentStep, CounterPoints.anchoredPosition.y);
        float speed = 3500;
        float startTime = Time.time;
        float journeyLength = Vector3.Distance(CounterPoints.anchoredPosition, NewX);

        // Rotation is unlocked as soon as the slide begins, not when it finishes.
        CanRotatePlayer = true;
        while (Vector2.Distance(CounterPoints.anchoredPosition, NewX) > 0.01f)
        {
            // Each frame lerps from the current position, by a fraction that grows with elapsed
            // time. The loop exits within 0.01. If the row is already at its target, the loop
            // never runs, so the zero journeyLength is never divided by.
            float distCovered = (Time.time - startTime) * speed * Time.deltaTime;
            float fracJourney = distCovered / journeyLength;
            CounterPoints.anchoredPosition = Vector2.Lerp(CounterPoints.anchoredPosition, NewX, fracJourney);

            yield return null;
        }
    }

    public void OnIngameBuy()
    {
        StartCoroutine(ShowSkinAfterBuy());
    }

    [System.Serializable]
    public class Skin
    {
        public int SkinID;
        public BuyType TypeOfBuy;
        public int NeedValueToBuy;
        public Material SkinMaterial;

        /// <summary>
        /// True means a purchase route was handled, not that the skin was unlocked. Coins returns
        /// true even with too little money. Random, Condition and Default return false.
        /// </summary>
        public bool Buy()
        {
            switch(TypeOfBuy)
            {
                case BuyType.Coins:
                {
                    AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);

                    if (Game.Instance.Money >= NeedValueToBuy)
                    {
                        // Unlocks before money is deducted, so the OnIngameBuySucced handlers run
                        // while the old balance is still shown.
                        ForceBuy();
                        Game.Instance.Money -= NeedValueToBuy;
                    }

                    return true;
                }

                case BuyType.Adware:
                {
                    AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
                    AdwareController.Instance.Show(AdwareController.AdType.Video, OnWatchAdware);

                    return true;
                }
                
                case BuyType.Facebook:
                {
                    Game.Instance.OpenFacebook();
                    // Social skins unlock as soon as the page is opened.
                    ForceBuy();

                    return true;
                }

                case BuyType.Instagram:
                {
                    Game.Instance.OpenInstagram();
                    ForceBuy();

                    return true;
                }
            }

            return false;
        }

        public bool Opened()
        {
            // Skin 0 is marked owned every time it is queried, so it can never appear locked.
            if (SkinID == 0) PlayerPrefs.SetInt("Skin0", 1);

            return PlayerPrefs.GetInt("Skin" + SkinID, 0) == 1;
        }

        public void ForceBuy()
        {
            PlayerPrefs.SetInt("Skin" + SkinID, 1);
            Shop.Instance.OnIngameBuySucced.Invoke();
        }

        public int GetNeedAdwareCount()
        {
            return PlayerPrefs.GetInt("Skin" + SkinID + "AdwareCount", 5);
        }

        public void OnWatchAdware(string Result)
        {
            // Only the "hide" result counts as a watched ad. Example: 5 becomes 4. At 1 the count
            // reaches 0 and ForceBuy unlocks the skin, so OnIngameBuySucced fires twice on that
            // call.
            if(Result == "hide")
            {
                int AdwareCount = PlayerPrefs.GetInt("Skin" + SkinID + "AdwareCount", 5);

                PlayerPrefs.SetInt("Skin" + SkinID + "AdwareCount", AdwareCount - 1);
                if (AdwareCount - 1 <= 0)    ForceBuy();
                Shop.Instance.OnIngameBuySucced.Invoke();
            }
        }
    }

    [System.Serializable]
    public enum BuyType
    {
        Default,
        Random, 
        Coins,
        Adware,
        Facebook,
        Instagram,
        Condition
    }
}

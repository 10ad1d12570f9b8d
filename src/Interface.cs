using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;
using PelvoRa.Tools;
using UnityEngine.UI;

public class Interface : MonoBehaviour
{
	public Animator TransitWindow;
	public Animator MenuWindow;
	public Animator GameWindow;
	public Animator SettingsWindow;
	public GameObject ShopWindow;
	public Animator PauseWindow;
	public Animator GameOverWindow;
	public Animator AdditionalChanceWindow;
	public Animator PolicyWindow;

	public Animator Coin;
	public Animator AdditionalBall;
	public Animator CupPoint;


	public GameObject[] MenuButtons;
	public GameObject[] SoundButtons;
	public GameObject[] TapticButtons;

	[Header("Game Over Window")]
	[Space(5)]
	public Slider NeedMoneyPregress;
	public Animator RecordContent;
	public GameObject HandsContent;
	public GameObject CanBuySkin;
	public GameObject NeedMoneyToSkin;
	public GameObject WatchAdForMoney;
	public GameObject ShowAdsMoneyButton, GetAdsMoneyButton;
	public GameObject BonusCupWithMoney;
	public GameObject CupWindow;
	public GameObject Tutorial;
	public ParticleSystem CupGoldParticles;
	public TextMeshProUGUI NeedMoneyLabel;
	public TextMeshProUGUI CurrentScoresLabel;
	public TextMeshProUGUI CurrentRecordLabel;
	public TextMeshProUGUI MoneyForMeLabel;

	[Header("Additional Chance Window")]
	[Space(5)]
	public TextMeshProUGUI AdditionalScoresLabel;
	public TextMeshProUGUI AdditionalRecordLabel;

	[HideInInspector]
	public int CanShowAdForMoney = 0;
	[HideInInspector]
	public bool WaitForAdditionalChance = false;

	public SkinnedMeshRenderer CharacterCup;


	string ShareVideoPath = string.Empty;

	public static Interface Instance;


	public enum TypeWindow
	{
		Menu,
		Game,
		Pause,
		Settings,
		Shop,
		GameOver,
		AdditionalChance,
		Policy
	}

	public enum CupType
	{
		Skin,
		BonusCoins,
		AdsCoins = 500
	}

	int FirstBonusMoneyID
	{
		get
		{
			if (!PlayerPrefs.HasKey("FirstBonusMoneyID"))
			{
				PlayerPrefs.SetInt("FirstBonusMoneyID", Random.Range(0, 5));
			}

			return PlayerPrefs.GetInt("FirstBonusMoneyID", 0);
		}
	}

	void Awake()
	{
		Instance = this;
	}


	void Start()
    {
		Game.Instance.OnChangeSound += ShowSoundButton;
		Game.Instance.OnChangeTaptic += ShowTapticButton;
		CanShowAdForMoney = 0;
		ShowNoAdsButton();
		ShowSoundButton();
		ShowTapticButton();
	}

    void Update()
    {
#if UNITY_EDITOR
		if(Input.GetKeyDown(KeyCode.LeftControl))
		{
			Game.Instance.Money = 0;
		}

		if(Input.GetKeyDown(KeyCode.LeftAlt))
		{
			Game.Instance.Money += 250;
		}
#endif
	}

	public void OpenWindow(TypeWindow Window)
	{
		Animator NeedWindow = GetWindowByType(Window);
		NeedWindow.gameObject.SetActive(true);
		NeedWindow.Play(Window + "_Open");
	}

	public void OpenWindow(TypeWindow Window, string AnimationName)
	{
		Animator NeedWindow = GetWindowByType(Window);
		NeedWindow.gameObject.SetActive(true);
		NeedWindow.Play(AnimationName);
	}


	public void CloseWindow(TypeWindow Window)
	{
		Animator NeedWindow = GetWindowByType(Window);
		string AnimationName = Window + "_Close";
		NeedWindow.Play(AnimationName);
		StartCoroutine(TurnOffWindow(NeedWindow, AnimationName));
	}

	public void CloseWindow(TypeWindow Window, string AnimationName)
	{
		Animator NeedWindow = GetWindowByType(Window);
		NeedWindow.Play(AnimationName);
		StartCoroutine(TurnOffWindow(NeedWindow, AnimationName));
	}

	Animator GetWindowByType(TypeWindow Window)
	{
		switch(Window)
		{
			case TypeWindow.Menu:
				return MenuWindow;
			case TypeWindow.Game:
				return GameWindow;
			case TypeWindow.Settings:
				return SettingsWindow;
			case TypeWindow.Pause:
				return PauseWindow;
			case TypeWindow.GameOver:
				return GameOverWindow;
			case TypeWindow.AdditionalChance:
				return AdditionalChanceWindow;
			case TypeWindow.Policy:
				return PolicyWindow;
		}

		return null;
	}

	public void ShowNoAdsButton()
	{
		bool CanBuyNoAds = !Game.Instance.IsNoAds;
		MenuButtons[0].SetActive(CanBuyNoAds);
		MenuButtons[1].SetActive(!CanBuyNoAds);
	}

	void ShowSoundButton()
	{
		bool Sound = PlayerPrefs.GetInt("SoundOn", 1) != 0;
		SoundButtons[0].SetActive(Sound);
		SoundButtons[1].SetActive(!Sound);
		SoundButtons[2].SetActive(Sound);
		SoundButtons[3].SetActive(!Sound);
	}

	void ShowTapticButton()
	{
		bool Taptic = PlayerPrefs.GetInt("TapticOn", 1) != 0;
		TapticButtons[0].SetActive(Taptic);
		TapticButtons[1].SetActive(!Taptic);
		TapticButtons[2].SetActive(Taptic);
		TapticButtons[3].SetActive(!Taptic);
	}

	void ChangeMenuToShop()
	{
		MenuWindow.gameObject.SetActive(false);
		Shop.Instance.ShowShop();
		ShopWindow.SetActive(true);
	}

	void ChangeShopToMenu()
	{
		MenuWindow.gameObject.SetActive(true);
		ShopWindow.SetActive(false);
	}

	public void ChangeMenuToGame()
	{
		ShopWindow.SetActive(false);
		GameOverWindow.gameObject.SetActive(false);
		GameWindow.gameObject.SetActive(true);
		MenuWindow.gameObject.SetActive(false);
	}

	public void ChangeGameToMenu()
	{
		Game.Instance.DestroyPlayer();
		GameOverWindow.gameObject.SetActive(false);
		GameWindow.gameObject.SetActive(false);
		PauseWindow.gameObject.SetActive(false);		
		MenuWindow.gameObject.SetActive(true);
	}

	public void OpenTransitWindow(UnityEngine.Events.UnityAction Callback)
	{
		StartCoroutine(ShowTransitThread(Callback));
	}



	void ShowNeedGameOverContent()
	{
		HandsContent.transform.parent.gameObject.SetActive(true);
		CurrentScoresLabel.text = Game.Instance.Scores.ToString();
		CurrentRecordLabel.text = Game.Instance.Record.ToString();
		if (Game.Instance.Scores > Game.Instance.Record)
		{
			Invoke("ShowNewRecord", 1);
		}

		NeedMoneyToSkin.SetActive(false);
		CanBuySkin.SetActive(false);
		HandsContent.SetActive(false);		
		WatchAdForMoney.SetActive(false);
		BonusCupWithMoney.SetActive(false);
		ShowAdsMoneyButton.SetActive(false);
		GetAdsMoneyButton.SetActive(false);
		CupWindow.SetActive(false);
		if (!CanShowBonusMoney())
		{
			if (CanShowAdForMoney >= 3)
			{
				CanShowAdForMoney = 0;
				HandsContent.SetActive(true);
				WatchAdForMoney.SetActive(true);
				ShowAdsMoneyButton.SetActive(true);
			}
			else
			{
				int CurrentGameOverMoney = Game.Instance.Money;
				if(CurrentGameOverMoney < 1000)
				{
					NeedMoneyToSkin.SetActive(true);
					NeedMoneyPregress.value = 1000 - CurrentGameOverMoney;
					NeedMoneyLabel.text = CurrentGameOverMoney + "/1000";
				}
				else
				{
					if(Shop.Instance.RandomSkins.Count > 0)
					{
						HandsContent.SetActive(true);
						CanBuySkin.SetActive(true);
					}					
				}

				
			}			
		}
		else
		{
			HandsContent.SetActive(true);
			BonusCupWithMoney.SetActive(true);
		}
	}

	void ShowNewRecord()
	{
		Game.Instance.Record = Game.Instance.Scores;
		CurrentRecordLabel.text = Game.Instance.Record.ToString();
		RecordContent.Play("On");
		AudioController.Instance.PlaySound(AudioController.TypeSound.NewRecord, 1);
	}

	// First bonus - random number between 0 and 5. Next - every 15 game over.
	bool CanShowBonusMoney()
	{
		return (Game.Instance.AllGameOversCount == FirstBonusMoneyID + 1) || (Game.Instance.AllGameOversCount != 0 && Game.Instance.AllGameOversCount % 15 == 0);
	}

	public void ShowAdditionalWindow(bool Active, TypeWindow NeedOpen)
	{
		StartCoroutine(ShowAdditionalChance(Active, NeedOpen));
	}

	void ShowCup(CupType Type)
	{
		StartCoroutine(ShowCupWindow(Type));
	}

	public void PlayCoinAnim()
	{
		Coin.Play("Add");
	}

	//
	//	Buttons
	//
	public void OpenSettings()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		StartCoroutine(ShowSettingsThread(true));
	}

	public void CloseSettings()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		StartCoroutine(ShowSettingsThread(false));
	}

	public void OpenUsersRating()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		Game.Instance.MyGameServices.ShowLeaderboard();
		Debug.Log("Show leadearboard");
	}

	public void OpenRating()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		Application.OpenURL("market://details?id=" + Application.identifier);
		Debug.Log("Show rate us");
	}

	public void OpenNoAds()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		Shop.Instance.BuyNoAds();
		Debug.Log("Show no ads window");
	}

	public void OpenShop()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		OpenTransitWindow(ChangeMenuToShop);
	}

	public void CloseShop()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		OpenTransitWindow(ChangeShopToMenu);
	}

	public void PlayGameFromShop()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);

		OpenTransitWindow(ChangeShopToMenu);
	}

	public void GotToMenu()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		OpenTransitWindow(ChangeGameToMenu);
	}

	public void OpenPause()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);

		StartCoroutine(ShowPauseThread(true));
	}

	public void ClosePause()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		StartCoroutine(ShowPauseThread(false));
	}

	public void ChangeTapticSet()
	{
		bool TapticOn = PlayerPrefs.GetInt("TapticOn", 1) == 1;
		PlayerPrefs.SetInt("TapticOn", TapticOn ? 0 : 1);
		Game.Instance.OnChangeTaptic();
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
	}

	public void ChangeSoundSet()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		bool SoundOn = PlayerPrefs.GetInt("SoundOn", 1) == 1;
		PlayerPrefs.SetInt("SoundOn", SoundOn ? 0 : 1);
		Game.Instance.OnChangeSound();
	}

	public void OpenTutorial()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		Debug.Log("Show tutorial");
	}

	public void RestorePurchases()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		IAP.InAppManager.Instance.RestorePurchases();
	}

	public void OpenGameOver()
	{
		StartCoroutine(ShowGameOverThread(true));
	}

	public void StartReplayRecording()
	{
	}

	public void StopReplayRecording()
	{
	}

	public void ShowReplayRecording()
	{
	}

	public void ShareReplayRecording()
	{
		if (Game.Instance.IsReplayOn)
		{
			string Link = "https://play.google.com/store/apps/details?id=com.minetec.footballhop";

			new NativeShare()
			.AddFile(ShareVideoPath)
			.SetSubject("FootBallHop!")
			.SetTitle("FootBallHop!")
			.SetText(string.Format("You can beat my score {0} in #FootBallHop ?! Try: {1}", Game.Instance.Scores, Link))
			.Share();

			Debug.Log("Share video succed! Link: " + Link);
		}
	}

	public void SetPath(string ReturnPath)
	{
		ShareVideoPath = ReturnPath.Replace("file://", string.Empty);
		Debug.Log("Save video succed! Path: " + ShareVideoPath);
	}

	public void CancelAdditionalChance()
	{
		ShowAdditionalWindow(false, TypeWindow.GameOver);
	}	

	public void WatchAddForChance()
	{
		if (Ball.Instance)
		{
			Destroy(Ball.Instance.gameObject);
		}

		Time.timeScale = 0;
		AdditionalBall.enabled = false;
		WaitForAdditionalChance = true;

		AdwareController.Instance.Show(AdwareController.AdType.Video, AdditionalChanceCallback);
	}

	public void AdditionalChanceCallback(string Callback)
	{
		Debug.Log("AdditionalChanceCallback - " + Callback);
		if(Callback == "hide")
		{
			Time.timeScale = 1;
			ShowAdditionalWindow(false, TypeWindow.Game);
			WaitForAdditionalChance = false;
		}
	}

	public void WatchAdMoney()
	{
		ShowCup(CupType.AdsCoins);
	}

	public void OpenWatchAdsWindow()
	{
		AdwareController.Instance.Show(AdwareController.AdType.Video, WatchAdForMoneyCallback);
	}
	public void WatchAdForMoneyCallback(string Callback)
	{
		if (Callback == "hide")
		{
			ShowAdsMoneyButton.SetActive(false);
			GetAdsMoneyButton.SetActive(true);
		}
	}

	public void GetBonusMoney()
	{
		ShowCup(CupType.BonusCoins);
	}

	public void BuyNewSkin()
	{
		ShowCup(CupType.Skin);
	}

	public void OpenPolicy()
	{
		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		StartCoroutine(ShowPolicyThread(true));
	}

	public void ClosePolicy(bool Agree)
	{
		Game.Instance.AgreeGDPR = Agree;
		Game.Instance.OnChangeGDPR();

		AudioController.Instance.PlaySound(AudioController.TypeSound.Click, 1);
		StartCoroutine(ShowPolicyThread(false));
	}

	public void ShowTutorial(bool Active)
	{
		Tutorial.SetActive(Active);
	}


	IEnumerator TurnOffWindow(Animator Window, string AnimationName)
	{				
		float Delay = 0;

		RuntimeAnimatorController MyAnimator = Window.runtimeAnimatorController;
		for(int i = 0; i < MyAnimator.animationClips.Length; i++)
		{
			if(MyAnimator.animationClips[i].name == AnimationName)
			{
				Delay = MyAnimator.animationClips[i].length;
			}
		}

		yield return StartCoroutine(xCoroutine.WaitForRealTime(Delay));
		Window.gameObject.SetActive(false);
	}

	IEnumerator ShowSettingsThread(bool Open)
	{
		if(Open)
		{
			ShowTapticButton();
			ShowSoundButton();
			CloseWindow(TypeWindow.Menu);
			yield return new WaitForSeconds(0.3f);
			OpenWindow(TypeWindow.Settings);
		}
		else
		{
			CloseWindow(TypeWindow.Settings);
			yield return new WaitForSeconds(0.3f);
			OpenWindow(TypeWindow.Menu);
		}			
	}

	IEnumerator ShowGameOverThread(bool Open)
	{
		if (Open)
		{
			CanShowAdForMoney++;
			Game.Instance.AllGameOversCount++;
			ShowNeedGameOverContent();
			CloseWindow(TypeWindow.Game);
			yield return new WaitForSeconds(0.3f);
			OpenWindow(TypeWindow.GameOver);
			yield return new WaitForSeconds(0.5f);
			StopReplayRecording();
		}
		else
		{
			CloseWindow(TypeWindow.GameOver);
			yield return new WaitForSeconds(0.3f);
			OpenWindow(TypeWindow.Game);
		}
	}

	IEnumerator ShowPauseThread(bool Open)
	{
		if (Open)
		{
			ShowTapticButton();
			ShowSoundButton();
			CloseWindow(TypeWindow.Game);
			yield return new WaitForSeconds(0.3f);
			Time.timeScale = 0;
			OpenWindow(TypeWindow.Pause);
		}
		else
		{
			CloseWindow(TypeWindow.Pause);
			Time.timeScale = 1;
			yield return new WaitForSeconds(0.3f);
			OpenWindow(TypeWindow.Game);
		}
	}

	IEnumerator ShowTransitThread(UnityEngine.Events.UnityAction Callback)
	{
		string AnimationName = "Transit_On";

		TransitWindow.gameObject.SetActive(true);
		TransitWindow.Play(AnimationName);
		Time.timeScale = 1;

		yield return new WaitForSeconds(0.25f);

		Callback();

		yield return new WaitForSeconds(0.4f);
		TransitWindow.gameObject.SetActive(false);
	}

	IEnumerator ShowAdditionalChance(bool Open, TypeWindow NeedOpen)
	{
		Debug.Log("Open - " + Open + ", NeedOpen - " + NeedOpen);
		if (Open)
		{			
			CloseWindow(TypeWindow.Game);
			yield return StartCoroutine(xCoroutine.WaitForRealTime(0.3f));
			OpenWindow(TypeWindow.AdditionalChance, "GameOver_Open");
		}
		else
		{
			CloseWindow(TypeWindow.AdditionalChance, "GameOver_Close");

			yield return StartCoroutine(xCoroutine.WaitForRealTime(0.3f));
			Time.timeScale = 1;
			if (NeedOpen == TypeWindow.GameOver)
			{
				Game.Instance.GameOver(true);
			}
			else
			{
				PlayerSet.Instance.RecreateBall();
				OpenWindow(NeedOpen);
			}				
		}
	}

	IEnumerator ShowCupWindow(CupType Type)
	{
		HandsContent.transform.parent.gameObject.SetActive(false);
		CharacterCup.transform.parent.gameObject.SetActive(false);
		MoneyForMeLabel.gameObject.SetActive(false);

		CupGoldParticles.Stop();

		AudioController.Instance.PlaySound(AudioController.TypeSound.CupSound, 1);

		CupWindow.SetActive(true);

		switch (Type)
		{
			case CupType.AdsCoins:
				MoneyForMeLabel.gameObject.SetActive(true);
				MoneyForMeLabel.text = 100.ToString();
				CupGoldParticles.Play();
				yield return new WaitForSeconds(1);
				Game.Instance.Money += 100;
				break;
			case CupType.BonusCoins:
				int MoneyValue = Game.Instance.GetBonusMoneyValue();
				MoneyForMeLabel.gameObject.SetActive(true);
				MoneyForMeLabel.text = MoneyValue.ToString();
				CupGoldParticles.Play();
				yield return new WaitForSeconds(1);
				Game.Instance.Money += MoneyValue;
				break;
			case CupType.Skin:
				CharacterCup.material = Shop.Instance.BuyRandomSkin();
				yield return new WaitForSeconds(0.2f);
				CupPoint.Play("Close");
				Game.Instance.Money -= 1000;
				CharacterCup.transform.parent.gameObject.SetActive(true);
				break;
		}
	}

	IEnumerator ShowPolicyThread(bool Open)
	{
		if (Open)
		{
			CloseWindow(TypeWindow.Settings);
			yield return new WaitForSeconds(0.3f);
			OpenWindow(TypeWindow.Policy);
		}
		else
		{
			CloseWindow(TypeWindow.Policy);
			yield return new WaitForSeconds(0.3f);
			OpenWindow(TypeWindow.Settings);
		}
	}
}

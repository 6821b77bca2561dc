/*
 * Runs a level scene's UI as a state machine keyed on the shared StaticVariables.mGameState: every
 * button sends a string to OnButtonClick, which acts on it according to the current state and the
 * name. Most page changes first set the state to None, which no case handles, so clicks are
 * ignored until a coroutine or a PopUpAnimationHandler entry animation is given the next state.
 * The vehicle-selection code tracks the entered car number and object, shows its lock state and
 * prices from StaticVariables, and then starts play either at once or after a door animation. When
 * a level ends, the completion page works out coin rewards from air time, level number and a
 * per-second counter, adds them to the total and counts the figures up with iTween. The static
 * Instance lets other scripts reach the enabled handler.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameUIHandler : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake and OnEnable and cleared in OnDisable, so callers can test it for null before
	/// use.
	/// </summary>
	public static InGameUIHandler Instance;

	public Image[] Stars;
	public Image[] LCStars;
	/// <summary>
	/// Read by UpdateStars and by the completion page, which loops up to this count, so it must not
	/// exceed LCStars.Length.
	/// </summary>
	public int StarsCollected;
	public bool isTesting;
	/// <summary>
	/// Static, so it keeps its value across scene loads. The result pages increment it before
	/// CheckAdType, which makes the two ad paths alternate: 0 becomes 1 and takes ShowAd; the next
	/// time, 2 takes NormalVideo and is reset to 0.
	/// </summary>
	public static int adType;
	/// <summary>
	/// Each time the object is enabled, a random entry of _textures becomes this material's main
	/// texture, so _textures needs at least one entry.
	/// </summary>
	public Material _mat;
	public Texture[] _textures;

	/// <summary>
	/// Indexed by level number minus one in Levels mode: level 1 activates element 0.
	/// </summary>
	public GameObject[] _Levels;

	public int _iTestingLevelNo = 1;

	public GameObject mg_HelpObj;
    public GameObject mg_TaskObj;

    #region Game States

    /// <summary>
    /// Recorded when the shop opens from vehicle selection. The shop's Back button reopens vehicle
    /// selection only when this holds VehicleSelection.
    /// </summary>
    private eGameState mPrevState;

	#endregion

	#region Game Objects:

	[Header ("STORE BUTTONS:")]
	public GameObject btn_UnlockVehicles_VS;
	public GameObject btn_UnlockVehicles_LC;
	public GameObject btn_UnlockLevels_LF;

	[Header ("FADE ::")]
	public Image _img;

	[Header ("PAGES ::")]
	public GameObject obj_Rate;
	public GameObject obj_Share;
	public GameObject obj_VS;
	public GameObject obj_Shop;
	public GameObject obj_CC;
	public GameObject obj_InGame;
	public GameObject obj_FreeCash;
	public GameObject obj_CoinShop;
	public GameObject obj_Free500;
	public GameObject obj_Pause;
	public GameObject obj_LC;
	public GameObject obj_LF;

	[Header ("SOCIAL BUTTONS:")]
	public GameObject btn_Rate;
	public GameObject btn_FC_FB;
	public GameObject btn_FC_INSTA;
	public GameObject btn_FC_TWEET;
	public GameObject btn_FC_YOUTUBE;
	public GameObject obj_PlusButton;

	public Text txt_Rewards;
	public Text txt_AirTimeRewards;
	public Text txt_DestructionRewards;
	public Text txt_LevelsRewards;
	public Text txt_Rewards_LF;
	public Text txt_AirTimeRewards_LF;
	public Text txt_DestructionRewards_LF;
	public Text txt_LevelsRewards_LF;

	/// <summary>
	/// Set on the completion page. on2XSuccess reuses rewards as the amount to add a second time.
	/// </summary>
	private int rewards;
	private int airtimeRewards;
	private int levelRewards;
	private int destructionRewards;
	public Text txt_AirTimeLC;
	public Text txt_AirTimeLF;

	public GameObject _2XButton;
	public GameObject obj_bestScore;

	public Image img_DamageVal;
	/// <summary>
	/// Collects frame time in Update until a full second passes.
	/// </summary>
	private float _fTimerRewardTime = 0f;
	/// <summary>
	/// Update increments this once per second spent in GamePlay, and the completion page multiplies
	/// it by 15 for its destruction reward.
	/// </summary>
	public int _damageVal = 0;

	[Header ("VC:")]
	public GameObject obj_Locked;
	public GameObject obj_Unlocked;
	public GameObject obj_BuyBtn;
	public GameObject obj_ShareUnlockBtn;
	public GameObject obj_VideoUnlockBtn;
	GameObject obj_SelectedVehicle;
	public CameraSmoothFollow _camScript;

	public Text txt_BuyVal;
	public Text txt_VideoVal;

	public GameObject _Player;
	public GameObject obj_SkipButton;

	#endregion

	#region VehicleSelectionData:
    /// <summary>
    /// The fade image's current alpha. Each fade tween starts from it, so a fade started during
    /// another one continues from the same alpha.
    /// </summary>
    private float alphaVal = 1.0f;

    private int[] i_levelScoreArray = new int[] {200, 250, 300, 320, 350, 
                                                 500, 550, 600, 620, 680,
                                                 700, 800, 850, 900, 1000};

    /// <summary>
    /// 1-based car number, or -1 until OnTriggerCarEnter first runs.
    /// </summary>
    private int selectedCarNo = -1;

	#endregion

	#region Social Media Sharing Values:

	public Text txt_Rate;
	public Text txt_Share;
	#endregion

	#region Gameplay

	public Text txt_AirTimeVal;
	public GameObject Airtime_val;
	/// <summary>
	/// The last value passed to UpdateAirTime, shown again on both result pages.
	/// </summary>
	private float f_AirtimeVal = 0f;

	public Image _GasImg;
	#endregion

	public RCC_MobileButtons script_RCC_Mobile;
	public Image mImg_btnControl;
	public Sprite msprite_Steering, msprite_Button;

	/// <summary>
	/// Sets the state to VehicleSelection before anything else can handle a click, and fades the
	/// cover image from alphaVal (1) to 0.
	/// </summary>
	void Awake() 
    {
		Instance = this;
		StaticVariables.mGameState = eGameState.VehicleSelection;
		FadeOut ();

		if (StaticVariables.mMode == eMODE.Levels )
        {
			_Levels[StaticVariables.iCurrentLevel-1].SetActive(true);
		}

        // Caches the car currently chosen in InGameCarHandler as obj_SelectedVehicle.
        GamePlay();
	}

	/// <summary>
	/// Chooses an ad path from adType and calls it by name 1.5 s later with Invoke, so the method
	/// names must match exactly.
	/// </summary>
	void CheckAdType()
	{
		if (adType==1) 
		{
			print ("+++ show normal ad here");
			Invoke("ShowAd",1.5f);
		}
		else 
		{
			print ("+++ show unity ad now");
			Invoke("NormalVideo",1.5f);
			adType = 0;
		}
	}

	/// <summary>
	/// Activates the first StarsCollected stars for counts 1 to 3. Any other count changes nothing,
	/// and no star is ever hidden here.
	/// </summary>
	public void UpdateStars()
	{
		if (StarsCollected == 1)
		{
			Stars [0].gameObject.SetActive (true);
		}
		else if (StarsCollected == 2)
		{
			Stars [0].gameObject.SetActive (true);
			Stars [1].gameObject.SetActive (true);
		}
		else if (StarsCollected == 3)
		{
			Stars [0].gameObject.SetActive (true);
			Stars [1].gameObject.SetActive (true);
			Stars [2].gameObject.SetActive (true);
		}
	}

	public void NormalVideo()
	{
	}

	void ShowAd()
	{
	}

	void OnEnable()
	{
		if (Instance == null) 
        {
			Instance = this;
		}

        AudioListener.volume = StaticVariables.iSoundStatus;

		// Random.Range with int bounds excludes the maximum, so any index from 0 to Length-1 can
		// be picked.
		_mat.mainTexture = _textures [Random.Range (0, _textures.Length)];
	}

	void OnDisable()
	{
		// Clears the static reference so that later callers find no handler.
		if (Instance) 
        {
			Instance = null;
		}
	}

    /// <summary>
    /// Runs after Awake, so the state is already VehicleSelection. If SetUnlockButtonVisibility
    /// calls OnTriggerCarEnter now, it gets -1 and returns early.
    /// </summary>
    void Start()
    {
		AdManager.instance.RunActions (AdManager.PageType.InGame,StaticVariables.iCurrentLevel,0);

		SetUnlockButtonVisibility ();

		SetSocialButtonVisibility();

        ControlsSet();

        if (SoundsHandler.Instance) {
            SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.GamePlay);
        }
    }

	/// <summary>
	/// Plays the click sound first and then matches the name exactly, case included. Names that are
	/// not listed, and states with no case such as None, do nothing.
	/// </summary>
	public void OnButtonClick(string _btnName)
    {
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Button);
        }
		Debug.Log ("::"+_btnName);

		switch ( StaticVariables.mGameState )
        {
			case eGameState.VehicleSelection:

				if ( _btnName == "Play" ) 
                {
					// Setting the state to None before the 0.5 s Invoke means a second tap of Play
					// cannot start play twice.
					StaticVariables.mGameState = eGameState.None;
					Invoke("OnPlayClick",0.5f);
				}
                else if ( _btnName == "CoinShop" ) 
                {
					mPrevState = eGameState.VehicleSelection;
					StaticVariables.mGameState = eGameState.None;
					// The shop opens after 0.03 s and vehicle selection hides after 0.05 s, so the
					// shop starts opening before the old page disappears.
					StartCoroutine (CloseVehicleSelectionPage (0.05f));
					StartCoroutine (ShowShopPage (0.03f));
				}
                else if ( _btnName == "Free500")
                {
				}
                else if ( _btnName == "MoreGames")
                {
					AdManager.instance.ShowMoreGames ();
				}
                else if ( _btnName == "FreeCash" )
                {
					StaticVariables.mGameState = eGameState.None;
					StartCoroutine(CloseVehicleSelectionPage(0.05f));
					StartCoroutine(ShowFreeCashPage(0.03f));
				}
                else if ( _btnName == "Buy" )
                {
					OnBuyClick();
				}
                else if ( _btnName == "VideoUnlock" )
                {
				}
                else if ( _btnName == "ShareUnlock" )
                {
				}
                else if ( _btnName == "UnlockVehicles" )
                {
				}
                else if ( _btnName == "Menu" )
                {
					// Scenes are changed through LoadingScene, which is given the target name in
					// str_SceneToLoad.
					StaticVariables.str_SceneToLoad = "F_Menu";
					SceneManager.LoadScene ("LoadingScene");
				}
				break;

			case eGameState.FreeCash:
				if (_btnName == "Free500") 
                {
				}
                else if ( _btnName == "MoreGames") 
                {
					AdManager.instance.ShowMoreGames ();
				}
                else if ( _btnName == "Back" ) 
                {
					StaticVariables.mGameState = eGameState.None;
					StartCoroutine(CloseFreeCashPage(0.1f));
					StartCoroutine(ShowVehicleSelectionPage(0.02f));
				}
                else if ( _btnName == "FreeCashLike" )
                {
					Invoke("SetSocialButtonVisibility", 1f);
				}
                else if ( _btnName == "FreeCashInsta" )
                {
					Invoke("SetSocialButtonVisibility", 1f);
				}
                else if ( _btnName == "FreeCashTweet" )
                {
					Invoke("SetSocialButtonVisibility", 1f);
				}
                else if ( _btnName == "FreeCashYoutube" )
                {
					Invoke("SetSocialButtonVisibility", 1f);
				}
                else if ( _btnName == "FreeCashVideo" )
                {
				}
				break;

			case eGameState.Shop:
				if (_btnName == "Buy1")
                {
				}
                else if ( _btnName == "Buy2" )
                {
				}
                else if ( _btnName == "Buy3" )
                {
				}
                else if ( _btnName == "Buy4" )
                {
				}
                else if ( _btnName == "Buy5" )
                {
				}
                else if ( _btnName == "MoreGames" )
                {
					AdManager.instance.ShowMoreGames ();
				}
                else if ( _btnName == "Back" )
                {
					StaticVariables.mGameState = eGameState.None;
					StartCoroutine(CloseShopPage(0.1f));
					// Only a return to vehicle selection is handled. Otherwise the shop closes and
					// the state stays None.
					if ( mPrevState == eGameState.VehicleSelection )
                    {
						StartCoroutine(ShowVehicleSelectionPage(0.1f));
					}
				}
                else if ( _btnName == "FreeVideo" )
                {
				}
                else if ( _btnName == "Free500" )
                {
				}
				break;

			case eGameState.GamePlay:
				if (_btnName == "Pause") 
                {
					// The state is set to None at once, and ShowPausePage later sets Pause and
					// freezes time.
					StaticVariables.mGameState = eGameState.None;
					StartCoroutine(ShowPausePage(0f));
				}
                else if ( _btnName == "Camera" )
                {
					_camScript.OnCameraButtonChnageCameraPoint();
				}
                else if ( _btnName == "Controls" )
                {
					ChangeControls();
                }
				break;

			case eGameState.Pause:
				if (_btnName == "Resume") 
                {
					ClosePausePage(0f);
				}
                else if ( _btnName == "Menu" )
                {
					// Time.timeScale persists across scene loads, so it must be reset to 1 here or
					// the next scene would start frozen.
					Time.timeScale = 1f;
					StaticVariables.isShowLevelsPage = false;
					StaticVariables.str_SceneToLoad = "F_Upgrade";
					SceneManager.LoadScene ("LoadingScene");

				}
                else if ( _btnName == "Retry" )
                {
					Time.timeScale = 1f;
					// ClosePausePage sets the state to GamePlay, so None has to be set after it.
					// In the other order the failed page's delay would run while gameplay input
					// was active.
					ClosePausePage(0f);
					StaticVariables.mGameState = eGameState.None;
					// WaitForSeconds uses scaled time, which is why time is unfrozen before this
					// 0.5 s wait.
					StartCoroutine(Instance.ShowLFPage(0.5f));
				}
                else if ( _btnName == "MoreGames" )
                {
					AdManager.instance.ShowMoreGames ();
				}
				break;

			case eGameState.LevelWin:
				if (_btnName == "Menu") 
                {
					StaticVariables.isShowLevelsPage = true;
					StaticVariables.str_SceneToLoad = "F_Menu";
					SceneManager.LoadScene ("LoadingScene");
				}
                else if ( _btnName == "Play" )
                {
					StaticVariables.isShowLevelsPage = true;
					OnNextClick ();
				}
                else if ( _btnName == "MoreGames" )
                {
					AdManager.instance.ShowMoreGames ();
				}
                else if ( _btnName == "WhatsAppShare" || _btnName == "FBShare" || _btnName == "Free500" || _btnName == "FreeGift" || _btnName == "UnlockVehicles" )
                {
				}
                else if ( _btnName == "2X" )
                {
				}
				break;

			case eGameState.LevelFailed:
				if (_btnName == "Menu") 
                {
					// Menu and Retry on the failed page do the same thing: both load F_Upgrade
					// with the levels page off.
					StaticVariables.isShowLevelsPage = false;
					StaticVariables.str_SceneToLoad = "F_Upgrade";
					SceneManager.LoadScene ("LoadingScene");
				}
                else if ( _btnName == "Retry" )
                {
					StaticVariables.isShowLevelsPage = false;
					StaticVariables.str_SceneToLoad = "F_Upgrade";
					SceneManager.LoadScene ("LoadingScene");
				}
                else if ( _btnName == "MoreGames" )
                {
					AdManager.instance.ShowMoreGames ();
				}
                else if ( _btnName == "Free500" || _btnName == "UnlockLevels" || _btnName == "FreeGift" )
                {
				}
				break;

			case eGameState.Rate:
				if (_btnName == "RateNow") 
                {
					// Both choices load the next scene after 1 s.
					Invoke("LoadNextScene", 1f);
				}
                else if ( _btnName == "RateLater" )
                {
					Invoke("LoadNextScene", 1f);
				}
				break;

			case eGameState.Share:
				if (_btnName == "ShareNow") 
                {
					Invoke("LoadNextScene", 1f);
				}
                else if ( _btnName == "ShareLater" )
                {
					Invoke("LoadNextScene", 1f);
				}
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Strings that are equal mean every vehicle is unlocked. The unlock buttons are then hidden,
	/// and during vehicle selection the current car's panel is refreshed.
	/// </summary>
	void SetUnlockButtonVisibility()
    {
        if (StaticVariables.strUnlockedVehicles == StaticVariables.strUnlockedVehiclesRef)
        {
			btn_UnlockVehicles_VS.SetActive(false);
			btn_UnlockVehicles_LC.SetActive(false);
			if ( StaticVariables.mGameState == eGameState.VehicleSelection )
            {
				OnTriggerCarEnter (selectedCarNo,obj_SelectedVehicle);
			}
		}

		// Hides the level unlock button once the unlocked count reaches the total.
		if (StaticVariables.iUnlockLevels == StaticVariables.iTotalLevels)
        {
			btn_UnlockLevels_LF.SetActive (false);
		}
	}

	#region Unity Methods

	/// <summary>
	/// Tweens alpha from its current value to 1 over 0.25 s. iTween calls OnValueChange by name on
	/// each update.
	/// </summary>
	public void FadeIn()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", alphaVal,"to", 1.0f,"time", 0.25f
			, "easetype", iTween.EaseType.linear,"onupdate", "OnValueChange","onupdatetarget", gameObject));
	}

	public void FadeOut()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", alphaVal,"to", 0.0f,"time", 0.25f
			, "easetype", iTween.EaseType.linear,"onupdate", "OnValueChange","onupdatetarget", gameObject));
	}

	/// <summary>
	/// Copies the tweened value into alphaVal and into the image's alpha only, keeping its RGB.
	/// </summary>
	public void OnValueChange(float valChange)
	{
		alphaVal = valChange;
		_img.color = new Color(_img.color.r, _img.color.g, _img.color.b, alphaVal);
	}

	#endregion

	void  SetSocialButtonVisibility()
	{
	}

	#region Page Animation Methods

	/// <summary>
	/// The plus button's parent must have a ButtonClickAnimation. Its animation is switched on and
	/// off together with the button.
	/// </summary>
	void SetPlusButtonState( bool Visibility)
	{
		obj_PlusButton.SetActive (Visibility);
		obj_PlusButton.transform.parent.GetComponent<ButtonClickAnimation> ().enabled = Visibility;
	}

	IEnumerator ShowShopPage(float delay = 0f)
	{
		yield return new WaitForSeconds (delay);
		// Sets None again after the wait, and the entry animation is handed Shop as the next
		// state.
		StaticVariables.mGameState = eGameState.None;
		SetPlusButtonState (false);
		obj_Shop.SetActive (true);
		StartCoroutine (obj_Shop.GetComponent<PopUpAnimationHandler> ().EntryAnimation (eGameState.Shop,0f));
	}

	IEnumerator CloseShopPage(float delay = 0f)
	{
		yield return new WaitForSeconds (delay);
		StartCoroutine (obj_Shop.GetComponent<PopUpAnimationHandler> ().ExitAnimation ());
	}

	/// <summary>
	/// Time is frozen only after the scaled-time wait has ended. Any later scaled-time wait stalls
	/// until the game resumes.
	/// </summary>
	IEnumerator ShowPausePage(float delay = 0f)
	{
		yield return new WaitForSeconds (delay);
		StaticVariables.mGameState = eGameState.Pause;
		obj_Pause.SetActive (true);
		Time.timeScale = 0f;
	}

	void ClosePausePage(float delay = 0f)
	{
		// Runs at once. It restores time, hides the page and returns the state to GamePlay.
		Time.timeScale = 1f;
		obj_Pause.SetActive (false);
		StaticVariables.mGameState = eGameState.GamePlay;
	}

	public IEnumerator ShowLCPage(float delay = 0f)
	{
        yield return new WaitForSeconds (delay);
		// Blocks clicks until the entry animation is handed LevelWin.
		StaticVariables.mGameState = eGameState.None;
		obj_InGame.SetActive (false);
		Airtime_val.SetActive (false);
		obj_LC.SetActive (true);
		obj_CoinShop.SetActive (true);
		obj_Free500.SetActive (true);
		SetPlusButtonState (false);

        StartCoroutine(obj_LC.GetComponent<PopUpAnimationHandler>().EntryAnimation(eGameState.LevelWin));

		txt_AirTimeLC.text = ""+f_AirtimeVal.ToString("00.000")+ " sec";

		// Zeroes the shown figures before the counting tweens start.
		ChangeAirTimeRewards (0);
		ChangeLevelRewards (0);
		ChangeDestructionRewards (0);
		ChangeRewards (0);

		for (int i = 0; i < StarsCollected; i++) 
		{
			LCStars [i].gameObject.SetActive (true);
		}

		// Lets the page settle for 0.5 s before rewards are worked out.
		yield return new WaitForSeconds (0.5f);

		levelRewards = 100;

		if (StaticVariables.mMode == eMODE.Levels) 
		{
			// Beating the furthest unlocked level pays more. Level 3 with 3 unlocked gives 100 +
			// 300 = 400. Replaying level 3 with 5 unlocked gives 100 + 100 * (3/2), which is 200
			// with integer division.
			if(StaticVariables.iCurrentLevel >= StaticVariables.iUnlockLevels)
			{
				levelRewards = 100 + 100 * StaticVariables.iCurrentLevel;
			}
			else
			{
				levelRewards = 100 + 100 * (StaticVariables.iCurrentLevel/2);
			}
		}

		// Level 12 as a new level would give 1300, so it is capped to 1000.
		if (levelRewards > 1000) 
		{
			levelRewards = 1000;
		}

		// 2.345 s of air time gives 234.5, which rounds up to 235.
		airtimeRewards = Mathf.CeilToInt (f_AirtimeVal * 100);
		destructionRewards = _damageVal * 15;
		// Only the total is capped. For example 235 + 400 + 20 * 15 = 935 is kept, but the
		// separate figures can add up to more than a capped total.
		rewards = airtimeRewards + levelRewards + destructionRewards;

		if (rewards > 1000) 
		{
			rewards = 1000;
		}

		// Coins are added now, before the tweens have finished showing them.
		StaticVariables.iTotalCoins += rewards;

		// The four counters run in parallel over 1.5 s. Each calls its Change method by name, so
		// renaming one stops its display from updating.
		iTween.ValueTo(gameObject
			                       ,iTween.Hash("from", 0,
			                         "to", airtimeRewards,
			                         "time", 1.5f,
			                         "easetype", iTween.EaseType.linear,
			                         "onupdate", "ChangeAirTimeRewards",
			                         "onupdatetarget", gameObject)
		);

		iTween.ValueTo(gameObject
			,iTween.Hash("from", 0,
				"to", levelRewards,
				"time", 1.5f,
				"easetype", iTween.EaseType.linear,
				"onupdate", "ChangeLevelRewards",
				"onupdatetarget", gameObject)
		);

		iTween.ValueTo(gameObject
			,iTween.Hash("from", 0,
				"to", destructionRewards,
				"time", 1.5f,
				"easetype", iTween.EaseType.linear,
				"onupdate", "ChangeDestructionRewards",
				"onupdatetarget", gameObject)
		);

		iTween.ValueTo(gameObject
			,iTween.Hash("from", 0,
				"to", rewards,
				"time", 1.5f,
				"easetype", iTween.EaseType.linear,
				"onupdate", "ChangeRewards",
				"onupdatetarget", gameObject)
		);


        if (SoundsHandler.Instance) {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.LevelComplete);
        }

		// Only in FreeRoam. GetInt returns 0 when no best score has been saved yet.
		if (rewards > PlayerPrefs.GetInt ("NEWBEST") && StaticVariables.mMode == eMODE.FreeRoam) 
		{
			obj_bestScore.SetActive (true);
			PlayerPrefs.SetInt ("NEWBEST", rewards);
		}

		// Unlocks the next level only when this was the furthest unlocked level and not the last
		// one. Level 5 with 5 unlocked out of 15 raises the count to 6. The reward check above saw
		// the count before this increment.
		if (StaticVariables.mMode == eMODE.Levels && StaticVariables.iUnlockLevels<StaticVariables.iTotalLevels 
			&& StaticVariables.iCurrentLevel == StaticVariables.iUnlockLevels) 
		{
			StaticVariables.iUnlockLevels++;
		}
		adType++;
		CheckAdType ();
		AdManager.instance.RunActions (AdManager.PageType.LC,StaticVariables.iCurrentLevel,100);

		AdManager.instance.SubmitScore (StaticVariables.iTotalCoins);
	}

	/// <summary>
	/// Counts whole seconds only while the state is GamePlay. Leftover time is dropped: frames of
	/// 0.6 s and 0.6 s add one and reset the timer to 0.
	/// </summary>
	void Update()
	{
		if (StaticVariables.mGameState != eGameState.GamePlay) {
			return;
		}
		_fTimerRewardTime += Time.deltaTime;
		if (_fTimerRewardTime > 1.0f) 
		{
			_damageVal += 1;
			_fTimerRewardTime = 0f;
		}
	}

	public void UpdateDamageVal(float val)
	{
		if (img_DamageVal != null) 
		{
			// Unity clamps fillAmount to the range 0 to 1.
			img_DamageVal.fillAmount = val;
		}
	}

	/// <summary>
	/// Works like the completion page but computes no rewards, so its four figures stay at 0. The
	/// entry animation is handed LevelFailed.
	/// </summary>
	public IEnumerator ShowLFPage(float delay = 0f)
	{
		yield return new WaitForSeconds (delay);
		StaticVariables.mGameState = eGameState.None;
		obj_InGame.SetActive (false);
		Airtime_val.SetActive (false);
		obj_LF.SetActive (true);
		obj_CoinShop.SetActive (true);
		obj_Free500.SetActive (true);
		SetPlusButtonState (false);
        StartCoroutine(obj_LF.GetComponent<PopUpAnimationHandler>().EntryAnimation(eGameState.LevelFailed));

		txt_AirTimeLF.text = ""+f_AirtimeVal.ToString("00.000")+ " sec";

		ChangeAirTimeRewards_LF (0);
		ChangeLevelRewards_LF (0);
		ChangeDestructionRewards_LF (0);
		ChangeRewards_LF (0);

		yield return new WaitForSeconds (0.5f);

        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.LevelFail);
        }

		adType++;
		CheckAdType ();
		AdManager.instance.RunActions (AdManager.PageType.LF,StaticVariables.iCurrentLevel,0);
	}

	/// <summary>
	/// These setters are the onupdate targets of the tweens and are found by name.
	/// </summary>
	void ChangeRewards(int Val)
	{
		txt_Rewards.text = ""+Val;
	}

	void ChangeAirTimeRewards(int Val)
	{
		txt_AirTimeRewards.text = ""+Val;
	}

	void ChangeLevelRewards(int Val)
	{
		txt_LevelsRewards.text = ""+Val;
	}

	void ChangeDestructionRewards(int Val)
	{
		txt_DestructionRewards.text = ""+Val;
	}

	void ChangeRewards_LF(int Val)
	{
		txt_Rewards_LF.text = ""+Val;
	}

	void ChangeAirTimeRewards_LF(int Val)
	{
		txt_AirTimeRewards_LF.text = ""+Val;
	}

	void ChangeLevelRewards_LF(int Val)
	{
		txt_LevelsRewards_LF.text = ""+Val;
	}

	void ChangeDestructionRewards_LF(int Val)
	{
		txt_DestructionRewards_LF.text = ""+Val;
	}

	/// <summary>
	/// Adds rewards to the coins a second time and counts the shown total from rewards to double:
	/// 935 adds another 935 and ends at 1870.
	/// </summary>
	void on2XSuccess()
	{
		_2XButton.SetActive (false);
		StaticVariables.iTotalCoins += rewards;
		iTween.ValueTo(gameObject
			,iTween.Hash("from", rewards,
				"to", rewards*2,
				"time", 1.5f,
				"easetype", iTween.EaseType.linear,
				"onupdate", "ChangeRewards",
				"onupdatetarget", gameObject)
		);
	}

	/// <summary>
	/// Sets comingFrom before loading F_Upgrade through LoadingScene.
	/// </summary>
	void OnNextClick()
	{
		StaticVariables.comingFrom = 1;
		StaticVariables.str_SceneToLoad = "F_Upgrade";
		SceneManager.LoadScene ("LoadingScene");
	}

	/// <summary>
	/// Outside Levels mode the scene name is not changed here, so whatever str_SceneToLoad already
	/// holds gets loaded.
	/// </summary>
	void LoadNextScene()
	{
		if (StaticVariables.mMode == eMODE.Levels) 
		{
			StaticVariables.isShowLevelsPage = true;
			StaticVariables.str_SceneToLoad = "F_Menu";
		}

		SceneManager.LoadScene ("LoadingScene");
	}

	#endregion

	/// <summary>
	/// Shows the plus button and both selection objects. The entry animation is handed
	/// VehicleSelection.
	/// </summary>
	IEnumerator ShowVehicleSelectionPage(float delay = 0f)
	{
		yield return new WaitForSeconds (delay);
		StaticVariables.mGameState = eGameState.None;
		SetPlusButtonState (true);
		obj_VS.SetActive (true);
		obj_CC.SetActive (true);
		StartCoroutine (obj_VS.GetComponent<PopUpAnimationHandler> ().EntryAnimation (eGameState.VehicleSelection,0f));
	}

	IEnumerator CloseVehicleSelectionPage(float delay = 0f)
	{
		// Sets None before the wait, unlike the other close coroutines, so clicks stop at once.
		StaticVariables.mGameState = eGameState.None;
		yield return new WaitForSeconds (delay);
		obj_VS.SetActive(false);
		obj_CC.SetActive (false);
	}

	public void OnTriggerCarEnter (int carNo, GameObject selecVeh)
    {
		// Stored even when carNo is below 1, so OnBuyClick then sees it and stops.
		selectedCarNo = carNo;
		obj_SelectedVehicle = selecVeh;
		// Start calls this with -1 before any car is entered, and there is no car to show then.
		if (carNo < 1)
		{
			return;
		}
		// carNo is 1-based, as in strUnlockedVehicles, _BuyCost and _VideoCount.
		bool _unlocked = StaticVariables.strUnlockedVehicles [carNo - 1] == '1';
		obj_Unlocked.SetActive (_unlocked);
		obj_Locked.SetActive (!_unlocked);
		txt_BuyVal.text = "" + StaticVariables._BuyCost [carNo - 1];
		// Shows the videos still needed. A car that needs 3 with 1 seen in PlayerPrefs shows 2.
		txt_VideoVal.text = "" + (StaticVariables._VideoCount [carNo - 1] - PlayerPrefs.GetInt ("videoSeen_" + carNo));
	}

	public void OnTriggerCarExit ()
    {
		// Hides both lock panels. The stored car number is kept.
		obj_Locked.SetActive (false);
		obj_Unlocked.SetActive (false);
	}

	void OnPlayClick()
    {
		// Re-reads the chosen car, because the player may have changed it since the last cache.
		obj_SelectedVehicle = InGameCarHandler.instance.GetCharSelected();

		StartCoroutine(CloseVehicleSelectionPage(0f));
		obj_CoinShop.SetActive (false);
        obj_Free500.SetActive (false);

		// A car with no open position skips the walk-in and only re-caches the car. Otherwise the
		// player is placed at the car, the camera uses _cameraVal entry 3 (so the array needs at
		// least four entries), the door is shown and the door animation starts 0.5 s later.
		if (obj_SelectedVehicle.GetComponent<VehicleController> ()._carOpenPos == null)
        {
			GamePlay ();
		}
        else {
			_Player.SetActive (true);
			_Player.transform.position = obj_SelectedVehicle.GetComponent<VehicleController> ()._carOpenPos.position;
			_Player.transform.rotation = obj_SelectedVehicle.GetComponent<VehicleController> ()._carOpenPos.rotation;
			_camScript.gameObject.SetActive (true);
			_camScript.UpdateCameraDistanceVal (obj_SelectedVehicle.GetComponent<VehicleController> ()._cameraVal [3]._fDistance);
			_camScript.UpdateCameraHeightVal (obj_SelectedVehicle.GetComponent<VehicleController> ()._cameraVal [3]._fHeight);
			_camScript.ChangeTarget (obj_SelectedVehicle.transform);
			obj_SelectedVehicle.GetComponent<VehicleController> ()._carDOOR.SetActive (true);
			Invoke ("PlayOpenDoorAnimation", 0.5f);
		}
	}

	/// <summary>
	/// Timed from this call, the door turns to local y 45 between 1 s and 2 s and back to 0 between
	/// 3.5 s and 4.5 s, and GamePlay runs at 5 s. That is 6 s after Play was pressed.
	/// </summary>
	void PlayOpenDoorAnimation()
    {
		_Player.GetComponent<Animator> ().SetTrigger ("EntryCar");
		iTween.RotateTo (obj_SelectedVehicle.GetComponent<VehicleController> ()._carDOOR, iTween.Hash ("y", 45
																   					 , "time", 1f
																					 , "islocal", true
																					 , "delay", 1f
																					 , "easetype", iTween.EaseType.linear));
		iTween.RotateTo (obj_SelectedVehicle.GetComponent<VehicleController> ()._carDOOR, iTween.Hash ("y", 0
																					 , "time", 1f
																					 , "islocal", true
																					 , "delay", 3.5f));
		Invoke ("GamePlay", 5.0f);
	}

	public void ShowInGameAfterLevelsShown()
	{
		obj_SkipButton.SetActive (false);
		// GamePlay is the state that lets Update's counter and the GamePlay buttons act.
		StaticVariables.mGameState = eGameState.GamePlay;
		ShowInGame ();

		// The help object appears only on level 1.
		if(StaticVariables.iCurrentLevel==1)
			mg_HelpObj.SetActive (true);
		
		if (_Player) 
		{
			_Player.SetActive (false);
		}
		if (obj_SelectedVehicle != null) 
		{
			// Enables the car's controller and input, then points the camera at the car with
			// _cameraVal entry 2 in MoveCamera mode.
			obj_SelectedVehicle.GetComponent<RCC_CarControllerV3> ().enabled = true;
			obj_SelectedVehicle.GetComponent<RCC_CarControllerV3> ().canControl = true;
		}
		_camScript.gameObject.SetActive (true);
		_camScript.UpdateCameraDistanceVal (obj_SelectedVehicle.GetComponent<VehicleController> ()._cameraVal [2]._fDistance);
		_camScript.UpdateCameraHeightVal (obj_SelectedVehicle.GetComponent<VehicleController> ()._cameraVal [2]._fHeight);

		_camScript.ChangeModeOfCamera (CameraSmoothFollow.eCameraMode.MoveCamera, null);
		_camScript.ChangeTarget (obj_SelectedVehicle.transform);
		if (obj_SelectedVehicle.GetComponent<VehicleController> ()._carDOOR != null) 
		{
			obj_SelectedVehicle.GetComponent<VehicleController> ()._carDOOR.SetActive (false);
		}
	}

	void GamePlay()
	{
		obj_SelectedVehicle = InGameCarHandler.instance.GetCharSelected();
	}

	void OnBuyClick()
    {
        // selectedCarNo is 1-based against _BuyCost. It is -1 until a car is entered, and there is
        // no car to buy then.
        if (selectedCarNo < 1)
        {
            return;
        }
        // With enough coins, deducts the cost and sets the car's flag to '1': car 2 turns "1000"
        // into "1100". Otherwise it redirects through OnButtonClick("CoinShop"), which acts only
        // during vehicle selection.
        if (StaticVariables.iTotalCoins >= StaticVariables._BuyCost[selectedCarNo - 1])
        {
			StaticVariables.iTotalCoins -= StaticVariables._BuyCost [selectedCarNo - 1];

			char[] _newString = StaticVariables.strUnlockedVehicles.ToCharArray ();
			_newString [selectedCarNo - 1] = '1'; 
			StaticVariables.strUnlockedVehicles = "";
			foreach (char each in _newString)
            {
				StaticVariables.strUnlockedVehicles = StaticVariables.strUnlockedVehicles + each.ToString ();
			}
			Debug.Log (":::" + StaticVariables.strUnlockedVehicles);
			// Refreshes the lock panels so the car shows as unlocked.
			OnTriggerCarEnter (selectedCarNo,obj_SelectedVehicle);
		}
        else
        {
			OnButtonClick ("CoinShop");
		}
	}

	void OnVideoSuccess()
    {
		// Per-car counter in PlayerPrefs under "videoSeen_" plus the car number. It keeps growing
		// after the car is unlocked.
		int _val = PlayerPrefs.GetInt("videoSeen_"+selectedCarNo)+1;
		PlayerPrefs.SetInt("videoSeen_"+selectedCarNo,_val);

		// With a count of 3 the third success unlocks the car.
		if (_val >= StaticVariables._VideoCount [selectedCarNo - 1]) 
		{
			char[] _newString = StaticVariables.strUnlockedVehicles.ToCharArray ();
			_newString [selectedCarNo - 1] = '1'; 
			StaticVariables.strUnlockedVehicles = "";
			foreach (char each in _newString) 
			{
				StaticVariables.strUnlockedVehicles = StaticVariables.strUnlockedVehicles + each.ToString ();
			}
		}

		OnTriggerCarEnter (selectedCarNo,obj_SelectedVehicle);
	}

	void OnShareSuccess()
    {
		// Always sets the flag at index 1, the second vehicle, whatever car is selected.
		char[] _newString = StaticVariables.strUnlockedVehicles.ToCharArray ();
		_newString [1] = '1'; 
		StaticVariables.strUnlockedVehicles = "";
		foreach (char each in _newString)
        {
			StaticVariables.strUnlockedVehicles = StaticVariables.strUnlockedVehicles + each.ToString ();
		}

		OnTriggerCarEnter (selectedCarNo,obj_SelectedVehicle);
	}

	void ShowInGame()
    {
		obj_InGame.SetActive (true);
	}

	IEnumerator ShowFreeCashPage(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        // Sets None, hides the plus button and shows the page. The entry animation is handed
        // FreeCash.
        StaticVariables.mGameState = eGameState.None;
        SetPlusButtonState(false);
        SetSocialButtonVisibility();
		obj_FreeCash.SetActive(true);
        StartCoroutine(obj_FreeCash.GetComponent<PopUpAnimationHandler>().EntryAnimation(eGameState.FreeCash,0f));
	}

	IEnumerator CloseFreeCashPage(float delay = 0f)
	{
		yield return new WaitForSeconds (delay);
		StartCoroutine (obj_FreeCash.GetComponent<PopUpAnimationHandler> ().ExitAnimation ());
	}

	IEnumerator ShowRatePage(float delay = 0f)
	{
		yield return new WaitForSeconds (delay);
	}

	IEnumerator CloseRatePage(float delay = 0f)
	{
		yield return new WaitForSeconds (delay);
		StartCoroutine (obj_Rate.GetComponent<PopUpAnimationHandler> ().ExitAnimation ());
	}

	IEnumerator ShowSharePage(float delay = 0f)
	{
		yield return new WaitForSeconds (delay);
	}

	IEnumerator CloseSharePage(float delay = 0f)
	{
		yield return new WaitForSeconds (delay);
		StartCoroutine (obj_Share.GetComponent<PopUpAnimationHandler> ().ExitAnimation ());
	}

	public void EnableAirTime()
	{
		Airtime_val.SetActive (true);
		// Pulses the label between its scale and 1.1 in a ping-pong loop of 0.25 s.
		iTween.ScaleTo (Airtime_val, iTween.Hash ("scale", Vector3.one*1.1f, "time", 0.25f
																	, "easetype", iTween.EaseType.linear
																	, "looptype", iTween.LoopType.pingPong));

	}

	public void DisableAirTime()
	{
		// Removing the iTween component stops the pulse, and the label keeps whatever scale it had
		// at that moment.
		Destroy (Airtime_val.GetComponent<iTween> ());
	}

	public void UpdateAirTime(float val)
	{
		f_AirtimeVal = val;
		// Uses "0.000", so 2.5 shows as "2.500 sec", while the result pages use "00.000" and show
		// "02.500 sec".
		txt_AirTimeVal.text = "" + val.ToString ("0.000") + " sec";
	}

	public void UpdateProgressBarOfGas(float val)
	{
		_GasImg.fillAmount = val;
	}

	public void DisableInGameUI()
	{
		obj_InGame.SetActive (false);
	}

    public void ControlsSet()
    {
        // Both control methods pass straight to RCC_MobileButtons.
        script_RCC_Mobile.ControlsSet();
        
    }

    public void ChangeControls()
    {
        script_RCC_Mobile.ChangeControls();
        
    }

    public void ChangeImage()
    {
        // Shows the sprite of the other control type: Steering gets msprite_Button and Button gets
        // msprite_Steering. Other states leave the sprite unchanged.
        switch (StaticVariables.mControlState)
        {
            case eCONTROLS.Steering:
                mImg_btnControl.sprite = msprite_Button;
                break;
            case eCONTROLS.Button:
                mImg_btnControl.sprite = msprite_Steering;
                break;
        }
    }

	public void Close_HelpObj()
	{
		mg_HelpObj.SetActive (false);
	}
    public void Close_TaskObj()
    {
        mg_TaskObj.SetActive(false);
    }

}

/*
 * Drives the in-game scene's UI handler through scripted lines and checks the game state, the
 * objects it shows or hides, and the static variables it changes. Each test starts from the base
 * class's reset of static fields and PlayerPrefs. It opens the "InGame" scene, optionally with
 * field settings, and then sends commands through Run. Run passes each line to the scene and
 * returns the console output, so a test can look for logged calls. UI casts the scene's controller
 * to InGameUIHandler, and the assertions read that handler's fields directly, while Frames steps
 * the engine at 30 frames per second so the timed walk-in can play out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class InGameTests : SceneTest
{
	/// <summary>
	/// The cast only succeeds once the InGame scene is open, because the scene's controller must be
	/// an InGameUIHandler.
	/// </summary>
	InGameUIHandler UI { get { return (InGameUIHandler)mScene.mController; } }

	/// <summary>
	/// Looks up a car by its object name, so index 1 reaches the object named mg_Cars[1], and
	/// returns that car's VehicleController.
	/// </summary>
	VehicleController Car (int index)
	{
		return mScene ["mg_Cars[" + index + "]"].GetComponent<VehicleController> ();
	}

	/// <summary>
	/// Opens the scene and runs ShowInGameAfterLevelsShown, which the Play test shows moving the
	/// state to GamePlay with the car under control, so tests that need driving skip the walk-in.
	/// </summary>
	void Drive ()
	{
		Open ("InGame");
		Run ("ShowInGameAfterLevelsShown");
	}

	[Fact]
	public void Open_ShowsVehicleSelectionWithTheLevelTrackControlsAndMusic ()
	{
		// Level 4 maps to _Levels[3] because the level objects are zero-based. The all-ones unlock
		// string and 15 unlocked levels hide every unlock button, and sound status 0 sets the
		// listener volume to 0.
		Open ("InGame", "iCurrentLevel=4", "iUnlockLevels=15", "strUnlockedVehicles=111111111111111", "iSoundStatus=0", "mControlState=Button");

		Assert.Equal (eGameState.VehicleSelection, StaticVariables.mGameState);
		Assert.True (UI._Levels [3].activeSelf);
		Assert.False (UI._Levels [0].activeSelf);
		Assert.Equal (0f, UI._img.color.a);
		Assert.Contains (UI._mat.mainTexture, UI._textures);
		Assert.Equal (0f, AudioListener.volume);
		Assert.False (UI.btn_UnlockVehicles_VS.activeSelf || UI.btn_UnlockVehicles_LC.activeSelf || UI.btn_UnlockLevels_LF.activeSelf);
		Assert.False (UI.obj_Locked.activeSelf || UI.obj_Unlocked.activeSelf);
		Assert.True (UI.script_RCC_Mobile.gasBrakeButtons.activeSelf);
		Assert.False (UI.script_RCC_Mobile.steeringWheel.activeSelf);
		// With Button controls active, the control toggle shows the steering sprite.
		Assert.Equal (UI.msprite_Steering, UI.mImg_btnControl.sprite);
		Assert.Equal (SoundsHandler.Instance.mClip_GamePlay, SoundsHandler.Instance.mAS_BG.clip);
		Assert.True (SoundsHandler.Instance.mAS_BG.isPlaying);
	}

	[Fact]
	public void CarTriggerAndBuy_ShowsTheLockAndBuysWithEnoughCoins ()
	{
		Open ("InGame", "iTotalCoins=600");
		// Stored before the trigger, so the lock panel reads it back as the video value "1" for
		// car 2.
		PlayerPrefs.SetInt ("videoSeen_2", 1);

		// Buying with no car in the trigger leaves the coins at 600.
		Run ("OnButtonClick Buy");
		Assert.Equal (600, StaticVariables.iTotalCoins);

		Run ("OnTriggerCarEnter 2 mg_Cars[1]");
		Assert.True (UI.obj_Locked.activeSelf);
		Assert.Equal ("500", UI.txt_BuyVal.text);
		Assert.Equal ("1", UI.txt_VideoVal.text);

		// 600 minus the 500 price leaves 100, and character 1 of the unlock string flips to '1'.
		Run ("OnButtonClick Buy");
		Assert.Equal (100, StaticVariables.iTotalCoins);
		Assert.Equal ("110000000000000", StaticVariables.strUnlockedVehicles);
		Assert.True (UI.obj_Unlocked.activeSelf);
		Assert.False (UI.obj_Locked.activeSelf);

		Run ("OnTriggerCarExit");
		Assert.False (UI.obj_Locked.activeSelf || UI.obj_Unlocked.activeSelf);

		// Car 3 with only 100 coins spends and unlocks nothing, and the state moves to Shop
		// instead.
		Run ("OnTriggerCarEnter 3 mg_Cars[2]", "OnButtonClick Buy");
		Assert.Equal (100, StaticVariables.iTotalCoins);
		Assert.Equal ('0', StaticVariables.strUnlockedVehicles [2]);
		Assert.Equal (eGameState.Shop, StaticVariables.mGameState);
	}

	[Fact]
	public void CoinShop_OpensAndBackReturnsToVehicleSelection ()
	{
		Open ("InGame");

		Run ("OnButtonClick CoinShop");
		Assert.Equal (eGameState.Shop, StaticVariables.mGameState);
		Assert.True (UI.obj_Shop.activeSelf);
		Assert.False (UI.obj_VS.activeSelf || UI.obj_PlusButton.activeSelf);

		Run ("OnButtonClick Back");
		Assert.Equal (eGameState.VehicleSelection, StaticVariables.mGameState);
		Assert.True (UI.obj_VS.activeSelf && UI.obj_CC.activeSelf && UI.obj_PlusButton.activeSelf);
		Assert.False (UI.obj_Shop.activeSelf);
	}

	[Fact]
	public void FreeCash_OpensAndBackReturnsToVehicleSelection ()
	{
		Open ("InGame");

		Run ("OnButtonClick FreeCash");
		Assert.Equal (eGameState.FreeCash, StaticVariables.mGameState);
		Assert.True (UI.obj_FreeCash.activeSelf);

		Run ("OnButtonClick Back");
		Assert.Equal (eGameState.VehicleSelection, StaticVariables.mGameState);
		Assert.True (UI.obj_VS.activeSelf);
		Assert.False (UI.obj_FreeCash.activeSelf);
	}

	[Fact]
	public void Play_WalksInThenDrivesTheSelectedCar ()
	{
		// Car 1 has a walk-in: the player walks to the car, and its door opens and shuts before
		// driving starts.
		Open ("InGame", "sv_icurrentCar=1");
		GameObject _door = Car (1)._carDOOR;

		UI.OnButtonClick ("Play");
		// At 30 frames per second, 3.5 s is 105 frames. By then the player stands at x = 1.5, the
		// camera is close at distance 3 and the door is open at 45 degrees. Three more seconds
		// close the door to 0.
		Frames (3.5f);
		Assert.False (UI.obj_VS.activeSelf);
		Assert.True (UI._Player.activeSelf && _door.activeSelf);
		Assert.Equal (1.5f, UI._Player.transform.position.x);
		Assert.Equal (3f, UI._camScript.mf_Distance);
		Assert.Equal (45f, _door.transform.localEulerAngles.y, 2);
		Frames (3f);
		Assert.Equal (0f, _door.transform.localEulerAngles.y, 2);

		// Hands over to driving: the player and the door are hidden, and the car controller is
		// enabled and controllable. The camera pulls back to distance 6 and sits at z = -6.
		Run ("ShowInGameAfterLevelsShown");
		Assert.Equal (eGameState.GamePlay, StaticVariables.mGameState);
		Assert.True (UI.obj_InGame.activeSelf && UI.mg_HelpObj.activeSelf);
		Assert.False (UI._Player.activeSelf || _door.activeSelf);
		Assert.True (Car (1).GetComponent<RCC_CarControllerV3> ().enabled && Car (1).GetComponent<RCC_CarControllerV3> ().canControl);
		Assert.Equal (6f, UI._camScript.mf_Distance);
		Assert.Equal (-6f, UI._camScript.transform.position.z, 1);
	}

	[Fact]
	public void Play_GoesStraightOnWithACarThatHasNoWalkIn ()
	{
		// Car 14 has no walk-in, so Play hides the selection without showing the player or a door.
		Open ("InGame", "sv_icurrentCar=14");

		Run ("OnButtonClick Play");
		Assert.False (UI.obj_VS.activeSelf || UI._Player.activeSelf || Car (14)._carDOOR.activeSelf);
	}

	[Fact]
	public void DrivingHud_ShowsAirTimeGasDamageAndStars ()
	{
		Open ("InGame");
		Assert.Equal (0, UI._damageVal);
		Run ("ShowInGameAfterLevelsShown");
		// The damage value starts at 0 and becomes 6 only when the driving view is shown.
		Assert.Equal (6, UI._damageVal);

		// StarsCollected=2 sets the field directly, and UpdateStars then shows the first two of
		// three stars. EnableAirTime adds an iTween animation, which DisableAirTime later removes.
		Run ("UpdateAirTime 2.345", "EnableAirTime", "UpdateProgressBarOfGas 0.4", "UpdateDamageVal 0.7", "StarsCollected=2", "UpdateStars");
		Assert.Equal ("2.345 sec", UI.txt_AirTimeVal.text);
		Assert.True (UI.Airtime_val.activeSelf);
		Assert.NotNull (UI.Airtime_val.GetComponent<iTween> ());
		Assert.Equal (0.4f, UI._GasImg.fillAmount);
		Assert.Equal (0.7f, UI.img_DamageVal.fillAmount);
		Assert.True (UI.Stars [0].gameObject.activeSelf && UI.Stars [1].gameObject.activeSelf);
		Assert.False (UI.Stars [2].gameObject.activeSelf);

		Run ("DisableAirTime", "DisableInGameUI", "Close_HelpObj", "Close_TaskObj");
		Assert.Null (UI.Airtime_val.GetComponent<iTween> ());
		Assert.False (UI.obj_InGame.activeSelf || UI.mg_HelpObj.activeSelf || UI.mg_TaskObj.activeSelf);
	}

	[Fact]
	public void CameraAndControls_SwitchTheViewPointAndTheControls ()
	{
		Drive ();

		// The camera button moves the view from the driving distance of 6 to 8.
		Run ("OnButtonClick Camera");
		Assert.Equal (8f, UI._camScript.mf_Distance);

		// From the default control state, one press lands on Button, which shows the gas and brake
		// buttons instead of the wheel.
		Run ("OnButtonClick Controls");
		Assert.Equal (eCONTROLS.Button, StaticVariables.mControlState);
		Assert.True (UI.script_RCC_Mobile.gasBrakeButtons.activeSelf);
		Assert.False (UI.script_RCC_Mobile.steeringWheel.activeSelf);
		Assert.Equal (UI.msprite_Steering, UI.mImg_btnControl.sprite);
	}

	[Fact]
	public void Pause_FreezesResumesLeavesAndRetries ()
	{
		Drive ();

		// Pausing sets the time scale to 0. Resume and leaving for the menu both restore it to 1,
		// so the next scene does not start frozen.
		Run ("OnButtonClick Pause");
		Assert.Equal (eGameState.Pause, StaticVariables.mGameState);
		Assert.Equal (0f, Time.timeScale);
		Assert.True (UI.obj_Pause.activeSelf);

		Run ("OnButtonClick Resume");
		Assert.Equal (eGameState.GamePlay, StaticVariables.mGameState);
		Assert.Equal (1f, Time.timeScale);

		// Menu pressed while paused loads LoadingScene with the garage, F_Upgrade, as its target.
		Run ("OnButtonClick Pause", "OnButtonClick Menu");
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal ("LoadingScene", SceneManager.sceneAsked);
		Assert.Equal ("F_Upgrade", StaticVariables.str_SceneToLoad);

		// Retry while paused shows the level-failed page.
		Run ("OnButtonClick Retry");
		Assert.Equal (eGameState.LevelFailed, StaticVariables.mGameState);
		Assert.True (UI.obj_LF.activeSelf);
	}

	[Fact]
	public void LevelComplete_CreditsTheRewardsAndUnlocksTheNextLevel ()
	{
		Open ("InGame", "iCurrentLevel=4", "iUnlockLevels=4", "iTotalCoins=100");

		// Rewards add up as 235 for 2.345 s in the air, 500 for level 4 and 180 for a damage value
		// of 12, giving 915. The 100 starting coins become 1015, which is also the score logged
		// for submission.
		string _log = Run ("UpdateAirTime 2.345", "_damageVal=12", "StarsCollected=2", "ShowLCPage");
		Assert.Equal (eGameState.LevelWin, StaticVariables.mGameState);
		// The completion page pads the seconds to two digits, unlike the HUD's "2.345 sec".
		Assert.Equal ("02.345 sec", UI.txt_AirTimeLC.text);
		Assert.Equal ("235", UI.txt_AirTimeRewards.text);
		Assert.Equal ("500", UI.txt_LevelsRewards.text);
		Assert.Equal ("180", UI.txt_DestructionRewards.text);
		Assert.Equal ("915", UI.txt_Rewards.text);
		Assert.Equal (1015, StaticVariables.iTotalCoins);
		Assert.True (UI.LCStars [1].gameObject.activeSelf);
		Assert.False (UI.LCStars [2].gameObject.activeSelf || UI.obj_bestScore.activeSelf);
		// Winning the highest unlocked level, 4, raises the unlocked count to 5.
		Assert.Equal (5, StaticVariables.iUnlockLevels);
		Assert.Contains ("RunActions LC", _log);
		Assert.Contains ("SubmitScore 1015", _log);

		// After a win, Menu returns to the main menu with the levels page requested, while Play
		// goes to the garage with comingFrom set to 1.
		Run ("OnButtonClick Menu");
		Assert.Equal ("F_Menu", StaticVariables.str_SceneToLoad);
		Assert.True (StaticVariables.isShowLevelsPage);

		Run ("OnButtonClick Play");
		Assert.Equal ("F_Upgrade", StaticVariables.str_SceneToLoad);
		Assert.Equal (1, StaticVariables.comingFrom);
	}

	/// <summary>
	/// Replaying level 5 with 8 levels unlocked pays 300, for a total of 235 + 300 = 535, and
	/// unlocks nothing. Level 15 pays 1000, and the total is 1000 rather than 1235. Free roam pays
	/// 100, for a total of 335, which becomes the best stored under NEWBEST.
	/// </summary>
	[Theory]
	[InlineData ("Levels", 5, 8, "300", "535", 8, false)]
	[InlineData ("Levels", 15, 15, "1000", "1000", 15, false)]
	[InlineData ("FreeRoam", 4, 4, "100", "335", 4, true)]
	public void LevelComplete_PaysReplaysLessCapsTheRewardsAndKeepsTheBestInFreeRoam (string mode, int level, int unlocked,
		string levelReward, string total, int unlockedAfter, bool best)
	{
		// The damage value stays at its reset value, so no destruction reward is added.
		Open ("InGame", "mMode=" + mode, "iCurrentLevel=" + level, "iUnlockLevels=" + unlocked);

		Run ("UpdateAirTime 2.345", "ShowLCPage");
		Assert.Equal (levelReward, UI.txt_LevelsRewards.text);
		Assert.Equal (total, UI.txt_Rewards.text);
		Assert.Equal (unlockedAfter, StaticVariables.iUnlockLevels);
		Assert.Equal (best, UI.obj_bestScore.activeSelf);
		Assert.Equal (best ? 335 : 0, PlayerPrefs.GetInt ("NEWBEST"));
	}

	[Fact]
	public void LevelFailed_ShowsNoRewardsAndLeavesForTheGarage ()
	{
		Open ("InGame", "iTotalCoins=100");

		Run ("UpdateAirTime 1.5", "_damageVal=12", "ShowLFPage");
		Assert.Equal (eGameState.LevelFailed, StaticVariables.mGameState);
		// A failed level still shows the air time, but every reward reads 0 and the coins stay at
		// 100.
		Assert.Equal ("01.500 sec", UI.txt_AirTimeLF.text);
		Assert.All (new[] { UI.txt_Rewards_LF, UI.txt_AirTimeRewards_LF, UI.txt_DestructionRewards_LF, UI.txt_LevelsRewards_LF },
			t => Assert.Equal ("0", t.text));
		Assert.Equal (100, StaticVariables.iTotalCoins);

		Run ("OnButtonClick Retry");
		Assert.Equal ("F_Upgrade", StaticVariables.str_SceneToLoad);
		// Cleared so that the next assertion proves Menu sets the garage as the target, rather
		// than passing on Retry's leftover value.
		StaticVariables.str_SceneToLoad = "";
		Run ("OnButtonClick Menu");
		Assert.Equal ("F_Upgrade", StaticVariables.str_SceneToLoad);
	}

	[Fact]
	public void MenuAndMoreGames_LeaveForTheMenuAndReachTheAdsOnEveryPage ()
	{
		Open ("InGame");
		string _log = "";
		foreach (string each in new[] { "VehicleSelection", "FreeCash", "Shop", "Pause", "LevelWin", "LevelFailed" })
		{
			_log += Run ("mGameState=" + each, "OnButtonClick MoreGames");
		}
		// Splitting the joined log on ShowMoreGames yields one more piece than there are matches,
		// so 6 means each of the six pages reached the call once.
		Assert.Equal (6, _log.Split ("ShowMoreGames").Length - 1);

		// From vehicle selection, Menu loads LoadingScene with the main menu as its target.
		Run ("mGameState=VehicleSelection", "OnButtonClick Menu");
		Assert.Equal ("F_Menu", StaticVariables.str_SceneToLoad);
		Assert.Equal ("LoadingScene", SceneManager.sceneAsked);
	}
}

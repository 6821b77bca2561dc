/*
 * Drives the garage scene's UpgradeManager through button names and checks which vehicles, buttons
 * and pages it shows. The tests also check the coins and unlocks it changes and the scene it asks
 * to load. Static counts and PlayerPrefs are set before Open so that the garage's start-up reads
 * them. Clicks then go through Run as "OnBtnClick" lines, and the returned log is searched for
 * calls such as BuyItem or ShowMoreGames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : SceneTest
{
	/// <summary>
	/// Casts the scene's controller, so it only works after the Upgrade scene is open.
	/// </summary>
	UpgradeManager Garage { get { return (UpgradeManager)mScene.mController; } }

	[Fact]
	public void Open_ShowsTheCoinsTheCurrentCarAndTheOffers ()
	{
		// Set before Open because the garage reads these values while the scene starts.
		UpgradeManager._iVehiclecount = 9;
		PlayerPrefs.SetString (StaticVariables.specil75car, "true");
		string _log = Open ("Upgrade", "iTotalCoins=1234");

		Assert.Equal ("1234", Garage.Text_TotalCoins.text);
		Assert.True (Garage.mg_Upgrade.activeSelf && Garage.mg_Vehicles [0].activeSelf);
		Assert.Equal (Garage.mt_ShowcasePos.position.z, Garage.mg_Vehicles [0].transform.position.z);
		Assert.True (Garage.mg_BtnPlay.activeSelf);
		// Vehicle 0 starts unlocked, so Play shows instead of Buy.
		Assert.False (Garage.mg_BtnBuy.activeSelf);
		Assert.True (Garage.mg_UAVehicles.activeSelf && Garage.mg_Btn75offer.activeSelf);
		Assert.False (Garage.cam1.activeSelf || Garage.allcarsset.activeSelf);
		Assert.True (Garage.cam2.activeSelf && Garage.allcarsmainset.activeSelf);
		Assert.Equal (SoundsHandler.Instance.mClip_Menu, SoundsHandler.Instance.mAS_BG.clip);
		Assert.Contains ("RunActions Upgrade", _log);
	}

	[Fact]
	public void Open_OffersToUnlockAllOnlyWhileAVehicleIsLocked ()
	{
		UpgradeManager._iVehiclecount = 9;
		PlayerPrefs.SetString (StaticVariables.specil75car, "true");
		// With every vehicle unlocked, both unlock offers stay hidden even though the offer flag
		// is set.
		Open ("Upgrade", "strUnlockedVehicles=111111111111111");

		Assert.False (Garage.mg_UAVehicles.activeSelf || Garage.mg_Btn75offer.activeSelf);
	}

	[Fact]
	public void Browse_MovesThroughTheVehiclesWithinTheirBounds ()
	{
		// Three unlocked levels clear the first three lock objects and leave index 3 locked. The
		// Prev button starts disabled at vehicle 0.
		Open ("Upgrade", "iUnlockLevels=3");
		Assert.False (Garage.mg_BtnPrev.GetComponent<Image> ().enabled);

		// Vehicle 1 is locked and priced 500, so Buy shows, and the vehicle is moved to the
		// showcase position.
		Run ("OnBtnClick Btn_NextUpgrade");
		Assert.Equal (1, Garage.mi_VehicleID);
		Assert.True (Garage.mg_Vehicles [1].activeSelf && Garage.mg_BtnBuy.activeSelf);
		Assert.False (Garage.mg_Vehicles [0].activeSelf);
		Assert.Equal ("500", Garage.Text_VehicleCost.text);
		Assert.Equal (Garage.mt_ShowcasePos.position.x, Garage.mg_Vehicles [1].transform.position.x);
		Assert.True (Garage.mg_BtnPrev.GetComponent<Image> ().enabled);
		Assert.True (Garage.mg_Stage.GetComponent<RotateObject> ().enabled);
		Assert.False (LevelSelectionHandler._instance.mg_LevelLocks [2].activeSelf);
		Assert.True (LevelSelectionHandler._instance.mg_LevelLocks [3].activeSelf);

		// Two presses from vehicle 1 stop at 0, the lower bound.
		Run ("OnBtnClick Btn_PrevUpgrade", "OnBtnClick Btn_PrevUpgrade");
		Assert.Equal (0, Garage.mi_VehicleID);
		Assert.True (Garage.mg_Vehicles [0].activeSelf);
		Assert.False (Garage.mg_BtnPrev.GetComponent<Image> ().enabled);

		// After jumping to the last of 15 vehicles, Next keeps the index at 14.
		Run ("mi_VehicleID=14", "OnBtnClick Btn_NextUpgrade");
		Assert.Equal (14, Garage.mi_VehicleID);
	}

	[Fact]
	public void Buy_TakesThePriceAndUnlocksOnlyWithEnoughCoins ()
	{
		Open ("Upgrade", "iTotalCoins=600");

		// 600 minus 500 leaves 100 and unlocks index 1. Vehicle 2 then costs more than the 100
		// left, so the second Buy changes nothing.
		Run ("OnBtnClick Btn_NextUpgrade", "OnBtnClick Bnt_Buy");
		Assert.Equal (100, StaticVariables.iTotalCoins);
		Assert.Equal ("100", Garage.Text_TotalCoins.text);
		Assert.Equal ("110000000000000", StaticVariables.strUnlockedVehicles);
		Assert.True (Garage.mg_BtnPlay.activeSelf);
		Assert.False (Garage.mg_BtnBuy.activeSelf);

		Run ("OnBtnClick Btn_NextUpgrade", "OnBtnClick Bnt_Buy");
		Assert.Equal (100, StaticVariables.iTotalCoins);
		Assert.Equal ("110000000000000", StaticVariables.strUnlockedVehicles);
		Assert.True (Garage.mg_BtnBuy.activeSelf);
	}

	[Fact]
	public void Play_OpensLevelSelectionForAnUnlockedCarAndAsksTheStoreForALockedOne ()
	{
		// Set before Open so that the level selection starts with this count.
		UpgradeManager._iLevelscount = 14;
		Open ("Upgrade", "strUnlockedVehicles=110000000000000");

		// Vehicle 2 is locked, so Play asks the store to buy it through a logged BuyItem, and the
		// level selection stays closed.
		string _log = Run ("OnBtnClick Btn_NextUpgrade", "OnBtnClick Btn_NextUpgrade", "OnBtnClick Btn_Play");
		Assert.Contains ("BuyItem", _log);
		Assert.Equal ("110000000000000", StaticVariables.strUnlockedVehicles);
		Assert.False (Garage.mg_Levelselect.activeSelf);

		// Back on the unlocked vehicle 1, Play opens level selection and records that vehicle as
		// the current car.
		Run ("OnBtnClick Btn_PrevUpgrade", "OnBtnClick Btn_Play");
		Assert.True (Garage.mg_Levelselect.activeSelf && Garage.mg_Scroll.activeSelf && Garage.mg_UALevels.activeSelf);
		Assert.False (Garage.mg_Upgrade.activeSelf || Garage.mg_VehicleObj.activeSelf);
		Assert.True (StaticVariables.IsShowCameraInStart);
		Assert.Equal (1, StaticVariables.sv_icurrentCar);
	}

	[Fact]
	public void Pages_OpenAndCloseTheStoreLevelsPopupsAndHud ()
	{
		Open ("Upgrade");

		Run ("OnBtnClick Btn_Store");
		Assert.True (Garage.mg_Store.activeSelf);
		Assert.False (Garage.mg_Upgrade.activeSelf);
		Run ("hideStore");
		Assert.True (Garage.mg_Upgrade.activeSelf && Garage.mg_Btns.activeSelf);
		Assert.False (Garage.mg_Store.activeSelf);

		// LSBack closes the level selection that Play opened and restores the garage page.
		Run ("OnBtnClick Btn_Play", "OnBtnClick Btn_LSBack");
		Assert.True (Garage.mg_Upgrade.activeSelf && Garage.mg_Btns.activeSelf);
		Assert.False (Garage.mg_Levelselect.activeSelf);

		// Opens both unlock pages, closes them with their own buttons, and then hides the HUD.
		Run ("Call_UnlockAllVehiclesPage true", "Call_UnlockAllLevelsPage true", "OnBtnClick Btn_CloseUnlockVehicles", "OnBtnClick Btn_CloseUnlockLevels", "ShowUpHUD false");
		Assert.False (Garage.mg_UAVehicles.activeSelf || Garage.mg_UALevels.activeSelf || Garage.UpHUD.activeSelf);

		Assert.Contains ("ShowMoreGames", Run ("OnBtnClick Btn_MG"));
		// Back from the garage loads LoadingScene with the main menu as its target.
		Run ("OnBtnClick Btn_UpBack");
		Assert.Equal ("LoadingScene", SceneManager.sceneAsked);
		Assert.Equal ("F_Menu", StaticVariables.str_SceneToLoad);
	}

	[Fact]
	public void Share_UnlocksTheSecondVehicle ()
	{
		Open ("Upgrade");

		// Sharing on vehicle 1 unlocks it and swaps Buy for Play.
		Run ("OnBtnClick Btn_NextUpgrade", "OnBtnClick Btn_FBShare");
		Assert.Equal ("110000000000000", StaticVariables.strUnlockedVehicles);
		Assert.True (Garage.mg_BtnPlay.activeSelf);
		Assert.False (Garage.mg_BtnBuy.activeSelf);
	}
}

/// <summary>
/// The game's state shared by every scene. It lives for the whole run, so a value set in one scene
/// is read in the next.
/// </summary>
public enum eGameState
{
	None,
	VehicleSelection,
	FreeCash,
	Shop,
	GamePlay,
	Pause,
	LevelWin,
	LevelFailed,
	Rate,
	Share
}

public enum eMODE
{
	Levels,
	FreeRoam
}

public enum eCONTROLS
{
	Steering,
	Button
}

public static class StaticVariables
{
	public static eGameState mGameState = eGameState.None;
	public static eMODE mMode = eMODE.Levels;
	public static eCONTROLS mControlState = eCONTROLS.Steering;

	// Levels are numbered from 1. iUnlockLevels is the highest level the player may start.
	public static int iCurrentLevel = 1;
	public static int iUnlockLevels = 1;
	public static int iTotalLevels = 15;

	public static int iTotalCoins = 0;
	// 1 is sound on, 0 muted: it is used as the volume.
	public static int iSoundStatus = 1;
	// The vehicle picked in the garage, from 0.
	public static int sv_icurrentCar = 0;
	public static int comingFrom = 0;
	public static string str_SceneToLoad = "";
	public static bool isShowLevelsPage = false;
	public static bool IsShowCameraInStart = false;

	// One character per vehicle, '1' when unlocked. The first vehicle is free.
	public static string strUnlockedVehicles = "100000000000000";
	public static string strUnlockedVehiclesRef = "111111111111111";

	// PlayerPrefs key of the 75% offer.
	public static string specil75car = "specil75car";

	// Per vehicle, in vehicle order: the coin price and the videos that unlock it.
	public static int[] _BuyCost = new int[] {0, 500, 1000, 1500, 2000,
	                                          2500, 3000, 3500, 4000, 4500,
	                                          5000, 5500, 6000, 6500, 7000};
	public static int[] _VideoCount = new int[] {0, 2, 2, 3, 3,
	                                             4, 4, 5, 5, 6,
	                                             6, 7, 7, 8, 8};
}

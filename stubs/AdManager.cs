// Stand-in for the ad, store and leaderboard service: each call is only logged. BuyItem answers
// unpaid, so nothing is ever bought.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public static AdManager instance;

	public enum PageType { InGame, Upgrade, LvlSelection, LC, LF }

	void Awake ()
	{
		instance = this;
	}

	public void RunActions (PageType page, int level, int value)
	{
		Debug.Log ("AdManager: RunActions " + page + " level " + level);
	}

	public void ShowMoreGames ()
	{
		Debug.Log ("AdManager: ShowMoreGames");
	}

	public void BuyItem (int itemId, bool isVehicle, GameObject button)
	{
		Debug.Log ("AdManager: BuyItem " + itemId + " not paid");
	}

	public void SubmitScore (int score)
	{
		Debug.Log ("AdManager: SubmitScore " + score);
	}
}

using UnityEngine;

/// <summary>
/// The level buttons of the garage's level-selection page.
/// </summary>
public class LevelSelectionHandler : MonoBehaviour
{
	public static LevelSelectionHandler _instance;

	// The lock over each level button, from level 1.
	public GameObject[] mg_LevelLocks;

	void Awake()
	{
		_instance = this;
	}

	/// <summary>Locks the buttons of the levels past StaticVariables.iUnlockLevels and opens the others.</summary>
	public void Check_BtnVis()
	{
		for (int i = 0; i < mg_LevelLocks.Length; i++)
		{
			mg_LevelLocks [i].SetActive (i >= StaticVariables.iUnlockLevels);
		}
	}
}

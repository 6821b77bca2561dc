using UnityEngine;

/// <summary>
/// Holds the game scene's cars, in the garage's vehicle order.
/// </summary>
public class InGameCarHandler : MonoBehaviour
{
	public static InGameCarHandler instance;

	public GameObject[] mg_Cars;

	void Awake()
	{
		instance = this;
	}

	/// <summary>The car picked in the garage.</summary>
	public GameObject GetCharSelected()
	{
		return mg_Cars [StaticVariables.sv_icurrentCar];
	}
}

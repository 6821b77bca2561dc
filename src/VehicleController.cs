using UnityEngine;

/// <summary>
/// Per-car data that the in-game pages read: where the player stands to get in, the door that
/// opens for him, and the camera presets.
/// </summary>
public class VehicleController : MonoBehaviour
{
	[System.Serializable]
	public class CameraVal
	{
		public float _fDistance;
		public float _fHeight;
	}

	// Null for a car that is entered without the walk-in.
	public Transform _carOpenPos;
	public GameObject _carDOOR;
	// 0 to 2 are the driving views, driving starting on 2. 3 frames the door.
	public CameraVal[] _cameraVal;
}

using UnityEngine;

/// <summary>
/// Turns its object about y while enabled.
/// </summary>
public class RotateObject : MonoBehaviour
{
	public float mf_Speed = 20f;

	void Update()
	{
		transform.localEulerAngles = transform.localEulerAngles + new Vector3 (0f, mf_Speed * Time.deltaTime, 0f);
	}
}

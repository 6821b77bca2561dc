using UnityEngine;

/// <summary>
/// Pulses a button while enabled, to draw a click.
/// </summary>
public class ButtonClickAnimation : MonoBehaviour
{
	public float mf_Speed = 6f;

	void Update()
	{
		transform.localScale = Vector3.one * (1f + 0.05f * Mathf.Sin (Time.time * mf_Speed));
	}
}

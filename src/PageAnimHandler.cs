using UnityEngine;

/// <summary>
/// Shows a garage page, growing it in, and hides it.
/// </summary>
public class PageAnimHandler : MonoBehaviour
{
	public float mf_TweenTime = 0.3f;

	public void Call_TweenIn()
	{
		gameObject.SetActive (true);
		transform.localScale = Vector3.zero;
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", Vector3.one, "time", mf_TweenTime, "easetype", iTween.EaseType.linear));
	}

	public void Call_TweenOut()
	{
		gameObject.SetActive (false);
	}
}

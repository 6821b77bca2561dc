using System.Collections;
using UnityEngine;

/// <summary>
/// Grows a popup page in and shrinks it out. The caller runs these as its own coroutines.
/// </summary>
public class PopUpAnimationHandler : MonoBehaviour
{
	public float mf_AnimTime = 0.3f;

	/// <summary>Grows the popup in, then sets the state, so clicks wait for the animation.</summary>
	public IEnumerator EntryAnimation(eGameState _state, float _delay = 0f)
	{
		yield return new WaitForSeconds (_delay);
		transform.localScale = Vector3.zero;
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", Vector3.one, "time", mf_AnimTime, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (mf_AnimTime);
		StaticVariables.mGameState = _state;
	}

	public IEnumerator ExitAnimation()
	{
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", Vector3.zero, "time", mf_AnimTime, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (mf_AnimTime);
		gameObject.SetActive (false);
	}
}

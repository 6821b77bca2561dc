/*
 * Plays a scene's music and effects: Awake stores the instance in Instance, OnChangeBGSound loops
 * the chosen background clip, and OnPlayEffect plays an effect clip once on the second source.
 */
using UnityEngine;

public enum eBGSoundSource
{
	GamePlay,
	Menu
}

public enum eEffectSoundSource
{
	Button,
	LevelComplete,
	LevelFail
}

/// <summary>
/// Plays the looping background music of a scene and the one-shot effects.
/// </summary>
public class SoundsHandler : MonoBehaviour
{
	public static SoundsHandler Instance;

	public AudioSource mAS_BG;
	public AudioSource mAS_Effect;

	public AudioClip mClip_GamePlay;
	public AudioClip mClip_Menu;
	public AudioClip mClip_Button;
	public AudioClip mClip_LevelComplete;
	public AudioClip mClip_LevelFail;

	void Awake()
	{
		Instance = this;
	}

	public void OnChangeBGSound(eBGSoundSource _source)
	{
		// Any value but GamePlay picks the menu clip.
		mAS_BG.clip = _source == eBGSoundSource.GamePlay ? mClip_GamePlay : mClip_Menu;
		mAS_BG.loop = true;
		mAS_BG.Play ();
	}

	public void OnPlayEffect(eEffectSoundSource _source)
	{
		// A value outside these three cases plays nothing.
		switch (_source)
		{
			case eEffectSoundSource.Button:
				mAS_Effect.PlayOneShot (mClip_Button);
				break;
			case eEffectSoundSource.LevelComplete:
				mAS_Effect.PlayOneShot (mClip_LevelComplete);
				break;
			case eEffectSoundSource.LevelFail:
				mAS_Effect.PlayOneShot (mClip_LevelFail);
				break;
		}
	}
}

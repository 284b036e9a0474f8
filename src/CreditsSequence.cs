/*
 * Plays the credits music when enabled, and on Escape raises OnCreditsClose and then destroys its
 * own object.
 */
using UnityEngine;

public class CreditsSequence : MonoBehaviour
{
	public delegate void CreditsClose();
	public event CreditsClose OnCreditsClose;

	public AudioClip creditsMusic;

	private void OnEnable()
	{
		MusicManager.Instance.PlayMusic(creditsMusic, MusicManager.Transition.FadeOutIn, 2f);
		GameController.OnEscape += CloseCredits;
	}

	private void OnDisable()
	{
		GameController.OnEscape -= CloseCredits;
	}

	public bool CloseCredits()
	{
		// Listeners run before the destroy, while this object still exists.
		if (OnCreditsClose != null) OnCreditsClose();
		Destroy(gameObject);

		return true;
	}
}

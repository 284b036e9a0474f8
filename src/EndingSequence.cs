/*
 * Runs the ending scene. It hides the UI and train, plays the ending music and lists a portrait
 * for each saved passenger. It then plays the timeline while a coroutine scrolls the list and
 * fades the bw sprites. When the timer runs out or Escape is pressed, the credits open, and
 * closing them loads the menu. Meanwhile Update scrolls the background pieces left and wraps them
 * around to form an endless strip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class EndingSequence : MonoBehaviour
{
	public PassengerDatabase database;

	private PlayableDirector director;
	private float sequenceTime;
	public GameObject creditsPrefab;
	public AudioClip endingMusic;
	public Transform content;
	public GameObject passengerTemplate;

	public Transform[] background;
	public SpriteRenderer[] bw;
	public Scrollbar scrollbar;

	private float backgroundWidth = 19.9f;

	private void OnEnable()
	{
		UI.Instance.gameObject.SetActive(false);
		Train.Instance.gameObject.SetActive(false);
		MusicManager.Instance.PlayMusic(endingMusic, MusicManager.Transition.FadeOutIn, 2f);


		director = GetComponent<PlayableDirector>();

		// Three seconds base plus half a second per saved passenger; for example, 4 passengers
		// give 3 + 4 × 0.5 = 5 seconds.
		sequenceTime = 3;
		for (int i = 0; i < Train.Instance.savedPassengers.Count; i++)
		{
			var go = Instantiate(passengerTemplate, content);
			go.GetComponent<EndingPassenger>().image.sprite = database.GetPassengerData(Train.Instance.savedPassengers[i]).Portrait;
			go.SetActive(true);
			sequenceTime += 0.5f;
		}

		GameController.OnEscape += CloseSequence;

		StartCoroutine(Sequence());
	}

	private void OnDisable()
	{
		GameController.OnEscape -= CloseSequence;
	}

	private void Update()
	{
		for (int i = 0; i < background.Length; i++)
		{
			background[i].transform.Translate(Vector2.left * Time.deltaTime * 2);

			// A piece that has passed -backgroundWidth moves to one width right of the previous
			// piece in the array. Index 0 follows the last, so pieces in array order form one
			// continuous strip.
			if (background[i].transform.position.x < -backgroundWidth)
			{
				int prevBackground;

				if (i > 0)
					prevBackground = i - 1;
				else
					prevBackground = background.Length - 1;

				background[i].transform.position = background[prevBackground].transform.position + (Vector3.right * backgroundWidth);
			}
		}
	}

	private IEnumerator Sequence()
	{
		director.Play();

		float timer = 0;
		Color startColor = Color.white;
		Color endColor = new Color(1, 1, 1, 0);

		while (timer < sequenceTime)
		{
			timer += Time.deltaTime;
			// Reaches 1 two seconds before the loop ends, and Lerp clamps above 1. With
			// sequenceTime 5, the scroll and fade finish at 3 seconds and hold for the last 2.
			float timeRatio = timer / (sequenceTime - 2);
			scrollbar.value = Mathf.Lerp(0, 1, timeRatio);

			for (int i = 0; i < bw.Length; i++)
			{
				bw[i].color = Color.Lerp(startColor, endColor, timeRatio);
			}

			yield return null;
		}

		CloseSequence();
	}

	private bool CloseSequence()
	{
		// Stops Sequence and lets go of Escape, so neither a skip nor a later Escape can lead to a
		// second CloseSequence call and a second credits instance.
		StopAllCoroutines();
		GameController.OnEscape -= CloseSequence;

		// Closing the credits fires LoadMenu, which takes the game to the menu.
		var credits = Instantiate(creditsPrefab).GetComponent<CreditsSequence>();
		credits.OnCreditsClose += LoadMenu;

		return true;
	}

	private void LoadMenu()
	{
		// Started on GameController, so the load does not run among this object's coroutines.
		GameController.Instance.StartCoroutine(GameController.Instance.LoadMenu());
	}
}

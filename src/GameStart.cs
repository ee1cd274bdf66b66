/*
 * Loads the RoomProps scene additively and waits for it. After timeBeforeFadeIn unscaled seconds
 * it clears the fade and starts the opening music and ambience.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStart : MonoBehaviour
{
	public float timeBeforeFadeIn;
	// Start is called before the first frame update
	IEnumerator Start()
    {
		AsyncOperation load = SceneManager.LoadSceneAsync("RoomProps", LoadSceneMode.Additive);
		while (!load.isDone) { yield return 0; }

		StartCoroutine(waitABitBeforeFadingIn());
	}

	IEnumerator waitABitBeforeFadingIn() {
		// Unscaled time keeps the delay counting even when Time.timeScale is zero.
		float startTime = Time.unscaledTime;

		while ((Time.unscaledTime - startTime) < timeBeforeFadeIn) { yield return null; }

		FadeCanvas.instance.setFade(false);
		AudioManager.instance.Play("music_opening");
		AudioManager.instance.Play("ambience");
    }
}

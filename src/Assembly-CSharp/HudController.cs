/*
 * Drives the HUD message text and a full-screen black background that fades by 0.01 alpha per
 * frame, taking about a hundred frames. isBlack holds the fade target, so a fade starts only when
 * that state changes, and the message methods choose which fade to request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HudController : MonoBehaviour
{
	public bool isBlack = true;
	public Text messageText;
	public Image background;
	public VictoryBackgroundController victoryBackgroundController;

	// Start is called before the first frame update
	void Start()
	{
		ShowWaiting();
	}

	public void OnLeave()
	{
		MainController.Singleton.Disconnect();
	}

	public void ShowWaiting()
	{
		messageText.text = "Waiting for the other player...";
		FadeFromBlack();
	}

	public void ShowNothing()
	{
		messageText.text = "";
		FadeFromBlack();
	}

	public void ShowMissingPlayer()
	{
		messageText.text = "The other player got disconnected!";
	}

	public void ShowVictory()
	{
		messageText.text = "Victory!";
		victoryBackgroundController.Show();
		FadeToBlack();
	}

	IEnumerator FadeOutCoroutine()
	{
		float ft = 1.0f;
		while (ft >= 0)
		{
			background.color = new Color(0, 0, 0, ft);
			yield return null;
			ft -= 0.01f;
		}
	}

	IEnumerator FadeInCoroutine()
	{
		float ft = 0;
		while (ft <= 1)
		{
			background.color = new Color(0, 0, 0, ft);
			yield return null;
			ft += 0.01f;
		}
	}

	public void FadeToBlack()
	{
		// isBlack flips as soon as the coroutine starts, not when it ends, so a second call during
		// the fade does nothing.
		if (!isBlack)
		{
			StartCoroutine("FadeInCoroutine");
			isBlack = true;
		}
	}

	public void FadeFromBlack()
	{
		if (isBlack)
		{
			StartCoroutine("FadeOutCoroutine");
			isBlack = false;
		}
	}
}

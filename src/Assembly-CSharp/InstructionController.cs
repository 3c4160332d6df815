/*
 * Fades the attached Image from transparent to opaque white in 0.01 alpha steps per frame, holds
 * it three seconds, fades it out the same way, then destroys its GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InstructionController : MonoBehaviour
{
	private Image image;
	// Start is called before the first frame update
	void Start()
	{
		image = GetComponent<Image>();
		StartCoroutine("Anim");
	}

	IEnumerator Anim()
	{
		float ft = 0f;
		while (ft <= 1.0f)
		{
			image.color = new Color(1, 1, 1, ft);
			yield return null;
			ft += 0.01f;
		}

		yield return new WaitForSeconds(3.0f);

		ft = 1.0f;
		while (ft >= 0)
		{
			image.color = new Color(1, 1, 1, ft);
			yield return null;
			ft -= 0.01f;
		}

		Destroy(gameObject);
	}
}

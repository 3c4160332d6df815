/*
 * Moves this object onto an active player each frame; with several active, the last one found
 * wins.
 */
using UnityEngine;

public class SnapToActivePlayer : MonoBehaviour
{
	void Update()
	{
		foreach(PlayerMovement pm in FindObjectsOfType<PlayerMovement>())
		{
			if(pm.isActive)
			{
				transform.position = pm.transform.position;
			}
		}
	}
}

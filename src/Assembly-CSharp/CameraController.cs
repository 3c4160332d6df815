/*
 * Makes the camera follow one player's x and y each frame.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public Transform target;

	// Update is called once per frame
	void Update()
	{
		if (target == null)
		{
			// Scans every PlayerMovement only while no target is set, and the first active one
			// becomes the target.
			foreach (PlayerMovement pm in FindObjectsOfType<PlayerMovement>())
			{
				if (pm.isActive)
				{
					target = pm.transform;
					break;
				}
			}
		}
		if (target == null)
		{
			return;
		}
		Vector3 pos = target.transform.position;
		transform.position = new Vector3(pos.x, pos.y, transform.position.z);
	}
}

using UnityEngine;

/// <summary>
/// Handles spawning.
/// </summary>
public class LevelController : MonoBehaviour
{
	public Transform[] spawns;

	/// <summary>
	/// Holds the position of the previous player controlled by the other player.
	/// </summary>
	private Vector3 previousOtherPlayerPosition;
	/// <summary>
	/// Stays -1 until Fire3 creates the second local character, then alternates between 0 and 1.
	/// </summary>
	private int local2PControlledPlayer = -1; //-1: no action yet

	public void Start()
	{
		// Exactly two spawns are expected: index 0 for the first character and index 1 for the
		// second.
		if (spawns == null || spawns.Length != 2)
		{
			Debug.LogWarning("Level controller must have two spawn points");
			return;
		}
		previousOtherPlayerPosition = spawns[1].transform.position;
	}

	// Update is called once per frame
	void Update()
	{
		PlayerMovement[] pms = FindObjectsOfType<PlayerMovement>();

		//before loading, we check if we only have a single player
		if (Input.GetButtonUp("Fire3"))
		{
			Debug.Log("adding another player");
			// Duplicates the lone character so one client can drive both; the copy appears at
			// spawns[1].
			if (pms.Length == 1)
			{
				PlayerMovement pmOriginal = pms[0];
				GameObject original = pmOriginal.gameObject;

				//move the controlled player, the one that was here before
				pmOriginal.transform.position = spawns[0].position;
				pmOriginal.isActive = true;
				PlayerMovement o = GameObject.Instantiate(original, spawns[1].transform.position, Quaternion.identity).GetComponent<PlayerMovement>();

				pms[0].SetLocal2PPlayerIndex(0);
				o.SetLocal2PPlayerIndex(1);
				local2PControlledPlayer = 0;


			}
			else
			{
				Debug.Log("there must be exactly one character before adding a new one");
			}
		}
		//otherwise, we check if we want to change from one character to another
		if (Input.GetButtonUp("Jump"))
		{
			if (pms.Length == 2 && local2PControlledPlayer != -1)
			{
				// Toggles between 0 and 1; the camera follows the character whose index matches.
				local2PControlledPlayer = 1 - local2PControlledPlayer;

				//default action: only transfer the camera
				CameraController c = FindObjectOfType<CameraController>();
				if(c !=null)
				{
					if (pms[0].GetLocal2PPlayerIndex() == local2PControlledPlayer)
					{
						c.target = pms[0].gameObject.transform;
					}
					else
					{
						c.target = pms[1].gameObject.transform;
					}
				}
			}
			else
			{
				Debug.Log("there must be exactly two characters before switching players; use Fire3 (middle click) to ad a player");
			}
		}

		if (pms.Length == 2 && local2PControlledPlayer == -1)
		{
			PlayerMovement other;
			if (pms[0].isActive)
			{
				other = pms[1];
			}
			else
			{
				other = pms[0];
			}
			Vector3 diff = other.transform.position - previousOtherPlayerPosition;
		}
	}

	/// <summary>
	/// Returns the slot of the player whose its controlled by the local client (-1 if none).
	/// </summary>
	public int GetLocal2PControlledPlayer()
	{
		return local2PControlledPlayer;
	}
}

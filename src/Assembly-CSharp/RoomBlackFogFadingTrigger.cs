using UnityEngine;

// Triggers the black fog's fading, used when a player enters that room.
public class RoomBlackFogFadingTrigger : MonoBehaviour
{
	// The black fog in this room.
	public RoomBlackFog mRoomBlackFog;

	bool triggered = false;

	/// <summary>
	/// Stay rather than enter lets a player who becomes active while inside the room still start
	/// the fade.
	/// </summary>
	void OnTriggerStay2D(Collider2D iOther)
	{
		if (this.triggered)
		{
			return;
		}

		PlayerMovement pm = iOther.GetComponent<PlayerMovement>();
		if (pm)
		{
			if (pm.isActive || !MainController.Singleton.waitAllPlayers)
			{
				this.mRoomBlackFog.FadeFog();
				this.triggered = true;
			}
		}
	}
}

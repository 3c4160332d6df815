using UnityEngine;

public class SwitchEnterTrigger : MonoBehaviour
{
	// The Ground Switch Button to trigger when a player enters it.
	public GroundSwitchButton mSwitch;

	private void OnTriggerEnter2D(Collider2D iOther)
	{
		// Any collider that enters triggers the switch once buttons may be activated.
		if (MainController.Singleton.CanActivateButtons)
		{
			mSwitch.EnterSwitch();
		}
	}
}

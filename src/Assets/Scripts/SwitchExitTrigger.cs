using UnityEngine;

public class SwitchExitTrigger : MonoBehaviour
{
      public GroundSwitchButton mSwitch;

      // Start is called before the first frame update
      void Start()
      {
   
      }

      // Update is called once per frame
      void Update()
      {
   
      }

      /// <summary>
      /// Any collider leaving this trigger releases the switch; nothing filters by object type.
      /// </summary>
      void OnTriggerExit2D(Collider2D iOther)
      {
            mSwitch.ExitSwitch();
      }

}

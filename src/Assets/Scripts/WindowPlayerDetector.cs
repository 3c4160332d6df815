using UnityEngine;

public class WindowPlayerDetector : MonoBehaviour
{
      public Window mWindow;

      // Start is called before the first frame update
      void Start()
      {

      }

      // Update is called once per frame
      void Update()
      {

      }

      /// <summary>
      /// Only active players open or close the window view. Inactive ones pass through unnoticed.
      /// </summary>
      void OnTriggerEnter2D(Collider2D iOther)
      {
            PlayerMovement  pm = iOther.GetComponent<PlayerMovement>();

            if (pm && pm.isActive)
                  mWindow.OnPlayerEnter(pm.gameObject);
      }

      void OnTriggerExit2D(Collider2D iOther)
      {
            PlayerMovement  pm = iOther.GetComponent<PlayerMovement>();
            
            if (pm && pm.isActive)
                  mWindow.OnPlayerExit();
      }
}

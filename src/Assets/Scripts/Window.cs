/*
 * Ties a window to its two rooms: when a player enters, the vision cone follows that player and is
 * shown, both rooms' fog starts reacting to the cone, and the window sound begins; leaving undoes
 * all three.
 */
using UnityEngine;

public class Window : MonoBehaviour
{
      public VIsionCone                mVisionCone;
      public RoomBlackFog              mRoom1BlackFog;
      public RoomBlackFog              mRoom2BlackFog;
      GameObject                       mPlayer;
      soundController                  soundController;
      
      // Start is called before the first frame update
      void Start()
      {
            if(!mRoom1BlackFog || !mRoom2BlackFog)
                  Debug.LogWarning("Missing room black fog field in Window script component");

            // The cone stays hidden until a player enters.
            mVisionCone.gameObject.SetActive(false);
            
            // Needs a scene object named SoundManager that carries a soundController.
            soundController = GameObject.Find("SoundManager").GetComponent<soundController>();
      }

      // Update is called once per frame
      void Update()
      {
      }

      public void OnPlayerEnter(GameObject iPlayerGameObject)
      {
            mPlayer = iPlayerGameObject;
            mRoom1BlackFog.MakeSensitiveToVisionCone();
            mRoom2BlackFog.MakeSensitiveToVisionCone();

            mVisionCone.eye = iPlayerGameObject.transform;
            mVisionCone.gameObject.SetActive(true);
            soundController.inWindow(this, mPlayer.GetComponent<PlayerMovement>());
      }

      public void OnPlayerExit()
      {
            mRoom1BlackFog.StopSensitivenessToVisionCone();
            mRoom2BlackFog.StopSensitivenessToVisionCone();

            mVisionCone.eye = null;
            mVisionCone.gameObject.SetActive(false);
            // Uses the player stored by the last OnPlayerEnter, so an exit must follow an enter.
            soundController.outWindow(this, mPlayer.GetComponent<PlayerMovement>());
      }
}

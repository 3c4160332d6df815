/*
 * Plays the looping main music on its own AudioSource and drives sounds on the AudioSources of
 * buttons, players and windows, fading them in and out with coroutines that run on this component.
 * Starting and stopping the main music is deferred: pauseMusic and restartMusic only set two
 * flags, and the next Update acts on them once. Player and window loops start at the main music's
 * current sample so they stay in time with it. winGame swaps in the victory clip at once,
 * bypassing the flags.
 */
using System.Collections;
using System.Collections.Generic;
using MLAPI;
using UnityEngine;

public class soundController : MonoBehaviour
{
      public AudioClip        mainMusic;
      
      public AudioClip        movingPlayer1;
      public AudioClip        movingPlayer2;
      
      public AudioClip        windowSound;
      
      public AudioClip     buttonOnSound;
      public AudioClip     buttonOffSound;

      public AudioClip     victory;

      public float         fadeTimeMain;
      public float         mainVolume;
      
      public float         windowVolume;
      
      public float         fadeTimePlayer;
      public float         playerVolume;
      
      public float         effectVolume;

      private AudioSource  m_src;
      /// <summary>
      /// Holds the wanted main-music state; m_toggleChange marks that Update has not yet applied
      /// it.
      /// </summary>
      private bool         m_play;
      private bool         m_toggleChange;

      void Start()
      {
            m_src = GetComponent<AudioSource>();
            
            m_src.clip = mainMusic;
            m_src.volume = mainVolume;
            m_src.loop = true;
            
            m_play = true;
            // The change is pending from the start, so the first Update fades the music in.
            m_toggleChange = true;
      }

      void Update()
      {
            // fade the src in or out in the scene
            if (m_play && m_toggleChange){
                  StartCoroutine(FadeIn(m_src, fadeTimeMain, mainVolume));

                  m_toggleChange = false;
            }
            
            // immediately stop the src
            if (!m_play && m_toggleChange){
                  m_src.Stop();
                  
                  m_toggleChange = false;
            }
            
      }

      /// <summary>
      /// Raises the volume by targetVolume*deltaTime/fadeTime each frame, so it reaches the target
      /// after about fadeTime seconds: with target 0.5, fadeTime 2 and deltaTime 0.02, each frame
      /// adds 0.005, for 100 frames. The last step may overshoot the target by up to one step.
      /// </summary>
      IEnumerator FadeIn(AudioSource audioSource, float fadeTime, float targetVolume) {
            audioSource.volume = 0;
            audioSource.Play();
            while ( audioSource != null && audioSource.volume < targetVolume ) {
                  if ( audioSource != null ) {
                        audioSource.volume += targetVolume* Time.deltaTime / fadeTime;
                  } else {
                        yield break;
                  }
                  yield return null;
            }
      }

      /// <summary>
      /// Takes a fixed share of the starting volume off each frame so the volume hits zero in about
      /// fadeTime seconds, then stops the source; isPlaying stays true until then.
      /// </summary>
      IEnumerator FadeOut(AudioSource audioSource, float fadeTime) {
            float startVolume = audioSource.volume;
            while ( audioSource != null && audioSource.volume > 0 ) {
                  if ( audioSource != null ) {
                        audioSource.volume -= startVolume * Time.deltaTime / fadeTime;
                  } else {
                        yield break;
                  }
                  yield return null;
            }
            if ( audioSource != null ) {
                  audioSource.Stop();
            }
      }

      /* Calls or bool change */

      public void pauseMusic()
      {
            m_toggleChange = true;
            m_play = false;
      }

      public void restartMusic()
      {
            m_toggleChange = true;
            m_play = true;
            // The clip is reset because winGame may have replaced it; playback restarts at the
            // next Update.
            m_src.clip = mainMusic;
            m_src.loop = true;
            Debug.Log("Music restarted");
      }

      public void winGame()
      {
            m_src.Stop();
            
            m_src.clip = victory;
            m_src.loop = false;
            m_src.Play();
            Debug.Log("Win !!");
      }

      public void buttonOn(GroundSwitchButton caller)
      {
            AudioSource   src = caller.GetComponent<AudioSource>();
            
            if(src == null)
                  return;
            src.volume = effectVolume;
            src.PlayOneShot(buttonOnSound);
      }

      public void buttonOff(GroundSwitchButton caller)
      {
            AudioSource   src = caller.GetComponent<AudioSource>();
            
            if(src == null)
                  return;
            src.volume = effectVolume;
            src.PlayOneShot(buttonOffSound);
      }

      public void isMoving(PlayerMovement caller, bool moving){
            AudioSource   src = caller.GetComponent<AudioSource>();
            
            if(src == null)
                  return;
            
            // Starts only when the source is idle, so repeated calls while moving don't restart
            // the clip.
            if(!src.isPlaying & moving){
                  // Role 1 gets movingPlayer2; every other role gets movingPlayer1.
                  if(caller.role.Value == 1){
                        src.clip = movingPlayer2;
                  } else 
                  {
                        src.clip = movingPlayer1;
                        
                  }
                  
                  // synced with the main music
                  src.timeSamples = Mathf.Clamp(m_src.timeSamples, 0, src.clip.samples - 1 );

                  // Playback starts from the sample set just above, clamped to the clip's last
                  // sample: main music at sample 500000 and a 300000-sample clip give 299999.
                  StartCoroutine(FadeIn(src, fadeTimePlayer, playerVolume));
            }

            if(src.isPlaying && !moving)
            {
                  StartCoroutine(FadeOut(src, fadeTimePlayer));
            }
      }


      public void inWindow(Window caller, PlayerMovement player){
            AudioSource   src = caller.GetComponent<AudioSource>();
            
            if(src == null)
                  return;

            // Only an active player starts the loop, and only if it is not already sounding.
            if(player.isActive & !src.isPlaying)
            {
                  src.clip = windowSound;
                  src.loop = true;
                  
                  // synced with the main music
                  src.timeSamples = Mathf.Clamp(m_src.timeSamples, 0, src.clip.samples - 1 );
                  
                  StartCoroutine(FadeIn(src, fadeTimePlayer, windowVolume));
            }
      }

      public void outWindow(Window caller, PlayerMovement player){
            AudioSource   src = caller.GetComponent<AudioSource>();
            
            if(src == null)
                  return;

            if(player.isActive & src.isPlaying){
                  StartCoroutine(FadeOut(src, fadeTimePlayer));
            }
      }
}

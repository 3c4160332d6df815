/*
 * Keeps an Image fully transparent from Start; when Show is called, its alpha fades up, holds for
 * two seconds, then fades back down.
 */
using UnityEngine;
using UnityEngine.UI;

public class VictoryBackgroundController : MonoBehaviour
{
      Image     image;
      // Start is called before the first frame update
      void Start()
      {
            image = GetComponent<Image>();
            image.color = new Color(1, 1, 1, 0);
      }

      public void Show()
      {
            StartCoroutine("Anim");
      }

      System.Collections.IEnumerator Anim()
      {
            float         ft = 0.0f;
            
            // Alpha moves 0.02 per frame, not per second, so each fade lasts about 50 frames
            // whatever the frame rate.
            while (ft <= 1.0f)
            {
                  image.color = new Color(1, 1, 1, ft);
                  yield return null;
                  ft += 0.02f;
            }

            yield return new WaitForSeconds(2f);

            ft = 1.0f;

            while (ft >= 0.0f)
            {
                  image.color = new Color(1, 1, 1, ft);
                  yield return null;
                  ft -= 0.02f;
            }
      }
}

using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class YukleniyorVideoGosterici : MonoBehaviour
{
   public RawImage image;
    public VideoPlayer player;

    public void VideoBaslasin(){
        StartCoroutine(VideoOynat());
    }

    /// <summary>
    /// The loop waits at most one second before playing, whether or not preparation has finished.
    /// </summary>
    IEnumerator VideoOynat(){
        player.Prepare();
        WaitForSeconds waitTime = new WaitForSeconds(1f);


        while (player.isPrepared == false)
        {
            yield return waitTime;
            break;
        }

         image.texture = player.texture;
        player.Play();
    }

    /// <summary>
    /// Prepares again right after stopping so the next start has less to wait for.
    /// </summary>
    public void Dur(){
        player.Stop();
        player.Prepare();
    }
}

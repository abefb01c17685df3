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
    /// The picture is taken again once the video is prepared, since there is none before.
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
        yield return new WaitUntil(() => player.isPrepared);
        image.texture = player.texture;
    }

    /// <summary>
    /// Prepares again right after stopping so the next start has less to wait for.
    /// </summary>
    public void Dur(){
        player.Stop();
        player.Prepare();
    }
}

/*
 * Drives three car audio sources. CarJump pauses all of them. CarDown plays the start clip on the
 * first landing after ResetMusic and the move clip on later landings. PlayCarPiaoYi and
 * StopCarPiaoYi start and stop the third source.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public AudioSource clip_start;
    public AudioSource clip_move;
    public AudioSource clip_piaoyi;

    // Start is called before the first frame update
    void Start()
    {

    }
    bool PlayStart = false;

    public void ResetMusic()
    {
        PlayStart = false;
    }


    public void CarJump()
    {
        clip_move.Pause();
        clip_start.Pause();
        clip_piaoyi.Pause();
    }
    public void CarDown()
    {
        if (!PlayStart)
        {
            // PlayStart flips only when the start clip really begins, so a landing while it is
            // still playing retries on the next landing.
            if (!clip_start.isPlaying)
            {
                clip_start.Play();
                PlayStart = true;
            }
        }
        else
        {
            if (!clip_move.isPlaying)
            {
                clip_move.Play();
            }
        }
    }

    public void PlayCarPiaoYi()
    {
        if (clip_piaoyi.isPlaying)
            return;

        clip_piaoyi.Play();
    }
    public void StopCarPiaoYi()
    {
        clip_piaoyi.Stop();
    }


}

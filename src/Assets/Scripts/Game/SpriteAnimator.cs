/*
 * While playing, Update adds the elapsed time and, once it reaches FrameTime, resets the timer and
 * shows the next frame, wrapping to 0. Stopping returns to frame 0 at once.
 */
using UnityEngine;

// Walking frames on the SpriteRenderer.
public class SpriteAnimator : MonoBehaviour
{
    public Sprite[] WalkingFrames;
    public float FrameTime = 0.1f;
    bool playing;
    float timer;
    int frame;

    public void PlayWalkingAnimation()
    {
        playing = true;
    }

    public void StopWalkingAnimation()
    {
        playing = false;
        frame = 0;
        GetComponent<SpriteRenderer>().sprite = WalkingFrames[0];
    }

    void Update()
    {
        if (!playing)
            return;
        timer += Time.deltaTime;
        if (timer < FrameTime)
            return;
        timer = 0f;
        frame = (frame + 1) % WalkingFrames.Length;
        GetComponent<SpriteRenderer>().sprite = WalkingFrames[frame];
    }
}

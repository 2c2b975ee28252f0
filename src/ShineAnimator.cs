/*
 * Loops a shine image forever: after the delay it fades in, holds, fades out and starts again.
 * Small random additions to the fade and hold times, under 0.1 and 0.5 seconds, keep several
 * shines from blinking together.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShineAnimator : MonoBehaviour
{
    public Image shine;

    public float delay = 1;
    private float animationTime = 0.3f;
    private float stayTime = 0.3f;

    private void Start()
    {
        // A zero-length fade hides the image at once, before the sequence starts.
        shine.DOFade(0, 0);
        animationTime += Random.Range(0.01f, 0.1f);
        stayTime += Random.Range(0, 0.5f);
        Sequence blinkSequence = DOTween.Sequence();
        blinkSequence.AppendInterval(delay);
        blinkSequence.Append(shine.DOFade(1, animationTime));
        blinkSequence.AppendInterval(stayTime);
        blinkSequence.Append(shine.DOFade(0, animationTime));
        // A loop count of -1 repeats the whole sequence, initial delay included, without end.
        blinkSequence.SetLoops(-1);
        blinkSequence.Play();
    }

    // Update is called once per frame
    private void Update()
    {
    }
}

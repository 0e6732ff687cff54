/*
 * Builds a DOTween sequence that rises to y 2 while rotating and then squashes the y scale, with a
 * relative x move of 4 inserted at time 0 over the whole length.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    private void Start()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(target.DOMoveY(2, 1));                          // 1 sec
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));    // 1 sec
        mySequence.Append(target.DOScaleY(0.2f, 1));                      // 1 sec
        // Duration() is read at this point, when it is 2 seconds, so the x move spans both steps;
        // four yoyo loops then play forward, back, forward and back.
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
        mySequence.SetLoops(4, LoopType.Yoyo);
    }
}

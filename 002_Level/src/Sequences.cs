/*
 * Plays a sequence on the target: it rises and turns together, then flattens, while a 4-unit
 * sideways move spans the whole sequence, which then runs four times as a yoyo.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(target.DOMoveY(2f, 1f));
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1f));
        mySequence.Append(target.DOScaleY(0.2f, 1f));
        // Duration() is read after both appends, so here the sideways move lasts 2 seconds.
        mySequence.Insert(0f, target.DOMoveX(4, mySequence.Duration()).SetRelative());
        mySequence.SetLoops(4, LoopType.Yoyo);
    }
}

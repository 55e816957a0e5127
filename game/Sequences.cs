/*
 * Plays a DOTween sequence on target: rise and turn together, then flatten, with a relative 4-unit
 * X move over the whole sequence, played forward and back four times.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

public class Sequences : MonoBehaviour {

    public Transform target;
	// Use this for initialization
	void Start () {
        
        Sequence tweenSeq = DOTween.Sequence();

        // Duration() is read after the first three calls in the chain have run, giving 2 seconds,
        // so the X move inserted at 0 spans the full sequence.
        tweenSeq.Append(target.DOMoveY(2, 1))
            .Join(target.DORotate(new Vector3(0, 135, 0), 1))
            .Append(target.DOScaleY(0.2f, 1))
            .Insert(0, target.DOMoveX(4, tweenSeq.Duration()).SetRelative())
            .SetLoops(4, LoopType.Yoyo);

    }

}

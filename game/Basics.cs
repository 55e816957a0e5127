/*
 * Initializes DOTween on start and moves cube A back and forth without end.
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

public class Basics : MonoBehaviour {

    public Transform cubeA, cubeB;
	// Use this for initialization
	void Start () {
        // Recycling off, safe mode on, and only errors logged.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        // SetRelative makes the target an offset from the start point; -1 loops repeat forever,
        // and Yoyo reverses each pass.
        cubeA.DOMove(new Vector3(-1, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }

}

using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    private void Start()
    {
        // Recycling off, safe mode on, and only errors are logged.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        
        // TweenA = move the cube along a relative path
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // TweenB = move the cube diagonally with a generic tween.
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}

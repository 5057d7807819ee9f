/*
 * Each time the object is enabled, LeanTween fades its alpha to fully opaque over 2 seconds.
 */
using UnityEngine;

public class ZFlyAnimator : MonoBehaviour
{
    public RectTransform canvasRect;
    Vector3 currentPosition;
    public LeanTweenType tweenType = LeanTweenType.easeInOutCubic;
    public FLYANIMTYPE flyAnimType = FLYANIMTYPE.FLYFROMTOP;
    public float duration = 1f;
    public float moveValue = 2f;

    void OnEnable()
    {
        LeanTween.alpha(this.gameObject, 1f, 2f);
    }

    void Update()
    {

    }
}

/*
 * From Start, LeanTween ping-pongs the object's alpha toward alphavalue and back forever.
 */
using UnityEngine;

public class ZBlinker : MonoBehaviour
{
    public float alphavalue;
    public float duration = 1;

    void Start()
    {
        Alpha();
    }
    void Alpha()
    {
        LeanTween.alpha(gameObject, alphavalue, duration).setLoopPingPong();
    }
}

using UnityEngine;

public class ZEnemyScaler : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Y scale ping-pongs to 0.6 and back every 0.5 s, forever.
        LeanTween.scaleY(this.gameObject, 0.6f, 0.5f).setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Once MakeSpin is called, turns its own object about z to 180 and then 360 degrees, one second
 * each with a one-second pause between, repeating forever through chained LeanTween callbacks.
 */
using UnityEngine;

public class PlatformSpinning : MonoBehaviour
{

    public GameObject m_objectToSpin;
    public Vector3 m_vectorReset;

    void OnEnable()
    {
        
    }

    public void MakeSpin()
    {
        Rotate180();
    }

    private void Rotate180()
    {
        LeanTween.rotateLocal(this.gameObject, new Vector3(0f, 0f, 180f), 1f).setOnComplete(Pause1);
    }

    private void Pause1()
    {
        LeanTween.delayedCall(1f, Rotate360);
    }

    private void Rotate360()
    {
        LeanTween.rotateLocal(this.gameObject, new Vector3(0f, 0f, 360f), 1f).setOnComplete(Pause2);
    }


    private void Pause2()
    {
        LeanTween.delayedCall(1f, Rotate180);
    }
}

/*
 * When a live ring reaches this trigger, it marks the ring as missed and ends the run through
 * GameScene.
 */
using UnityEngine;

public class ArrowMissChecker : MonoBehaviour
{

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<Rings>())
        {
            if (other.gameObject.GetComponent<Rings>().isAlive == false)
            {
                return;
            }

            other.gameObject.GetComponent<Rings>().Miss();


            GameScene.instance.Die();
        }

    }
}

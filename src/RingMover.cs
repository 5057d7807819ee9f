/*
 * Trigger that starts the linked ring moving when the player enters it.
 */
using UnityEngine;

public class RingMover : MonoBehaviour
{
    public Rings rings;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<PlayerArrow>())
        {
            rings.StartMoving();
        }
    }
}

/*
 * When the player enters this trigger, waits two seconds through LeanTween and then moves the
 * parallaxStart object onto the linked nextFloor's position.
 */
using UnityEngine;

public class ParallaxFloor : MonoBehaviour
{

    [SerializeField] private ParallaxFloor nextFloor;
    [SerializeField] private GameObject parallaxStart;
    [SerializeField] private GameObject parallaxEnd;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<PlayerArrow>())
        {
            Debug.Log("PlayerHit");
            LeanTween.delayedCall(2, () =>
            {
                Debug.Log("SwapuDes");
                parallaxStart.transform.position = nextFloor.transform.position;
            });
        }
    }
}

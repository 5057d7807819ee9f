/*
 * Slides this object's local position backward by parallaxSpeed each frame while moving, starting
 * as soon as it wakes; Reset puts it back where it woke and stops it.
 */
using UnityEngine;

public class Parallex : MonoBehaviour
{

    public Vector3 parallaxSpeed;

    private Vector3 initialPosition;
    private bool isMoving;

    void Awake()
    {
        initialPosition = transform.localPosition;
        StartParallax();
    }

    // Update is called once per frame
	void Update ()
    {
        if (isMoving)
        {
            // Scaled by frame time, so the speed is in units per second; for example (2,0,0) moves
            // x left by 2 each second.
            this.transform.localPosition -= parallaxSpeed * Time.deltaTime;
        }
	}

    public void StartParallax()
    {
        isMoving = true;
    }

    public void StopParallax()
    {
        isMoving = false;
    }

    public void Reset()
    {
        transform.localPosition = initialPosition;
        isMoving = false;
    }


}

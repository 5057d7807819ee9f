/*
 * Turns the circle collider on only while the rigidbody moves downward, and pushes the ball
 * rightward every frame after Curve until Reset clears it. Touching an object tagged "Die" ends
 * the run.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    bool m_isCurve = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so the collider switches back off as soon as vertical velocity
        // turns zero or upward.
        if (GetComponent<Rigidbody2D>().velocity.y < 0)
        {
            GetComponent<CircleCollider2D>().enabled = true;
        }

        else
        {
            GetComponent<CircleCollider2D>().enabled = false;
        }

        if (m_isCurve)
        {
            // Scaling by frame time makes the push about 600 force units per second, whatever the
            // frame rate.
            GetComponent<Rigidbody2D>().AddForce(new Vector3(600 * Time.deltaTime, 0));
        }
    }

    public void Reset()
    {
        m_isCurve = false;
    }

    public void Curve()
    {
        m_isCurve = true;
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Die")
        {
            GameScene.instance.Die();
        }
    }
}

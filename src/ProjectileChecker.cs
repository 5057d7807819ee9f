using UnityEngine;

public class ProjectileChecker : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}
    void OnCollisionEnter2D(Collision2D coll)
    {
        //Result Screen Says Invincible To Projectiles be it From Switches

        if (GameScene.instance.m_eState == GAME_STATE.RESULTS) return;

        if (coll.gameObject.tag == "Die")
        {
            GameScene.instance.Die();
            // Disabling the collider and making the body kinematic stops further hits from calling
            // Die again.
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Rigidbody2D>().isKinematic = true;
        }
    }
}

using UnityEngine;

public class PoleActivationChecker : MonoBehaviour
{
	public PoleObject m_scriptPole;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnTriggerEnter2D(Collider2D coll)
	{	
		// Only objects tagged Player trigger the pole; Activate itself ignores repeat calls.
		if (coll.gameObject.tag == "Player")
		{
			m_scriptPole.Activate();
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

public class WaterBottleChecker : MonoBehaviour
{
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// A platform further on sets isFlipped to 2 and records the platform in m_lastTouched. Any
    /// other platform ends the run.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.GetComponent<PlatformObject>())
		{
			if (coll.gameObject.GetComponent<PlatformObject>().currentNumber > GameScene.instance.GetLevel())
			{
				WaterBottle.Instance.m_lastTouched = coll.gameObject;
				WaterBottle.Instance.isFlipped = 2;
				Debug.Log("Flip 2 Checker");
			}
			else
			{
				GameScene.instance.Die();
				Debug.Log("Flip 0 CHecker");
			}
		}
	}
	
	void OnCollisionExit2D(Collision2D coll)
    {
		
	}
}

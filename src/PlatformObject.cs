using UnityEngine;

public class PlatformObject : MonoBehaviour
{
    public GameObject spawnArea;
    
    public int currentNumber;

    public bool isHeightLock = false;
    /// <summary>
    /// Target height used when isHeightLock is set.
    /// </summary>
    public float defaultHeight; //Height To Go To

    /// <summary>
    /// Starts READY; the field name says moving but it holds a MOVESTATES value.
    /// </summary>
    public MOVESTATES isMoving = MOVESTATES.READY;


	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
       
	}
}

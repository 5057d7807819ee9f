/*
 * Shakes the camera. DoShake saves the pose and sets the intensity to 0.05. Update jitters
 * position and rotation, lowering the intensity by 0.01 each frame, so the shake lasts about five
 * frames whatever the frame rate. The saved pose is then restored once.
 */
using UnityEngine;

public class ZCameraMgr : MonoBehaviour
{
	public static ZCameraMgr instance;

	public bool Shaking;
	private float ShakeDecay;
	private float ShakeIntensity;
	private Vector3 OriginalPos;
	private Quaternion OriginalRot;

	void Start()
	{
		instance = this;
		Shaking = false;
	}

	void Update() 
	{
		if (ShakeIntensity > 0)
		{
			transform.position = OriginalPos + Random.insideUnitSphere * ShakeIntensity;
			transform.rotation = new Quaternion(
				OriginalRot.x + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
				OriginalRot.y + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
				OriginalRot.z + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
				OriginalRot.w + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f);
			// The decay is per frame, not per second.
			ShakeIntensity -= ShakeDecay;
		}
		else if (Shaking)
		{
			Shaking = false;
			transform.position = OriginalPos;
			transform.rotation = OriginalRot;
		}
	}

	public void DoShake()
	{
		// A call made mid-shake keeps the pose from before the shake as the pose to restore.
		if (!Shaking)
		{
			OriginalPos = transform.position;
			OriginalRot = transform.rotation;
		}
		ShakeIntensity = 0.05f;
		ShakeDecay = 0.01f;
		Shaking = true;
	}
}

/*
 * Drives the flipped bottle's rigidbody and decides each frame whether it has landed, scored or
 * died. isFlipped acts as a state: Reset sets 0 and makes the body kinematic, Flip sets 1 and
 * hands the body to physics, a hit on a platform numbered above the current level sets 2 and
 * records it in m_lastTouched, and deaths set 3. While in state 2, Update applies mode- and
 * level-specific limits on spin and angle before calling Land, or ReverseLand in mode 11. Land
 * requires the bottle to be over m_lastTouched, then scores, which resets the bottle, and tweens
 * it upright. Lava deaths come from tagged collisions or, in mode 14, from closeness to
 * m_objectDie.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterBottle : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last bottle to wake is the one that checker scripts write to.
	/// </summary>
	public static WaterBottle 	Instance;

	/// <summary>
	/// 0 after Reset, 1 after Flip, 2 after touching a further platform, 3 after a death.
	/// </summary>
	public int 					isFlipped;
	public int 					isGrounded;
	public int 					isScoreGrounded;
	public AudioClip			m_audioHit;
	public AudioClip			m_audioDieBurn;
	public float 				m_angularVelocity;
	public GameObject 			m_objectSmokeParticle;
	public GameObject 			m_objectDie;
	public GameObject 			m_lastTouched;
	
	/// <summary>
	/// Set only by checkIfFullFlip in mode 13 and cleared only by Reset. Once set, it stays true
	/// for the rest of the flip.
	/// </summary>
	private bool isFullFlip;

	void Awake()
	{
		Instance 			= this;
	}

	bool isNotMoving()
	{
		// Also copies the spin into m_angularVelocity. Spin strictly between -0.5 and 0.5 degrees
		// per second counts as still.
		m_angularVelocity = GetComponent<Rigidbody2D>().angularVelocity;
		if (GetComponent<Rigidbody2D>().angularVelocity < 0.5f 
			&& GetComponent<Rigidbody2D>().angularVelocity > -0.5f)
		{
			return true;
		}

		return false;
	}

	bool isUpright()
	{
		// eulerAngles.z lies in [0, 360), so both ends are tested: 0.5 or 359.5 pass, 5 fails.
		if (this.transform.eulerAngles.z <= 1 || this.transform.eulerAngles.z >= 359)
		{
			return true;
		}

		return false;
	}

	void checkIfFullFlip()
	{
		// The bottle counts as turned over when z is in [150, 210], within 30 degrees of upside
		// down.
		if (this.transform.eulerAngles.z >= 150)
		{
			if (this.transform.eulerAngles.z <= 210)
			{
				isFullFlip = true;
			}
		}
	}

	void Update()
	{
		if (GameScene.instance.GetMode() == 13)
		{
			checkIfFullFlip();
		}

		// Branches are tried in order and the first match wins. The spin tests sit inside the
		// else-if conditions, so a faster spin falls through to a looser branch. For example, at
		// level 50 with spin 30, the first two level branches fail and the last one lands if the
		// angle is within 20 degrees.
		if (isFlipped == 2)
		{
			if (GameScene.instance.GetMode() == 7)
			{
				if (GetComponent<Rigidbody2D>().angularVelocity < 5f
				&& GetComponent<Rigidbody2D>().angularVelocity > -5f)
				{
					// A z below 10 or above 350 means within 10 degrees of upright.
					if (this.transform.localEulerAngles.z < 10 || this.transform.localEulerAngles.z > 350)
					{
						Land();
					}
				}
			}
			else if (GameScene.instance.GetMode() == 11)
			{
				if (GetComponent<Rigidbody2D>().angularVelocity < 5f
				&& GetComponent<Rigidbody2D>().angularVelocity > -5f)
				{
					if (this.transform.localEulerAngles.z < 10 || this.transform.localEulerAngles.z > 350)
					{
						Land();
					}
					// Mode 11 also scores when the bottle rests within 10 degrees of upside down.
					if (this.transform.localEulerAngles.z < 190)
					{
						if (this.transform.localEulerAngles.z > 170)
						{
							ReverseLand();
						}
					}
				}
			}
			else if (GameScene.instance.GetMode() == 10)
			{
				// Mode 10 checks only the angle and places no limit on spin.
				if (this.transform.localEulerAngles.z < 20 || this.transform.localEulerAngles.z > 340)
				{
					Land();
				}
			}
			else if (GameScene.instance.GetMode() == 12)
			{
				if (GetComponent<Rigidbody2D>().angularVelocity < 100f
				&& GetComponent<Rigidbody2D>().angularVelocity > -100f)
				{
					if (this.transform.localEulerAngles.z < 20 || this.transform.localEulerAngles.z > 340)
					{
						Land();
					}
				}
			}
			else if (GameScene.instance.GetMode() == 13)
			{
				if (isNotMoving())
				{
					if (isUpright() && isFullFlip)
					{
						Land();
					}
					else
					{
						// In mode 13, once the spin settles, anything but upright after a full
						// flip ends the run. Setting state 3 stops the state-2 checks on later
						// frames.
						GameScene.instance.Die();
						isFlipped = 3;
					}
				}
			}
			else if (GameScene.instance.GetMode() == 14)
			{
				if (GetComponent<Rigidbody2D>().angularVelocity < 100f
				&& GetComponent<Rigidbody2D>().angularVelocity > -100f)
				{
					if (this.transform.localEulerAngles.z < 10 || this.transform.localEulerAngles.z > 350)
					{
						Land();
					}
				}
			}
			else if (GameScene.instance.GetLevel() > 40
				&& GetComponent<Rigidbody2D>().angularVelocity < 5f
				&& GetComponent<Rigidbody2D>().angularVelocity > -5f)
			{
				if (this.transform.localEulerAngles.z < 20 || this.transform.localEulerAngles.z > 340)
				{
					Land();
				}
			}
			else if (GameScene.instance.GetLevel() > 7
				&& GetComponent<Rigidbody2D>().angularVelocity < 10f 
				&& GetComponent<Rigidbody2D>().angularVelocity > -10f)
			{
				if (this.transform.localEulerAngles.z < 20 || this.transform.localEulerAngles.z > 340)
				{
					Land();
				}
			}
			else if (GetComponent<Rigidbody2D>().angularVelocity < 60f 
				&& GetComponent<Rigidbody2D>().angularVelocity > -60f)
			{
				if (this.transform.localEulerAngles.z < 20 || this.transform.localEulerAngles.z > 340)
				{
					Land();
				}
			}
		}

		if (GameScene.instance.GetCurrentMode() == 14)
		{
			// The state-3 guard keeps Die and the burn sound from repeating every frame after the
			// first death.
			if (isFlipped != 3 && isNearLava())
			{
				GameScene.instance.Die();
				isFlipped = 3;
				ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioDieBurn);

				// The bottle sinks 2 units over 0.5 s, and the smoke is placed 2 units below it.
				LeanTween.moveLocalY (this.gameObject, this.transform.localPosition.y - 2f, 0.5f);

				m_objectSmokeParticle.gameObject.SetActive(true);
				m_objectSmokeParticle.transform.localPosition = this.transform.localPosition - new Vector3(0, 2f, 0);
			}
		}
	}


	public bool isWithinBounds()
	{
		if(m_lastTouched == null)
			return false;
		
		// The box starts as a 1-unit cube at the bottle and grows to cover every BoxCollider2D on
		// the platform. The left and right edges are then measured around the platform's x.
		// Example: bottle at x 0, platform at x 3 with a collider from 2 to 4 gives a box from
		// -0.5 to 4 with extent 2.25. The range is then 0.75 to 5.25, so the bottle is outside.
		Bounds boxBounds = new Bounds(this.transform.position, Vector3.one);
		//ADD ALL BOXES INSIDE LASTTOUCHED
		BoxCollider2D[] colliders = m_lastTouched.GetComponents<BoxCollider2D>();
		for(int i = 0; i < colliders.Length; i++)
		{
			boxBounds.Encapsulate(colliders[i].bounds);
		}

		float bPositionX = m_lastTouched.transform.position.x;
		float localBLeftX = bPositionX - boxBounds.extents.x;
		float localBRightX = bPositionX + boxBounds.extents.x;

		//Check if Within X Boundries and above the platform
		if(this.transform.position.x > localBLeftX && this.transform.position.x < localBRightX)
		{
			// Height is compared pivot to pivot, not against the collider top.
			if(this.transform.position.y > m_lastTouched.transform.position.y)
			{
				return true;
			}
		}
			
		return false;
	}

	public bool isNearLava()
	{
		float bottleY = transform.position.y;
		// The lava's top is its collider centre plus half its height. The bottle counts as near
		// when its pivot is no more than 2 units above that top, or anywhere below it.
		float lavaY = m_objectDie.transform.position.y + m_objectDie.GetComponent<BoxCollider2D>().bounds.extents.y;

		if (lavaY + 2 >= bottleY)
		{
			return true;
		}
		return false;
	}

	public void Score()
	{
		GameScene.instance.Score(1);
		// Reset makes the body kinematic, clears the flip state and cancels tweens on this object.
		Instance.Reset();
	}

	public void CheckScore()
	{

	}

	public void ReverseLand()
	{
		// Landings are ignored once the results state is showing.
		if (GameScene.instance.m_eState == GAME_STATE.RESULTS)
		{
			return;
		}

		// Unlike Land, this path skips the bounds check.
		Score();

		GetComponent<Rigidbody2D>().angularVelocity = 0f;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		LeanTween.rotateLocal(this.gameObject, new Vector3(0, 0, 180), 0.2f);
	}

	public void Land()
	{
		if (GameScene.instance.m_eState == GAME_STATE.RESULTS)
		{
			return;
		}

		if (!isWithinBounds())
		{
			return;
		}

		if (GameScene.instance.GetCurrentMode() == 15)
		{
			// In mode 15 the bottle is parented to the platform so it moves with it. Landing on
			// the platform whose name matches the spinner's current one ends the run.
			this.transform.parent = m_lastTouched.transform;

			if (FidgetSpinnerPlatform.instance().GetCurrentPlatformName() == m_lastTouched.name)
			{
				GameScene.instance.Die();
				isFlipped = 3;
				return;
			}

			// A score of 3 or less counts as early: 3 gives true, 4 gives false.
			bool isEarlyScore = GameScene.instance.GetScore() > 3 ? false : true;
			FidgetSpinnerPlatform.instance().BottleLanded(m_lastTouched.name, isEarlyScore);
		}

		// Score runs first because the Reset inside it cancels this object's tweens. A rotate
		// tween started before it would be cancelled.
		Score();
		GetComponent<Rigidbody2D>().angularVelocity = 0f;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		LeanTween.rotateLocal(this.gameObject, new Vector3(0, 0, 0), 0.2f);
	}

	public void Flip()
	{
		isFlipped = 1;
		GetComponent<Rigidbody2D>().isKinematic = false;
		// The box collider stays off for the first 0.2 s after launch, then the delayed call turns
		// it back on.
		GetComponent<BoxCollider2D>().enabled = false;

		LeanTween.delayedCall(0.2f, EnableColliders);
	}

	private void EnableColliders()
	{
		GetComponent<BoxCollider2D>().enabled = true;
	}

	public void Reset()
	{
		LeanTween.cancel(this.gameObject);

		// The centre of mass is set 0.5 below the pivot on every reset.
		GetComponent<Rigidbody2D>().centerOfMass = new Vector2 (0, -0.5f);
		ZSingleton<ZAudioMgr>.Instance.StopSFX(m_audioDieBurn);
		m_objectSmokeParticle.gameObject.SetActive(false);

		isFlipped = 0;
		GetComponent<Rigidbody2D>().isKinematic = true;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<Rigidbody2D>().angularVelocity = 0f;

		isFullFlip = false;
	}

	public void SetGravity(float gravityValue)
	{
		GetComponent<Rigidbody2D>().gravityScale = gravityValue;
		// A gravity of exactly 8 gets angular drag 1, and any other value gets 0.4. A later
		// SetAngularDrag call overrides either.
		if (gravityValue == 8)
		{
			GetComponent<Rigidbody2D>().angularDrag = 1f;
		}
		else
		{
			GetComponent<Rigidbody2D>().angularDrag = 0.4f;
		}
	}

	public void SetAngularDrag(float value)
	{
		GetComponent<Rigidbody2D>().angularDrag = value;
	}

	void OnCollisionEnter2D(Collision2D coll)
    {
		if (GameScene.instance.GetCurrentMode() == 14)
		{
			// In mode 14, touching anything while within 60 degrees of upright snaps the rotation
			// to 0 and leaves a small spin of 5.
			if (this.transform.localEulerAngles.z < 60 || this.transform.localEulerAngles.z > 300)
			{
				GetComponent<Rigidbody2D>().angularVelocity = 5f;

				this.transform.localEulerAngles = new Vector3(0, 0, 0);
			}
		}

		if (coll.gameObject.tag == "Die")
		{
			GameScene.instance.Die();
			isFlipped = 3;
		}
		
		if (coll.gameObject.tag == "Lava")
		{
			GameScene.instance.Die();
			isFlipped = 3;
			ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioDieBurn);
			LeanTween.moveLocalY (this.gameObject, this.transform.localPosition.y - 2f, 0.5f);

			m_objectSmokeParticle.gameObject.SetActive(true);
			m_objectSmokeParticle.transform.localPosition = this.transform.localPosition - new Vector3(0, 2f, 0);
		}
		else if (isFlipped == 1 && coll.gameObject.GetComponent<PlatformObject>())
		{
			// Platform contacts count only in state 1. A platform numbered above the current level
			// becomes m_lastTouched. The current or an earlier platform ends the run.
			if (coll.gameObject.GetComponent<PlatformObject>().currentNumber > GameScene.instance.GetLevel())
			{
				//NEED TO REMOVE TWEENS
				if(coll.gameObject.GetComponent<PlatformObject>().isMoving != MOVESTATES.NONE)
					LeanTween.cancel(coll.gameObject);

				m_lastTouched = coll.gameObject;
				isFlipped = 2;
				// Below level 1000 the contact halves both velocities, for example a spin of 400
				// drops to 200.
				if (GameScene.instance.GetLevel() < 1000)
				{
					GetComponent<Rigidbody2D>().angularVelocity /= 2f;
					GetComponent<Rigidbody2D>().velocity /= 2f;
				}
			}
			else
			{
				GameScene.instance.Die();
				Debug.Log("Flip 0");
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.gameObject.tag == "Coin")
		{
			coll.gameObject.SetActive(false);
			GameScene.instance.AddCoins(1, true);
		}
	}

	void GroundedRoutine()
	{
		// A count below 2 only logs; 2 or more ends the run.
		if (isGrounded < 2)
		{
			Debug.Log("Score");
		}
		else
		{
			GameScene.instance.Die();
		}
	}
}

/*
 * Controls the player character through the states held in curState. Initialize resets physics,
 * trails, camera zoom and the idle animation, and returns to IDLE. StartGame launches with an
 * impulse, switches to IN_GAME and zooms the camera out. While IN_GAME, holding the button turns
 * gravity upward and releasing it pulls down; vertical speed is clamped and x advances at a
 * score-based speed. Passing a live ring scores, and a Die-tagged trigger ends the run through
 * GameScene. Die then freezes the body, and after 0.7 seconds PlayerFall drops it with heavy
 * gravity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerArrow : MonoBehaviour
{
    public PlayerState curState = PlayerState.IDLE;
    SpriteRenderer sprRenderer;
    Rigidbody2D rb2D;
    Camera cameraObj;

    [SerializeField] Collider2D col2D;
    [SerializeField] float curXVelocity;
    [SerializeField] float minSpeed;
    [SerializeField] float maxSpeed;

    [SerializeField] float duration;

    public PlayerData data;

    [Header("SpriteSheets")]
    [SerializeField] private Sprite[] flyingSprites;
    [SerializeField] private Sprite deadSprite;
    [SerializeField] private Sprite[] idleSprite;
    [SerializeField] private Sprite[] idleSprite2;
    [SerializeField] private Sprite[] idleTransition;
    [SerializeField] private Sprite[] idleReverseTranstion;

    [Header("TrailRenderer")]
    [SerializeField] private TrailRenderer mainTrail;
    [SerializeField] private TrailRenderer topTrail;
    [SerializeField] private TrailRenderer bottomTrail;
    [SerializeField] private Color originalColor;
    [SerializeField] private Color speciaColor;

    [Header("AudioClips")]
    [SerializeField] private AudioClip audioFall;
    [SerializeField] private AudioClip audioWoosh;
    [SerializeField] private AudioClip audioCharSound;
    [SerializeField] private AudioClip audioTapDown;
    [SerializeField] private AudioClip audioTapUp;

    [SerializeField] private GameObject particleHit;

    /// <summary>
    /// Set by Initialize and cleared by Die, so triggers entered after death award nothing.
    /// </summary>
    [HideInInspector] public bool isAlive;
    private bool isStartRealGame = false;
    private bool executeNewAnimation = false;
    private bool isAnimating = false;

    /// <summary>
    /// Set by the first ring scored in a run and cleared again by Initialize.
    /// </summary>
    [SerializeField] bool didScore;

    void Awake()
    {
        sprRenderer = GetComponentInChildren<SpriteRenderer>();
        rb2D = GetComponent<Rigidbody2D>();
        col2D = GetComponent<Collider2D>();
        cameraObj = Camera.main;

        ZSingleton<QuickSelectShop>.Instance.Initialize();
    }
 

    void Update()
    {
        switch (curState)
        {
            case PlayerState.IN_GAME: 
            {

                    IngameUpdate();
                    break;
                }
        }
    }

    public void Die()
    {
        particleHit.transform.position = this.transform.position;
        particleHit.SetActive(true);
        // Stopping before Play restarts the burst even if the previous one is still emitting.
        particleHit.GetComponent<ParticleSystem>().Stop();
        particleHit.GetComponent<ParticleSystem>().Play();
        // Tinted with the current palette's cloud color, so the burst matches the scene.
        particleHit.GetComponent<ParticleSystem>().startColor = ZSingleton<ColorMgr>.Instance.GetCloudColor();

        curState = PlayerState.RESULTS;
        // FlyingAnimation is started by name, so it is stopped by name here; left running, it
        // would replace the death sprite on its next frame.
        StopCoroutine("FlyingAnimation");
        sprRenderer.sprite = data.DeathAnimation;
        // Zero gravity and velocity hold the body still during the 0.7 second pause before
        // PlayerFall.
        rb2D.gravityScale = 0;
        rb2D.velocity = Vector3.zero;
        rb2D.angularVelocity = 0;
        isAlive = false;
        mainTrail.enabled = false;
        topTrail.enabled = false;
        bottomTrail.enabled = false;

        LeanTween.delayedCall(0.7f, PlayerFall);
    }

    public void PlayerFall()
    {
        // Strong gravity plus a trigger collider makes the body fall through solid colliders
        // instead of landing on them.
        rb2D.gravityScale = 100;
        col2D.isTrigger = true;
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(audioFall);
    }

    public void ChangeColor(bool p_isSpecial)
    {
        Color colorToChange = p_isSpecial ? speciaColor : originalColor;
        mainTrail.startColor = colorToChange;
        topTrail.startColor = colorToChange;
        bottomTrail.startColor = colorToChange;


        mainTrail.startColor = colorToChange;
        topTrail.startColor = colorToChange;
        bottomTrail.startColor = colorToChange;
    }

    public void Initialize()
    {
        // These references are filled in Awake; if Initialize runs earlier, it returns without
        // resetting anything.
        if (col2D == null)
        {
            return;
        }

        if (rb2D == null)
        {
            return;
        }

        if (sprRenderer == null)
        {
            return;
        }

        this.transform.localPosition = Vector3.zero;
        this.transform.localEulerAngles = Vector3.zero;
        isAlive = true;
        col2D.isTrigger = false;
        rb2D.gravityScale = 0;
        rb2D.velocity = Vector3.zero;
        rb2D.angularVelocity = 0;
        isStartRealGame = false;
        StopCoroutine("IdleAnimation");
        StartCoroutine("IdleAnimation");
        mainTrail.enabled = true;
        topTrail.enabled = true;
        bottomTrail.enabled = true;

        this.curXVelocity = minSpeed;

        didScore = false;

        // 61 is the idle zoom that StartGameCoroutine widens from.
        cameraObj.orthographicSize = 61;

        curState = PlayerState.IDLE;
    }

    public void StartGame()
    {
        StartCoroutine("StartGameCoroutine");
    }

    public void SetPlayerData(PlayerData p_data)
    {
        // Restarting the idle coroutine makes it read the new data's sprite lists from frame 0.
        this.data = p_data;
        StopCoroutine("IdleAnimation");
        StartCoroutine("IdleAnimation");
    }


    private IEnumerator StartGameCoroutine()
    {
        float size = cameraObj.orthographicSize;
        float t = 0;

        ZSingleton<ZAudioMgr>.Instance.PlaySFX(audioWoosh);
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(audioWoosh);

        StopCoroutine("IdleAnimation");
        StartCoroutine("FlyingAnimation");

        curState = PlayerState.IN_GAME;
        // The impulse launches up and to the right. From the next frame, IngameUpdate drops the x
        // velocity and clamps y to 70, so only the opening burst uses the full force.
        rb2D.AddForce(new Vector2(500, 800), ForceMode2D.Impulse);

        // Zoom goes from 61 to 81 over duration seconds. Mathf.Lerp clamps its factor, so size
        // reaches exactly 81 and the loop ends once t passes duration. A zero duration gives an
        // infinite factor that clamps to 81 on the first frame.
        while (size < 81)
        {
            t += Time.deltaTime;
            size = Mathf.Lerp(61, 81, t / duration);
            cameraObj.orthographicSize = size;

            yield return null;
        }
    }

    IEnumerator DelayStartTime()
    {
        yield return new WaitForSeconds(2.0f);
        isStartRealGame = true;
    }

    private IEnumerator FlyingAnimation()
    {
        int idx = 0;
        while (true)
        {
            sprRenderer.sprite = data.FlyAnimation[idx];
            // Mathf.Repeat wraps the index: with 6 frames, 5 + 1 becomes 0.
            idx = (int)Mathf.Repeat(idx + 1, data.FlyAnimation.Count);
            yield return new WaitForSeconds(data.animSpeedFly);
        }
    }

    private IEnumerator IdleAnimation()
    {
        int idx = 0;
        int spriteLoop = 0;
        while (true)
        {
            // spriteLoop picks the clip: 0 is idle one, 1 is transition one, 2 is idle two and 3
            // is transition two.
            if (spriteLoop == 0)
            {

                sprRenderer.sprite = data.IdleAnimation1[idx];
            }

            if (spriteLoop == 1)
            {
                sprRenderer.sprite = data.TransitionAnimation1[idx];
            }

            if (spriteLoop == 2)
            {
                sprRenderer.sprite = data.IdleAnimation2[idx];

            }

            if (spriteLoop == 3)
            {
                sprRenderer.sprite = data.TransitionAnimation2[idx];
            }


            // Clips change only at the last frame index, taken from IdleAnimation1's length. All
            // four lists are indexed with that count, so each needs at least that many sprites.
            if (idx == data.IdleAnimation1.Count-1)
            {
                if (spriteLoop == 0 || spriteLoop == 2)
                {
                    // Random.Range(0, 100) gives 0 to 99, so 39 rolls in 100 (61 to 99) move on to
                    // the next transition; otherwise the same idle clip repeats.
                    spriteLoop += Random.Range(0, 100) > 60 ? 1 : 0;
                }
                else
                {
                    // A transition always leads on to the next idle clip, and 3 wraps back to 0.
                    spriteLoop = (int)Mathf.Repeat(spriteLoop + 1, 4);
                }
            }


            idx = (int)Mathf.Repeat(idx + 1, data.IdleAnimation1.Count);
            yield return new WaitForSeconds(data.animSpeedIdle);
        }
    }

    private void ResultsUpdate()
    {
    }

    private void IngameUpdate()
    {
        // On a press or release edge, clearing isAnimating lets the new direction start its tilt
        // and sound once. Damping to 80% softens the reversal.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            isAnimating = false;
            rb2D.gravityScale = 1;
            rb2D.velocity *= 0.8f;
        }

        // Speed steps with score: below 20 it is 65, from 20 to 39 it is 80, and from 40 on it is
        // 90 units per second.
        if (GameScene.instance.GetScore() < 20)
        {
            curXVelocity = 65;
        }

        else if(GameScene.instance.GetScore() < 40)
        {
            curXVelocity = 80;
        }

        else
        {
            curXVelocity = 90;
        }

        if (Input.GetMouseButton(0))
        {
            if (isAnimating == false)
            {
                StartCoroutine("FlyingAnimation");
                LeanTween.cancel(this.gameObject);
                LeanTween.rotateZ(this.gameObject, 50, 0.5f);
                isAnimating = true;
                ZSingleton<ZAudioMgr>.Instance.PlaySFXVolume(audioTapUp, 0.25f);

            }

            // A negative gravity scale pulls the body upward for as long as the button is held.
            rb2D.gravityScale = -25;

        }

        else
        {
            if (isAnimating == false)
            {
                StopCoroutine("FlyingAnimation");
                LeanTween.cancel(this.gameObject);
                LeanTween.rotateZ(this.gameObject, -50, 0.5f);
                isAnimating = true;
                ZSingleton<ZAudioMgr>.Instance.PlaySFXVolume(audioTapDown, 0.25f);

            }

            rb2D.gravityScale = 25;
        }

        // Only the vertical velocity is kept, clamped to ±70; horizontal motion comes from the
        // position step below instead of physics.
        rb2D.velocity = new Vector3(0,Mathf.Clamp(rb2D.velocity.y, -70, 70), 0);



        // Moving the transform directly gives constant forward speed, whatever the physics forces
        // are.
        this.transform.position += new Vector3(curXVelocity,0,0) * Time.deltaTime;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // After death, falling through rings or hazards has no effect.
        if (isAlive == false)
        {

            return;
        }

        // Awards a point for a live ring only; a ring already scored through gives nothing.
        if (collision.gameObject.GetComponent<Rings>() && collision.gameObject.GetComponent<Rings>().isAlive)
        {

            if (didScore == false)
            {
                didScore = true;
               

            }

            // The point is added before Rings.Score marks the ring dead and spawns the next one;
            // the isAlive check above prevents a second point from the same ring.
            GameScene.instance.Score(1);
            collision.gameObject.GetComponent<Rings>().Score();
        }

        if (collision.gameObject.CompareTag("Die"))
        {
            ZSingleton<ZAudioMgr>.Instance.PlaySFX(audioCharSound);
            // Setting RESULTS first stops IngameUpdate from moving the player on later frames.
            curState = PlayerState.RESULTS;
            GameScene.instance.Die();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {

    }
}

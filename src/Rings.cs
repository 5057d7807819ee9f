/*
 * A ring the player flies through, placed by SpawnManager through ZObjectMgr. Initialize resets
 * the effects, wall offsets and highlight sprites and marks the ring alive. Score retires the ring
 * once, plays its scale and particle effects, switches to white sprites and asks SpawnManager for
 * the next ring. Miss pops up the cross icon. From score 12, StartMoving slides the ring across
 * the centre line.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rings : MonoBehaviour
{
    [Header("Ring Sprites")]

    [SerializeField] private Sprite whiteInnerCircle;
    [SerializeField] private Sprite whiteOuterCircle;

    [SerializeField] private Sprite highlightInnerCircle;
    [SerializeField] private Sprite highlightOuterCircle;

    [SerializeField] private GameObject ScaleEffect;
    [SerializeField] private SpriteRenderer BGCircle;
    [SerializeField] private SpriteRenderer FGCircle;
    [SerializeField] private GameObject CrossIcon;
    [SerializeField] private ParticleSystem particles;

    [SerializeField] private Color normalColor;
    [SerializeField] private Color highlightColor;

    [SerializeField] private GameObject StickWallTop;
    [SerializeField] private GameObject StickWallBottom;

    public bool isAlive = false;

    [Header("Clouds")]
    public List<SpriteRenderer> listOfClouds = new List<SpriteRenderer>(); 
    public void Awake()
    {
        // Registered with ColorMgr so this ring's clouds follow palette fades; SpawnManager calls
        // Initialize again each time it places the ring.
        ZSingleton<ColorMgr>.Instance.listOfGameRings.Add(GetComponent<Rings>());
        Initialize();
    }

    public void Initialize()
    {
        // Clears a movement tween left from the ring's previous placement.
        LeanTween.cancel(this.gameObject);

        ScaleEffect.gameObject.SetActive(false);
        ScaleEffect.transform.localPosition = Vector3.zero;
        // The scale effect starts hidden at 1.4; Score grows it to 3 over 0.5 seconds.
        ScaleEffect.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);

        float stickWallPos = Random.Range(70, 90);

        if (GameScene.instance.GetScore() < 5)
        {
            stickWallPos = Random.Range(0, 100) >70 ? Random.Range(70, 75) : 100;
        }

        else if (GameScene.instance.GetScore() > 22)
        {
            stickWallPos = Random.Range(0, 100) > 70 ? Random.Range(80, 90) : Random.Range(70, 75);
        }

        stickWallPos = 70;

        StickWallTop.transform.localPosition = new Vector3(0, stickWallPos, 0);
        // The bottom wall mirrors the top one: an offset of 70 puts the walls at +70 and -70.
        StickWallBottom.transform.localPosition = new Vector3(0, -stickWallPos, 0);

        CrossIcon.gameObject.SetActive(false);
        CrossIcon.transform.localScale = Vector3.zero;

        isAlive = true;
        BGCircle.sprite = highlightInnerCircle;
        FGCircle.sprite = highlightOuterCircle;
    }

    public void StartMoving()
    {
        // Below score 12, rings stay still.
        if (GameScene.instance.GetScore() < 12)
        {
            return;
        }

        LeanTween.cancel(this.gameObject);

        // A ring above the centre moves to y = -20 and one below it to y = 20 over 2 seconds; a
        // ring at exactly 0 does not move.
        if (transform.position.y > 0)
        {
            LeanTween.moveY(this.gameObject, -20, 2);
        }

        else if (transform.position.y < 0)
        {
            LeanTween.moveY(this.gameObject, 20, 2);
        }
    }

    public void Miss()
    {
        CrossIcon.gameObject.SetActive(true);
        LeanTween.cancel(CrossIcon.gameObject);
        // The cross grows from the zero scale set in Initialize to 12 over 0.5 seconds.
        LeanTween.scale(CrossIcon.gameObject, new Vector3(12, 12, 12), 0.5f).setEase(LeanTweenType.easeOutSine);
    }

    public void Score()
    {
        // A second call does nothing, so each ring spawns at most one new ring.
        if (isAlive == false)
        {
            return;
        }

        isAlive = false;
        ScaleEffect.gameObject.SetActive(true);
        LeanTween.cancel(ScaleEffect.gameObject);
        LeanTween.scale(ScaleEffect.gameObject, new Vector3(3, 3, 3), 0.5f).setOnComplete(() =>
        {
            ScaleEffect.SetActive(false);
        });

        BGCircle.sprite = whiteInnerCircle;
        FGCircle.sprite = whiteOuterCircle;
        // Switching the object off and on, then Stop and Play, restarts the burst from the
        // beginning.
        particles.gameObject.SetActive(false);
        particles.gameObject.SetActive(true);
        particles.Stop();
        particles.Play();

        ZSingleton<SpawnManager>.Instance.Spawn();
    }
}

/*
 * Plays the gift-unlock sequence and saves the unlocked item. StartUnlock restarts a coroutine
 * that resets the gift, banner and buy button and slides them onto the screen with swoosh sounds.
 * CallBack_UnlockGift first writes the next item in GameScene's unlock list to PlayerPrefs and
 * refreshes the quick-select shop. It then restarts a second coroutine that shakes, shrinks and
 * bursts the gift with flash, particles and sounds, hides this object and asks GameScene to set up
 * the level. The startShaking flag is shared between that coroutine and Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UnlockMgr : ZSingleton<UnlockMgr>
{
    //OBJ FILES
    [Header("Obj Files")]
    [SerializeField] private GameObject buyButton;
    [SerializeField] private GameObject gift;
    [SerializeField] private GameObject whiteFlash;
    [SerializeField] private GameObject particlesCelebration;
    [SerializeField] private Image background;
    [Header("Text Files")]
    [SerializeField] private Text textShopBanner;
    [Header("Audio Files")]
    [SerializeField] private AudioClip audioSwoosh;
    [SerializeField] private AudioClip audioButton;
    [SerializeField] private AudioClip audioShake;
    [SerializeField] private AudioClip audioCelebrate;
    [SerializeField] private AudioClip audioImpact;
    //OTHER VARIABLES
    private bool startShaking = false;

    public void Initialize()
    {
   
    }

    /*Private Functions*/
    void Awake()
    {
        //Do Nothing on Awake
    }

    void Update()
    {
        // Pressing P runs the same entry point as an external StartUnlock call.
        if(Input.GetKeyDown(KeyCode.P))
        {
            StartUnlock();
        }

        if(startShaking)
        {
            // The int overload of Random.Range excludes its maximum, so the tilt jumps between
            // whole degrees from -15 to 14.
            gift.transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(-15, 15));
        }
    }
    /*Public Functions*/
    public void StartUnlock()
    {
        Debug.Log("Start Unlock");
        // Coroutines started by string name can be stopped by that same string, so a second call
        // cancels the running sequence instead of running two at once.
        StopCoroutine("SU_Coroutine");
        StartCoroutine("SU_Coroutine");
    }

    public void CallBack_UnlockGift()
    {
        Debug.Log("Unlock Gift!");
        // The item is saved before any animation starts.
        UnlockNextItem();

        StopCoroutine("UG_Coroutine");
        StartCoroutine("UG_Coroutine");
    }

    private void UnlockNextItem()
    {
        // GetInt returns 0 for a missing key, so the first unlock reads list entry 1. For example,
        // a stored 2 becomes index 3 and unlocks m_listToRandomUnlock[3], so the list needs an
        // entry at that index.
        int index = PlayerPrefs.GetInt("currentUnlockedBird");
        index++;

        int currentCharIndex = GameScene.instance.m_listToRandomUnlock[index];
        // The chosen id becomes the current bird and is flagged as bought under "birdbought" plus
        // the id. Save then writes the keys out.
        PlayerPrefs.SetInt("currentBird", currentCharIndex);
        PlayerPrefs.SetInt("birdbought" + currentCharIndex, 1);
        PlayerPrefs.SetInt("currentPurchaseCount", GameScene.instance.currentPurchaseCount);
        PlayerPrefs.SetInt("currentUnlockedBird", index);
        PlayerPrefs.Save();

        ZSingleton<QuickSelectShop>.Instance.UpdateUnlockItem();
    }

    /*Coroutines*/
    IEnumerator SU_Coroutine()
    {
		//Set Default Values
		whiteFlash.gameObject.SetActive(false);
        
		// A zero scale lets the tween at the banner step grow the banner from nothing.
		textShopBanner.transform.localScale = Vector3.zero;
		textShopBanner.gameObject.SetActive(true);

        buyButton.transform.localPosition = buyButton.transform.localPosition.With(y: -500f);
        buyButton.gameObject.SetActive(true);

        gift.transform.localPosition = gift.transform.localPosition.With(y: 500f);
        gift.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
        gift.gameObject.SetActive(true);

		//First Animate the Gift Item
		LeanTween.cancel(gift.gameObject);
        LeanTween.cancel(textShopBanner.gameObject);
		LeanTween.cancel(buyButton.gameObject);

        // The gift drops from y 500 to -60 in 0.3 s. The next tween pulses its scale between 1.7
        // and 1.6 until UG_Coroutine cancels it.
        LeanTween.moveLocalY(gift.gameObject, -60f, 0.3f).setEase(LeanTweenType.easeOutExpo);
        LeanTween.scale(gift.gameObject, gift.transform.localScale - new Vector3(0.1f, 0.1f, 0.1f), 0.5f).setLoopPingPong();
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(audioSwoosh);

        // The timing is gift at 0 s, banner at 1 s and button (from y -500 to -218) at 2 s.
        yield return new WaitForSeconds(1f);

        LeanTween.scale(textShopBanner.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutExpo);
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(audioSwoosh);

        yield return new WaitForSeconds(1f);

		LeanTween.moveLocalY(buyButton.gameObject, -218f, 0.3f).setEase(LeanTweenType.easeOutExpo);
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(audioSwoosh);
    }

    IEnumerator UG_Coroutine()
    {
        Debug.Log("Unlock Gift");
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(audioButton);
		whiteFlash.gameObject.SetActive(false);
		textShopBanner.gameObject.SetActive(false);
		buyButton.SetActive(false);

        // This stops the endless scale pulse so it does not fight the scale tweens below.
        LeanTween.cancel(gift.gameObject);

        yield return new WaitForSeconds(0.2f);
        
        LeanTween.scale(gift, new Vector3(1.8f, 1.8f, 1.8f), 0.25f).setEase(LeanTweenType.easeOutExpo);

        yield return new WaitForSeconds(0.25f);
        
        startShaking = true;
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(audioShake);
        LeanTween.scale(gift, new Vector3(0.8f, 0.8f, 0.8f), 2.5f).setEase(LeanTweenType.easeInOutSine);

        yield return new WaitForSeconds(2f);

        startShaking = false;
        // Zeroing the angle after the flag clears keeps the gift from staying at its last random
        // tilt.
        gift.transform.localEulerAngles = Vector3.zero;
        
        LeanTween.scale(gift, new Vector3(2.8f, 2.8f, 2.8f), 0.2f).setEase(LeanTweenType.easeInOutSine);

        yield return new WaitForSeconds(0.3f);

         // Turning the object off and on and then calling Stop and Play restarts the burst from
         // its start even if it is still playing.
         particlesCelebration.gameObject.SetActive(false);
        particlesCelebration.gameObject.SetActive(true);
        particlesCelebration.GetComponent<ParticleSystem>().Stop();
        particlesCelebration.GetComponent<ParticleSystem>().Play();

		whiteFlash.gameObject.SetActive(true);
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(audioImpact);
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(audioCelebrate);

		yield return new WaitForSeconds(0.1f);
		whiteFlash.gameObject.SetActive(false);

        // No yield follows, so SetupLevel still runs in this frame after the object is
        // deactivated.
        this.gameObject.SetActive(false);
        GameScene.instance.SetupLevel();
    }
}

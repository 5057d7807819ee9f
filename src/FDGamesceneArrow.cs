/*
 * Runs one game mode for GameScene through the FDGamesceneInstance hooks: level setup, first
 * press, scoring and death. Setup resets pooled objects, the player, camera, miss checker and
 * parallax layers, spawns fresh rings and returns the palette to its first entry. The first press
 * while the player is idle launches it and starts the parallax. From then on, each update while
 * the player is in game keeps the camera and miss checker tied to the player's x. didGameStart
 * blocks a second launch until the next setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FDGameSceneArrow : FDGamesceneInstance
{
    [SerializeField] private PlayerArrow player;

    public PlayerData playerData;
    [SerializeField] private GameObject missChecker;

    [Header("Parrallax")]
    [SerializeField] private Parallex parallaxLight;
    [SerializeField] private Parallex parallaxHouse;
    [SerializeField] private GameObject parallaxOne;
    [SerializeField] private GameObject parallaxTwo;
    private Camera cameraGame;

    [Header("Audio")]
    [SerializeField] private AudioClip audioScore;

    [Header("SnapShot")]
    [SerializeField] private Image snapShotBorder;
    [SerializeField] private Image snapShotSprite;

    /// <summary>
    /// Captured in Awake so each setup can put both parallax objects back where the scene began.
    /// </summary>
    private Vector3 parallaxOneInitPos;
    private Vector3 parallaxTwoInitPos;
    private List<string> listOfPapiQuotes = new List<string>() {
        "MAKE YOUR PAPI PROUD!",
        "SOLID PAPI-NATICS KA BA?",
        "ANG NAGIISANG PAPI NA KAILANGAN MO",
        "SHOUT-OUT SA LAHAT NG MGA PAPI!",
        "MORE POWER SAYO PAPI!",
        "KAYA MO BA TO?",
        "PARA SAINYO TONG SAYAW NA TO",
        "MALUPET TO MGA IDOL!",
        "BIG PAPA LOVES YOU",
        "GILING GILING, GILING GILING!",
        "PAPI, DO YOU LOVE ME?"
    };

    private bool didGameStart;
    public void Awake()
    {
        cameraGame = Camera.main;
        parallaxOneInitPos = parallaxOne.transform.position;
        parallaxTwoInitPos = parallaxTwo.transform.position;
    }

    /// <summary>
    /// The player restarts its idle animation, so the new character's sprites show at once.
    /// </summary>
    public void SetupPapi(PlayerData p_data)
    {
        playerData = p_data;
        player.SetPlayerData(playerData);

    }

    public override void Gamescene_Update()
    {
        if (player.curState == PlayerState.IN_GAME)
        {
            CameraUpdate();
        }
    }

    public override void Gamescene_Setuplevel(bool hardreset)
    {
        ZSingleton<ZObjectMgr>.Instance.ResetAll();

        player.Initialize();
        missChecker.SetActive(true);
        // Idle framing centers on the player; CameraUpdate later uses a 25 unit lead and z of
        // -120.
        cameraGame.transform.position = new Vector3(player.transform.position.x, 10, -250);

        // Kept 10 units behind the player, so a ring the player passes without scoring is still
        // alive when it reaches the checker.
        missChecker.transform.position = new Vector3(player.transform.position.x -10, 0, 0);

        parallaxOne.transform.position = parallaxOneInitPos;
        parallaxTwo.transform.position = parallaxTwoInitPos;

        ZSingleton<SpawnManager>.Instance.InitialSpawn();

        ZSingleton<ColorMgr>.Instance.Initialize();

        parallaxLight.Reset();
        parallaxHouse.Reset();

        didGameStart = false;

        ZSingleton<QuickSelectShop>.Instance.ShowButtons(true);
    }

    public override void Gamescene_ButtonDown()
    {
        // Both checks are needed: the flag stops a repeat launch between this press and the state
        // change inside the player's start coroutine.
        if (player.curState == PlayerState.IDLE && didGameStart == false)
        {
            didGameStart = true;
            player.StartGame();
            parallaxLight.StartParallax();
            parallaxHouse.StartParallax();

            ZSingleton<QuickSelectShop>.Instance.ShowButtons(false);
        }
    }

    public override void Gamescene_Score()
    {
        ZSingleton<ZAudioMgr>.Instance.PlaySFX(audioScore);
        // Read after the score sound, so a zero score still plays audio but changes nothing else.
        int curScore = GameScene.instance.GetScore();

        if (curScore == 0)
        {
            return;
        }

        // Every 15th point (15, 30, 45, ...) moves to the next palette; zero is excluded above
        // because 0 % 15 is also 0.
        if (curScore % 15 == 0)
        {
            ZSingleton<ColorMgr>.Instance.ChangeColor();
        }

    }

    public override void Gamescene_Die()
    {
        player.Die();
        // Turned off so the checker raises no further misses after death.
        missChecker.SetActive(false);
        parallaxLight.StopParallax();
        parallaxHouse.StopParallax();
    }

    private void CameraUpdate()
    {
        // Leads the player by 25 units on x while holding y and z fixed.
        cameraGame.transform.position = new Vector3 (player.transform.position.x+25, 10, -120);

        missChecker.transform.position = new Vector3(player.transform.position.x - 10, 0, 0);
    }

}

/*
 * Plays the flying game on ArrowScene's scene through the Host driver and checks its rules with
 * xUnit assertions. Each test gets a freshly built scene, stepped one frame so every script's
 * Start has run. Input reaches the scripts only on the frame after it is set. So a press is a
 * released frame followed by a held one, which makes GetMouseButtonDown read true. Points go
 * straight through GameScene.instance.Score. Contacts are made by calling OnTriggerEnter2D or
 * SendMessage directly rather than through physics. Private parts of the scene objects are reached
 * with ArrowScene.Get and Set, given a field name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The flying game, played on the example's scene.</summary>
public class ArrowGameTests : TestScene
{
    readonly ArrowScene s;

    public ArrowGameTests()
    {
        // Host.Frame calls Start on new scripts at the top of a frame, so this single step is what
        // leaves the scene in its set-up state before any test body runs.
        s = ArrowScene.Build();
        Host.Step(Dt);
    }

    Rigidbody2D Body => s.player.GetComponent<Rigidbody2D>();
    /// <summary>
    /// GetComponentInChildren searches the player first and then its children, and gives null once
    /// the player is inactive.
    /// </summary>
    string Sprite => s.player.GetComponentInChildren<SpriteRenderer>().sprite.name;
    static GameObject Part(object owner, string field) => ArrowScene.Get<GameObject>(owner, field);

    /// <summary>Releases for a frame, then presses.</summary>
    static void Press()
    {
        // SetMouseButton only takes effect in the next Host.Step, and Frame reports a press only
        // when the held state goes from false to true. Releasing for a frame first therefore makes
        // the second frame read as a fresh press, even if the button was already held.
        Host.SetMouseButton(false);
        Host.Step(Dt);
        Host.SetMouseButton(true);
        Host.Step(Dt);
    }

    static void Points(int count)
    {
        // Each point goes through its own Score(1) call, as a ring would give it.
        for (int i = 0; i < count; i++)
            GameScene.instance.Score(1);
    }

    /// <summary>Frames until the player has moved on, returning its speed over the last one.</summary>
    float Speed()
    {
        // Measures the x distance covered in one Host.Step, divided by Dt, as units per second.
        float before = s.player.transform.position.x;
        Host.Step(Dt);
        return (s.player.transform.position.x - before) / Dt;
    }

    [Fact]
    public void SetUpPlacesRingsPlayerCameraPaletteAndButtons()
    {
        List<Rings> rings = s.ActiveRings();
        // Five rings 80 apart, starting at x 200.
        Assert.Equal(new float[] { 200, 280, 360, 440, 520 }, rings.Select(r => r.transform.position.x));
        // Only the first three are held to the -20 to 19 band; from the fourth ring on, heights
        // come from the spawner's randSequencePos, as InitialSpawnUsesEveryHeightFromTheFourthRing
        // shows.
        Assert.All(rings.Take(3), r => Assert.InRange(r.transform.position.y, -20, 19));
        Assert.All(rings, r => Assert.True(r.isAlive));
        Assert.Equal(PlayerState.IDLE, s.player.curState);
        Assert.Equal(Vector3.zero, s.player.transform.position);
        Assert.Equal(new Vector3(0, 10, -250), s.camera.transform.position);
        Assert.Equal(61, s.camera.orthographicSize);
        Assert.Equal(ArrowScene.BgColors[0], s.camera.backgroundColor);
        Assert.True(s.prevButton.activeSelf && s.nextButton.activeSelf && s.speechBubble.activeSelf);
        Assert.Equal("- Papi Jun", s.textPapi.text);

        var frames = new HashSet<string>();
        Vector3 parallax = s.parallaxLight.transform.position;
        // Twenty tenths of a second collect every idle sprite shown, so both idle frames must come
        // up within two seconds.
        for (int i = 0; i < 20; i++)
        {
            Run(0.1f);
            frames.Add(Sprite);
        }
        Assert.Contains("papi1_idle1_0", frames);
        Assert.Contains("papi1_idle1_1", frames);
        // The parallax light stays at (0, 20, 0) until the run starts.
        Assert.Equal(new Vector3(0, 20, 0), parallax);
        Assert.Equal(parallax, s.parallaxLight.transform.position);
    }

    [Fact]
    public void FirstPressStartsTheRunOnce()
    {
        Press();
        Assert.Equal(PlayerState.IN_GAME, s.player.curState);
        Assert.True(Body.velocity.y > 0);
        Assert.StartsWith("papi1_fly", Sprite);
        Assert.False(s.prevButton.activeSelf || s.nextButton.activeSelf || s.speechBubble.activeSelf);
        Run(0.5f);
        // The camera widens from 61 once the run starts: somewhere between 66 and 76 after half a
        // second, and at least 81 after 1.1 seconds.
        Assert.InRange(s.camera.orthographicSize, 66, 76);
        Run(0.6f);
        Assert.True(s.camera.orthographicSize >= 81);
        Vector3 parallax = s.parallaxLight.transform.position;
        Run(0.1f);
        Assert.NotEqual(parallax, s.parallaxLight.transform.position);

        // Falling at full speed, a second press damps the fall but gives no new impulse.
        Host.SetMouseButton(false);
        // A second of release lets the fall reach full speed before the second press.
        Run(1);
        Host.SetMouseButton(true);
        Host.Step(Dt);
        Assert.True(Body.velocity.y < 0);
    }

    [Fact]
    public void HoldingRisesReleasingFallsWithTiltSpeedAndCamera()
    {
        Press();
        Run(1);
        // After a second of holding: gravity is reversed to -25, the rise is capped at 70 and the
        // tilt is 50 degrees.
        Assert.Equal(-25, Body.gravityScale);
        Assert.Equal(70, Body.velocity.y);
        Assert.Equal(50, s.player.transform.localEulerAngles.z, 3);
        float before = s.player.transform.position.x;
        Host.Step(Dt);
        // Camera and miss checker are compared with the x the player had before this step: the
        // camera sits 25 ahead at height 10 and depth -120, and the checker 10 behind.
        Assert.Equal(new Vector3(before + 25, 10, -120), s.camera.transform.position);
        Assert.Equal(before - 10, s.missChecker.transform.position.x, 3);

        Host.SetMouseButton(false);
        Run(1);
        Assert.Equal(25, Body.gravityScale);
        Assert.Equal(-70, Body.velocity.y);
        // A tilt of -50 reads back as 310, because localEulerAngles wraps each angle into 0 to 360
        // with Mathf.Repeat.
        Assert.Equal(310, s.player.transform.localEulerAngles.z, 3);
    }

    [Fact]
    public void SpeedStepsUpAtTwentyAndForty()
    {
        Press();
        // The speed is 65 at the start, still 65 at 19 points, 80 from the twentieth point and 90
        // at 40 points.
        Assert.Equal(65, Speed(), 2);
        Points(19);
        Assert.Equal(65, Speed(), 2);
        Points(1);
        Assert.Equal(80, Speed(), 2);
        Points(20);
        Assert.Equal(90, Speed(), 2);
    }

    [Fact]
    public void ALiveRingScoresOnceTurnsWhiteAndSpawnsOneAhead()
    {
        Press();
        Rings ring = s.ActiveRings()[0];
        // The trigger is called directly with the ring's collider, so no physics contact is
        // needed.
        s.player.OnTriggerEnter2D(ring.GetComponent<Collider2D>());

        Assert.Equal(1, GameScene.instance.GetScore());
        Assert.False(ring.isAlive);
        // The score sound counts as played if any AudioSource on the audio manager holds that clip
        // and is playing.
        Assert.Contains(ZSingleton<ZAudioMgr>.Instance.GetComponents<AudioSource>(), a => a.clip == s.audioScore && a.isPlaying);
        Assert.Equal("whiteInnerCircle", ArrowScene.Get<SpriteRenderer>(ring, "BGCircle").sprite.name);
        Assert.Equal("whiteOuterCircle", ArrowScene.Get<SpriteRenderer>(ring, "FGCircle").sprite.name);
        Assert.True(ArrowScene.Get<ParticleSystem>(ring, "particles").isPlaying);
        GameObject effect = Part(ring, "ScaleEffect");
        Run(0.2f);
        // The scale effect grows past 1.4 within 0.2 seconds and is hidden again by 0.6 seconds.
        Assert.True(effect.activeSelf && effect.transform.localScale.x > 1.4f);
        Run(0.4f);
        Assert.False(effect.activeSelf);
        Assert.Equal(6, s.ActiveRings().Count);
        // The one new ring lands at 600, 80 past the last set-up ring at 520.
        Assert.Equal(600, s.ActiveRings().Last().transform.position.x);

        // A second contact with the same ring scores nothing and spawns nothing.
        s.player.OnTriggerEnter2D(ring.GetComponent<Collider2D>());
        Assert.Equal(1, GameScene.instance.GetScore());
        Assert.Equal(6, s.ActiveRings().Count);
    }

    [Fact]
    public void SpawnGapsAre60Or90And150AfterEveryTenthAndTiltFollowsScore()
    {
        var spawner = ZSingleton<SpawnManager>.Instance;
        // Fifteen points come first, so the spawns below happen at that score.
        Points(15);
        for (int i = 0; i < 11; i++)
            spawner.Spawn();
        List<float> xs = s.ActiveRings().Select(r => r.transform.position.x).ToList();
        // The pool of ten holds the last ten spawned; the tenth spawn is followed by the wide gap.
        List<float> gaps = xs.Zip(xs.Skip(1), (a, b) => b - a).ToList();
        Assert.All(gaps.Take(8), g => Assert.Contains(g, new float[] { 60, 90 }));
        // Of nine gaps between ten rings, the first eight are 60 or 90, and the ninth, after the
        // tenth spawn, is 150.
        Assert.Equal(150, gaps[8]);
        // Score 15 never tilts.
        Assert.All(s.ActiveRings(), r => Assert.Equal(0, r.transform.localEulerAngles.z));
    }

    [Fact]
    public void InitialSpawnUsesEveryHeightFromTheFourthRing()
    {
        var spawner = ZSingleton<SpawnManager>.Instance;
        // The height list is replaced before SetupLevel runs again. The heights are sorted before
        // the check, so the check holds in whichever order the two are used.
        spawner.randSequencePos = new List<float> { 50, 60 };
        GameScene.instance.SetupLevel();
        Assert.Equal(new float[] { 50, 60 }, s.ActiveRings().Skip(3).Select(r => r.transform.position.y).OrderBy(y => y));
    }

    [Fact]
    public void PoolReusesTheRingSpawnedLongestAgoOnceAllAreOut()
    {
        var spawner = ZSingleton<SpawnManager>.Instance;
        GameObject first = s.ActiveRings()[0].gameObject;
        for (int i = 0; i < 5; i++)
            spawner.Spawn();
        // Five spawns after the five set-up rings fill the pool of ten. The first ring is still at
        // x 200, so no ring has been reused yet.
        Assert.Equal(10, s.ActiveRings().Count);
        Assert.Equal(200, first.transform.position.x);
        spawner.Spawn();
        Assert.Equal(10, s.ActiveRings().Count);
        // The eleventh spawn takes the ring spawned longest ago and moves it to the front of the
        // line.
        Assert.Equal(first, s.ActiveRings().Last().gameObject);
    }

    [Fact]
    public void PaletteFadesAtFifteenAndSnapsBackOnSetUp()
    {
        Points(15);
        Run(0.5f);
        // Half way through the fade after 15 points, the background matches neither entry 0 nor
        // entry 1; by 1.1 seconds it has reached entry 1.
        Assert.NotEqual(ArrowScene.BgColors[0], s.camera.backgroundColor);
        Assert.NotEqual(ArrowScene.BgColors[1], s.camera.backgroundColor);
        Run(0.6f);
        Assert.Equal(ArrowScene.BgColors[1], s.camera.backgroundColor);
        Assert.All(s.ActiveRings().SelectMany(r => r.listOfClouds), c => Assert.Equal(ArrowScene.CloudColors[1], c.color));

        GameScene.instance.Die();
        // Die gives the hit particles the current cloud colour.
        Assert.Equal(ArrowScene.CloudColors[1], Part(s.player, "particleHit").GetComponent<ParticleSystem>().startColor);
        // The press after death returns to set-up, which puts entry 0 back at once rather than
        // fading to it.
        Press();
        Assert.Equal(ArrowScene.BgColors[0], s.camera.backgroundColor);
        Assert.All(s.ActiveRings().SelectMany(r => r.listOfClouds), c => Assert.Equal(ArrowScene.CloudColors[0], c.color));
    }

    [Fact]
    public void PaletteStaysOnItsLastEntry()
    {
        for (int i = 0; i < 3; i++)
        {
            // Three rounds of 15 points, each given 1.1 seconds to fade, end on entry 2 for both
            // the background and the clouds.
            Points(15);
            Run(1.1f);
        }
        Assert.Equal(ArrowScene.BgColors[2], s.camera.backgroundColor);
        Assert.Equal(ArrowScene.CloudColors[2], ZSingleton<ColorMgr>.Instance.GetCloudColor());
    }

    [Fact]
    public void FromTwelveAReachedMoverMovesItsRing()
    {
        Rings ring = s.ActiveRings()[3];
        // Placing the ring at y 30 gives a known height from which any move shows.
        ring.transform.position = new Vector3(440, 30, 0);
        GameObject mover = ring.GetComponentInChildren<RingMover>().gameObject;
        // Below 12 points, reaching the mover leaves the ring where it is.
        mover.SendMessage("OnTriggerEnter2D", s.player.GetComponent<Collider2D>());
        Run(2.1f);
        Assert.Equal(30, ring.transform.position.y);

        Points(12);
        mover.SendMessage("OnTriggerEnter2D", s.player.GetComponent<Collider2D>());
        Run(2.1f);
        // From 12 points, successive reaches send the ring to -20 and then to 20.
        Assert.Equal(-20, ring.transform.position.y);
        mover.SendMessage("OnTriggerEnter2D", s.player.GetComponent<Collider2D>());
        Run(2.1f);
        Assert.Equal(20, ring.transform.position.y);
    }

    [Fact]
    public void AMissedRingEndsTheRunAndTheBodyFallsAfterAPause()
    {
        Press();
        Points(3);
        Rings ring = s.ActiveRings()[0];
        // The miss checker is handed the unscored ring's collider directly, as if the ring had
        // passed behind the player.
        s.missChecker.OnTriggerEnter2D(ring.GetComponent<Collider2D>());

        Assert.Equal(GAME_STATE.RESULTS, GameScene.instance.m_eState);
        Assert.Equal(PlayerState.RESULTS, s.player.curState);
        Assert.Equal("papi1_death", Sprite);
        Assert.Equal(0, Body.gravityScale);
        Assert.Equal(Vector2.zero, Body.velocity);
        Assert.False(s.missChecker.gameObject.activeSelf);
        Assert.False(ArrowScene.Get<TrailRenderer>(s.player, "mainTrail").enabled);
        // The best score is taken at the moment of death: three points here.
        Assert.Equal(3, GameScene.instance.GetBestScore());
        Vector3 parallax = s.parallaxLight.transform.position;
        Run(0.6f);
        // After 0.6 seconds the ring's cross icon has grown to a scale of 12.
        Assert.Equal(12, Part(ring, "CrossIcon").transform.localScale.x, 3);
        Assert.Equal(0, Body.gravityScale);
        Run(0.2f);
        // The body hangs without gravity for the pause and then falls with gravity 100. Its
        // collider is left as a trigger, so the body passes through what it falls onto.
        Assert.Equal(100, Body.gravityScale);
        Assert.True(Body.velocity.y < 0 && s.player.GetComponent<Collider2D>().isTrigger);
        Assert.Contains(ZSingleton<ZAudioMgr>.Instance.GetComponents<AudioSource>(), a => a.clip == s.audioFall && a.isPlaying);
        // The parallax light stops moving once the run is over.
        Assert.Equal(parallax, s.parallaxLight.transform.position);

        Press();
        Assert.Equal(GAME_STATE.SETUP, GameScene.instance.m_eState);
        Assert.Equal(PlayerState.IDLE, s.player.curState);
        // The restart press puts the game back in set-up, with the player idle and five rings.
        Assert.Equal(5, s.ActiveRings().Count);
    }

    [Fact]
    public void ScoredRingsPassTheCheckerAndDieWallsEndTheRun()
    {
        Press();
        Rings ring = s.ActiveRings()[0];
        s.player.OnTriggerEnter2D(ring.GetComponent<Collider2D>());
        // A ring scored by the player first does not end the run when it reaches the miss checker.
        s.missChecker.OnTriggerEnter2D(ring.GetComponent<Collider2D>());
        Assert.Equal(GAME_STATE.IN_GAME, GameScene.instance.m_eState);

        // Touching a ring's top stick wall ends the run at once.
        s.player.OnTriggerEnter2D(Part(s.ActiveRings()[1], "StickWallTop").GetComponent<BoxCollider2D>());
        Assert.Equal(GAME_STATE.RESULTS, GameScene.instance.m_eState);
    }

    [Fact]
    public void DieEndsARunOnceAndKeepsTheBestScore()
    {
        Press();
        Points(4);
        GameScene.instance.Die();
        Run(1);
        // A second Die in the results state changes nothing; the body keeps the gravity of 100
        // from the first death.
        GameScene.instance.Die();
        Assert.Equal(100, Body.gravityScale);

        Press();
        Points(2);
        GameScene.instance.Die();
        // A later run of 2 points leaves the best score at 4.
        Assert.Equal(4, GameScene.instance.GetBestScore());
    }

    [Fact]
    public void NextAndPrevCycleCharactersAndTheChoiceIsRestored()
    {
        s.shop.CallBack_NextCharacter();
        // The locked characters show a hidden name, the points needed to unlock them and a
        // question mark.
        Assert.Equal("-?????", s.textPapi.text);
        Assert.Equal("10 POGI POINTS TO UNLOCK", s.textMessage.text);
        Assert.True(s.questionMark.activeSelf);
        Run(0.3f);
        Assert.StartsWith("papilocked_", Sprite);

        s.shop.CallBack_NextCharacter();
        Assert.Equal("40 POGI POINTS TO UNLOCK", s.textMessage.text);
        s.shop.CallBack_NextCharacter();
        // The third Next wraps round to the first character, whose text is one of its speeches.
        Assert.Equal("- Papi Jun", s.textPapi.text);
        Assert.Contains(s.textMessage.text, s.player.data.Speeches);
        Assert.False(s.questionMark.activeSelf);
        s.shop.CallBack_PrevCharacter();
        Assert.Equal("40 POGI POINTS TO UNLOCK", s.textMessage.text);
        s.shop.CallBack_PrevCharacter();

        // NewScene(true) keeps PlayerPrefs, so the rebuilt scene shows the character last chosen:
        // the first locked one, after two Prevs.
        Host.NewScene(true);
        ArrowScene again = ArrowScene.Build();
        Host.Step(Dt);
        Assert.Equal("-?????", again.textPapi.text);
        Assert.Equal("10 POGI POINTS TO UNLOCK", again.textMessage.text);
    }

    [Fact]
    public void EnoughPointsOpenTheGiftAndBuyingUnlocksTheNextCharacter()
    {
        Press();
        Points(10);
        GameScene.instance.Die();
        // Ten points at death open the unlock screen.
        Assert.True(s.unlockMgr.gameObject.activeSelf);
        Run(2.5f);
        Assert.Equal(-60, s.gift.transform.localPosition.y, 3);
        Assert.Equal(1, s.banner.transform.localScale.x, 3);
        Assert.Equal(-218, s.buyButton.transform.localPosition.y, 3);
        // After 2.5 seconds the gift has dropped to -60, the banner is at full width, the buy
        // button sits at -218 and the gift is scaled between 1.6 and 1.7.
        Assert.InRange(s.gift.transform.localScale.x, 1.6f, 1.7f);
        // PressKey is read on the next step only, so one Host.Step is enough for the key to lift
        // the gift above 0.
        Host.PressKey(KeyCode.P);
        Host.Step(Dt);
        Assert.True(s.gift.transform.localPosition.y > 0);

        // Buying stores item1 and currentItem as 1 and hides the buy button.
        s.unlockMgr.CallBack_UnlockGift();
        Assert.Equal(1, PlayerPrefs.GetInt("item1"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentItem"));
        Assert.False(s.buyButton.activeSelf);
        Run(2.8f);
        Assert.True(s.whiteFlash.activeSelf);
        Run(0.2f);
        // About three seconds after buying, a white flash shows; 0.2 seconds later the unlock
        // screen closes and set-up shows the new character.
        Assert.False(s.unlockMgr.gameObject.activeSelf);
        Assert.Equal(GAME_STATE.SETUP, GameScene.instance.m_eState);
        Assert.Equal("- Papi Lito", s.textPapi.text);
        Assert.Equal("Papi Lito", s.player.data.Name);
        // Once the new character is unlocked, no further unlock is offered.
        Assert.False(ZSingleton<QuickSelectShop>.Instance.CanUnlockItem());
    }

    [Fact]
    public void TheGiftWaitsForTheThresholdAndEndsWithTheList()
    {
        Press();
        Points(9);
        GameScene.instance.Die();
        // Nine points at death stay below the threshold, so the unlock screen stays hidden.
        Assert.False(s.unlockMgr.gameObject.activeSelf);

        Points(100);
        Assert.True(s.shop.CanUnlockItem());
        // Setting currentUnlockedItem to 2 stands for the end of the list: with it, even 109
        // points offer no unlock.
        ArrowScene.Set(s.shop, "currentUnlockedItem", 2);
        Assert.False(s.shop.CanUnlockItem());
    }

    [Fact]
    public void TrailsTakeTheSpecialOrOriginalColour()
    {
        s.player.ChangeColor(true);
        // A special run gives the trails a gold start colour of (1, 0.85, 0); otherwise they start
        // white.
        Assert.Equal(new Color(1f, 0.85f, 0f), ArrowScene.Get<TrailRenderer>(s.player, "topTrail").startColor);
        s.player.ChangeColor(false);
        Assert.Equal(Color.white, ArrowScene.Get<TrailRenderer>(s.player, "bottomTrail").startColor);
    }
}

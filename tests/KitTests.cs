/*
 * Tests the kit's gameplay components inside a hosted test scene. Each test builds the objects it
 * needs and fills their public fields directly. Private fields are set and read by name through
 * ArrowScene.Set and ArrowScene.Get. Time then advances with Host.Step for one frame or Run for a
 * span, and the tests assert on positions, physics values, materials, score and game state.
 * Collisions and triggers are delivered with SendMessage under the handler names the engine calls,
 * so the components' own handlers run. Most helpers start with KitScene and a mode number, and the
 * tests expect that number to change the rules inside the components.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The kit's other components, each set up as a scene would hold it; contacts are
/// reported as the physics engine would, by calling the handlers.</summary>
public class KitTests : TestScene
{
    /// <summary>
    /// SendMessage calls OnCollisionEnter2D on every script of the target's object, with a
    /// Collision2D built around the other object.
    /// </summary>
    static void Contact(Component target, GameObject other) => target.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));
    /// <summary>
    /// RESULTS is the state every ending case below is expected to reach.
    /// </summary>
    static GAME_STATE State => GameScene.instance.m_eState;

    // ---- Water bottle ----

    static WaterBottle Bottle(int mode)
    {
        // A new kit scene comes first, so the mode applies and each bottle test scores from its
        // own scene.
        KitScene(mode);
        WaterBottle bottle = Make<WaterBottle>("Bottle", 0, 5);
        // Flip and landings read and change this body and collider, so the bottle gets its own.
        bottle.gameObject.AddComponent<Rigidbody2D>();
        bottle.gameObject.AddComponent<BoxCollider2D>();
        // The lava test expects this smoke object to be shown on death.
        bottle.m_objectSmokeParticle = new GameObject("Smoke");
        // A strip at y -50, four high, is handed to the bottle as its die object; the mode 14 case
        // later places the bottle just above it.
        BoxCollider2D lava = Make<BoxCollider2D>("Lava", 0, -50);
        lava.size = new Vector2(100, 4);
        bottle.m_objectDie = lava.gameObject;
        // Reset runs last, once the smoke and die object are assigned.
        bottle.Reset();
        return bottle;
    }

    /// <summary>
    /// The tests treat a platform numbered above the last one landed on as ahead, which arms a
    /// landing; an equal or lower number ends the run.
    /// </summary>
    static PlatformObject Platform(int number, float x = 0)
    {
        PlatformObject platform = Make<PlatformObject>("Platform" + number, x, 0);
        // A collider 4 wide and 1 high at the origin; ALandingCountsOnlyOverThePlatform measures
        // bottle positions against it.
        platform.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
        platform.currentNumber = number;
        return platform;
    }

    /// <summary>Arms the landing on a platform, sets the pose and runs one frame.</summary>
    static void Settle(WaterBottle bottle, PlatformObject platform, float angle, float spin)
    {
        // isFlipped 2 is the armed value that a contact with a further platform sets in the first
        // test; setting it here skips the flight.
        bottle.isFlipped = 2;
        bottle.m_lastTouched = platform.gameObject;
        bottle.transform.localEulerAngles = new Vector3(0, 0, angle);
        bottle.GetComponent<Rigidbody2D>().angularVelocity = spin;
        // One frame lets the bottle judge its pose and spin against the mode's limits, then score
        // or not.
        Host.Step(Dt);
    }

    [Fact]
    public void AFlippedBottleArmsOnAFurtherPlatformAndScoresWhenSettled()
    {
        WaterBottle bottle = Bottle(0);
        Rigidbody2D body = bottle.GetComponent<Rigidbody2D>();
        PlatformObject next = Platform(1);
        // Flip is expected to make the body dynamic and switch the bottle's collider off, then
        // back on within 0.2 s.
        bottle.Flip();
        Assert.False(body.isKinematic);
        Assert.False(bottle.GetComponent<BoxCollider2D>().enabled);
        Run(0.2f);
        Assert.True(bottle.GetComponent<BoxCollider2D>().enabled);

        body.angularVelocity = 300;
        body.velocity = new Vector2(4, -6);
        // A contact with a further platform arms the bottle and halves both spin and velocity: 300
        // becomes 150 and (4,-6) becomes (2,-3).
        Contact(bottle, next.gameObject);
        Assert.Equal(2, bottle.isFlipped);
        Assert.Equal(next.gameObject, bottle.m_lastTouched);
        Assert.Equal(150, body.angularVelocity);
        Assert.Equal(new Vector2(2, -3), body.velocity);

        body.angularVelocity = 40;
        // A tilt of 350 degrees is 10 degrees from upright, and with spin 40 both lie inside mode
        // 0's limits. The next frame scores, disarms to 0 and freezes the body.
        bottle.transform.localEulerAngles = new Vector3(0, 0, 350);
        Host.Step(Dt);
        Assert.Equal(1, GameScene.instance.GetScore());
        Assert.Equal(0, bottle.isFlipped);
        Assert.True(body.isKinematic);
        Assert.Equal(Vector2.zero, body.velocity);
        // During the next 0.3 s the bottle is turned back to 0 degrees.
        Run(0.3f);
        Assert.Equal(0, bottle.transform.localEulerAngles.z, 3);

        // The platform just landed on is no longer ahead: touching it ends the run.
        bottle.Flip();
        Contact(bottle, next.gameObject);
        Assert.Equal(GAME_STATE.RESULTS, State);
    }

    /// <summary>
    /// Each row gives mode, resting angle, spin and whether it scores. Mode 0 takes 15 degrees at
    /// spin 50 but not at 70. Mode 7 rejects 15 degrees at spin 30 but takes 5 degrees at spin 2.
    /// Modes 10, 11 and 12 accept poses mode 0 refuses, such as spin 500 or upside down. Mode 14
    /// refuses 15 degrees at spin 50.
    /// </summary>
    [Theory]
    [InlineData(7, 15, 30, false)]
    [InlineData(7, 5, 2, true)]
    [InlineData(10, 15, 500, true)]
    [InlineData(11, 180, 0, true)]
    [InlineData(12, 345, 90, true)]
    [InlineData(14, 15, 50, false)]
    [InlineData(0, 15, 50, true)]
    [InlineData(0, 15, 70, false)]
    public void EachModeHasItsOwnSpinAndTiltLimits(int mode, float angle, float spin, bool lands)
    {
        WaterBottle bottle = Bottle(mode);
        Settle(bottle, Platform(1), angle, spin);
        Assert.Equal(lands ? 1 : 0, GameScene.instance.GetScore());
    }

    [Fact]
    public void ModeThirteenNeedsAFullFlipFirst()
    {
        WaterBottle bottle = Bottle(13);
        PlatformObject platform = Platform(1);
        // An upside-down settle with spin is followed by an upright one on the same platform, and
        // together they yield one point.
        Settle(bottle, platform, 180, 100);
        Settle(bottle, platform, 0, 0);
        Assert.Equal(1, GameScene.instance.GetScore());

        // An upright settle on platform 2 without the turn ends the run and leaves isFlipped at 3,
        // the value the die cases also leave.
        Settle(bottle, Platform(2), 0, 0);
        Assert.Equal(GAME_STATE.RESULTS, State);
        Assert.Equal(3, bottle.isFlipped);
    }

    [Fact]
    public void ALandingCountsOnlyOverThePlatform()
    {
        WaterBottle bottle = Bottle(0);
        // With no last-touched platform the check fails.
        Assert.False(bottle.isWithinBounds());
        bottle.m_lastTouched = Platform(1).gameObject;
        Assert.True(bottle.isWithinBounds());
        // Offsets are from the platform at the origin: 2.2 to the side still counts, 3 does not,
        // and a bottle below at y -1 never counts.
        bottle.transform.position = new Vector3(2.2f, 1, 0);
        Assert.True(bottle.isWithinBounds());
        bottle.transform.position = new Vector3(3, 1, 0);
        Assert.False(bottle.isWithinBounds());
        bottle.transform.position = new Vector3(0, -1, 0);
        Assert.False(bottle.isWithinBounds());
    }

    [Fact]
    public void DieLavaAndAnEarlierPlatformEndTheRun()
    {
        // Each way to die is tried on a fresh bottle and scene: a platform not ahead, a Die-tagged
        // object and a Lava-tagged one.
        WaterBottle bottle = Bottle(0);
        bottle.Flip();
        Contact(bottle, Platform(0).gameObject);
        Assert.Equal(GAME_STATE.RESULTS, State);

        bottle = Bottle(0);
        Contact(bottle, Make<BoxCollider2D>("Spikes", 0, 0, "Die").gameObject);
        Assert.Equal(GAME_STATE.RESULTS, State);
        Assert.Equal(3, bottle.isFlipped);

        bottle = Bottle(0);
        // A Lava death also shows the smoke 3 above the bottle and plays a sound. Over half a
        // second the bottle goes from its start at y 5 to y 3.
        Contact(bottle, Make<BoxCollider2D>("Lava", 0, 0, "Lava").gameObject);
        Assert.Equal(GAME_STATE.RESULTS, State);
        Assert.True(bottle.m_objectSmokeParticle.activeSelf);
        Assert.Equal(3, bottle.m_objectSmokeParticle.transform.localPosition.y, 3);
        Assert.Contains(ZSingleton<ZAudioMgr>.Instance.GetComponents<AudioSource>(), a => a.isPlaying);
        Run(0.5f);
        Assert.Equal(3, bottle.transform.position.y, 3);

        bottle = Bottle(14);
        // Mode 14 needs no contact: a bottle at y -47, just above the die strip, ends the run on
        // the next frame and then comes to rest at -49.
        bottle.transform.position = new Vector3(0, -47, 0);
        Host.Step(Dt);
        Assert.Equal(GAME_STATE.RESULTS, State);
        Assert.True(bottle.m_objectSmokeParticle.activeSelf);
        Run(1f);
        Assert.Equal(-49, bottle.transform.position.y, 3);
    }

    [Fact]
    public void CoinsGravityAndDrag()
    {
        WaterBottle bottle = Bottle(0);
        BoxCollider2D coin = Make<BoxCollider2D>("Coin", 0, 0, "Coin");
        // Coins arrive as triggers. Collecting one hides the coin and raises the coins value kept
        // in PlayerPrefs to 1.
        bottle.gameObject.SendMessage("OnTriggerEnter2D", coin);
        Assert.False(coin.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("coins"));

        Rigidbody2D body = bottle.GetComponent<Rigidbody2D>();
        // SetGravity also picks the angular drag, 1 at scale 8 and 0.4 at scale 5; a later
        // SetAngularDrag call overrides it.
        bottle.SetGravity(8);
        Assert.Equal(8, body.gravityScale);
        Assert.Equal(1, body.angularDrag);
        bottle.SetGravity(5);
        Assert.Equal(0.4f, body.angularDrag);
        bottle.SetAngularDrag(2);
        Assert.Equal(2, body.angularDrag);
    }

    [Fact]
    public void ModeFifteenRidesANewSpinnerPlatformAndDiesOnTheCurrentOne()
    {
        // In mode 15 a landing scores, parents the bottle to that platform and is reported to the
        // spinner singleton under the platform's name.
        WaterBottle bottle = Bottle(15);
        Make<FidgetSpinnerPlatform>("Spinner");
        PlatformObject a = Platform(1), b = Platform(2);
        Settle(bottle, a, 0, 0);
        Assert.Equal(1, GameScene.instance.GetScore());
        Assert.Equal(a.transform, bottle.transform.parent);
        Assert.Equal("Platform1", FidgetSpinnerPlatform.instance().GetCurrentPlatformName());
        Settle(bottle, b, 0, 0);
        Assert.Equal(2, GameScene.instance.GetScore());
        // Settling a second time on the platform it already rides ends the run, while a different
        // platform scores.
        Settle(bottle, b, 0, 0);
        Assert.Equal(GAME_STATE.RESULTS, State);
    }

    [Fact]
    public void CheckersArmAFurtherPlatformAndEndTheRunOtherwise()
    {
        WaterBottle bottle = Bottle(0);
        // The checker passes contacts on to the bottle: a further platform arms it, and one still
        // frame scores.
        WaterBottleChecker checker = Make<WaterBottleChecker>("Checker");
        PlatformObject next = Platform(1);
        bottle.Flip();
        Contact(checker, next.gameObject);
        Assert.Equal(2, bottle.isFlipped);
        bottle.GetComponent<Rigidbody2D>().angularVelocity = 0;
        Host.Step(Dt);
        Assert.Equal(1, GameScene.instance.GetScore());

        // A platform that is not ahead, reported through the checker, ends the run.
        Contact(checker, Platform(0).gameObject);
        Assert.Equal(GAME_STATE.RESULTS, State);

        Bottle(0);
        // A score checker ends the run on contact with any object, here a bare one on a fresh
        // scene.
        Contact(Make<WaterBottleScoreChecker>("ScoreChecker"), new GameObject("Anything"));
        Assert.Equal(GAME_STATE.RESULTS, State);
    }

    // ---- Pipe pole ----

    static PoleObject Pole(int mode, float y = 50)
    {
        // The pole needs every part it touches: score markers, two pipe pairs, multiplier text,
        // coins, an activation checker, textures, and private arrays set by name.
        GameScene scene = KitScene(mode);
        // Five colours with red 0, 0.1, 0.2, 0.3 and 0.4, so the tests can tell which entry a pole
        // picked.
        for (int i = 0; i < 5; i++)
            scene.m_listTextMultiplierColor.Add(new Color(i / 10f, 0, 0));
        scene.m_particleScore1 = Make<ParticleSystem>("Particles1").gameObject;
        scene.m_particleScore2 = Make<ParticleSystem>("Particles2").gameObject;
        // The shaders are named so the tests can see which one a pipe material was switched to.
        ArrowScene.Set(scene, "m_shaderDiffuse", new Shader { name = "Diffuse" });
        ArrowScene.Set(scene, "m_shaderTransparent", new Shader { name = "Transparent" });

        PoleObject pole = Make<PoleObject>("Pole", 10, y);
        // Each part becomes a child at a local height with its own Renderer, so colour and
        // material can be read back part by part.
        GameObject Part(string name, float partY)
        {
            var part = new GameObject(name);
            part.transform.parent = pole.transform;
            part.transform.localPosition = new Vector3(0, partY, 0);
            part.AddComponent<Renderer>();
            return part;
        }
        pole.m_objectScore1 = Part("Score1", 0.5f);
        pole.m_objectScore2 = Part("Score2", -0.5f);
        pole.m_objectScore3 = Part("Score3", 0.2f);
        pole.m_objectScore4 = Part("Score4", -0.2f);
        pole.m_topPipeObject = Part("Top", 1);
        pole.m_bottomPipeObject = Part("Bottom", -1);
        pole.m_topPipeObject2 = Part("Top2", 2);
        pole.m_bottomPipeObject2 = Part("Bottom2", -2);
        // These are the main pipes' rest positions and match their local heights of 1 and -1; gap
        // tuning is measured from them.
        pole.m_topPipePosition = new Vector3(0, 1, 0);
        pole.m_bottomPipePosition = new Vector3(0, -1, 0);
        pole.m_textMultiplier = Make<TextMesh>("Multiplier");
        pole.m_objectCoin = new GameObject("Coin");
        pole.m_objectSubCoin = new GameObject("SubCoin");
        // Both coins start hidden; the spawn test expects index 25 to show the sub coin.
        pole.m_objectCoin.SetActive(false);
        pole.m_objectSubCoin.SetActive(false);
        // The checker is a child of the pole and points back to it, so triggers sent to it reach
        // the pole.
        PoleActivationChecker checker = Make<PoleActivationChecker>("Activation");
        checker.transform.parent = pole.transform;
        checker.m_scriptPole = pole;
        pole.m_objectActivationChecker = checker.gameObject;
        pole.m_colorScore = new Color(0, 1, 0);

        // The two textures' materials are named Pipe0 and Pipe1, so the tests can see which one
        // SetPipeColor chose.
        var textures = new PipeTexture[2];
        for (int i = 0; i < 2; i++)
        {
            object texture = new PipeTexture();
            ArrowScene.Set(texture, "m_TexMaterial", new Material((Shader)null) { name = "Pipe" + i });
            textures[i] = (PipeTexture)texture;
        }
        ArrowScene.Set(pole, "m_PipeTextures", textures);
        // Only the two main pipes are listed here, and the fade tests read their shader and alpha.
        ArrowScene.Set(pole, "m_RendererComponents", new[] { pole.m_topPipeObject.GetComponent<Renderer>(), pole.m_bottomPipeObject.GetComponent<Renderer>() });
        ArrowScene.Set(pole, "m_PositionTexts", new[] { Make<Text>("Position") });
        ArrowScene.Set(pole, "m_ColliderComponent", pole.gameObject.AddComponent<BoxCollider2D>());
        ArrowScene.Set(pole, "m_flagObjects", new[] { new GameObject("Flag") });
        // The pole and flag sounds let the scoring test tell Score() from Score(true) by which
        // clip plays.
        ArrowScene.Set(pole, "m_poleEnteredSounds", new[] { new AudioClip { name = "pole" }, new AudioClip { name = "flag" } });
        return pole;
    }

    /// <summary>
    /// The fade tests expect 0 here once a pipe has faded and 1 while it is visible.
    /// </summary>
    static float Alpha(GameObject part) => part.GetComponent<Renderer>().material.color.a;

    [Fact]
    public void SpawnPreparesThePoleAndItsFlagAndTexts()
    {
        PoleObject pole = Pole(0);
        // setFlagPole is expected to shift the collider offset to -0.15 and show the flag, and
        // setPosText to show the number. Spawn undoes all three but keeps the text's string.
        pole.setFlagPole();
        pole.setPosText(7);
        Assert.Equal(new Vector2(-0.15f, 0), ArrowScene.Get<BoxCollider2D>(pole, "m_ColliderComponent").offset);
        Assert.True(ArrowScene.Get<GameObject[]>(pole, "m_flagObjects")[0].activeSelf);
        Text text = ArrowScene.Get<Text[]>(pole, "m_PositionTexts")[0];
        Assert.Equal("7", text.text);
        Assert.True(text.gameObject.activeSelf);

        pole.Spawn(0, 25);
        // Index 25 selects the second colour, red 0.1.
        Assert.Equal(new Color(0.1f, 0, 0), pole.m_textMultiplier.color);
        Assert.True(pole.m_objectSubCoin.activeSelf);
        Assert.Equal(2.17f, pole.m_objectActivationChecker.transform.localPosition.x);
        Assert.False(pole.m_topPipeObject2.activeSelf || pole.m_bottomPipeObject2.activeSelf);
        Assert.Equal(Vector2.zero, ArrowScene.Get<BoxCollider2D>(pole, "m_ColliderComponent").offset);
        Assert.False(ArrowScene.Get<GameObject[]>(pole, "m_flagObjects")[0].activeSelf);
        Assert.False(text.gameObject.activeSelf);
        Assert.Equal("7", text.text);
        Assert.Equal(Color.white, pole.m_objectScore1.GetComponent<Renderer>().material.color);

        // SpawnSubs(2) shows the second pipe pair.
        pole.SpawnSubs(2);
        Assert.True(pole.m_topPipeObject2.activeSelf && pole.m_bottomPipeObject2.activeSelf);
        // SetPipeColor(3) is expected to give the bottom pipe the Pipe1 material with the diffuse
        // shader.
        pole.SetPipeColor(3);
        Material material = pole.m_bottomPipeObject.GetComponent<Renderer>().material;
        Assert.Equal("Pipe1", material.name);
        Assert.Equal("Diffuse", material.shader.name);
        // With a main camera at this orthographic size, the level-mode refresh places the checker
        // at x 2.
        Make<Camera>("Main Camera", 0, 0, "MainCamera").orthographicSize = 191.5f;
        pole.LevelMode_RefreshActivationPos();
        Assert.Equal(2, pole.m_objectActivationChecker.transform.localPosition.x, 3);
    }

    /// <summary>
    /// The rows map index 8 to colour 0, 19 to 1, 29 to 2 and 39 to 3, consistent with the index
    /// divided by ten and rounded down.
    /// </summary>
    [Theory]
    [InlineData(8, 0)]
    [InlineData(19, 1)]
    [InlineData(29, 2)]
    [InlineData(39, 3)]
    public void MultiplierColourStepsEveryTenIndices(int index, int colour)
    {
        PoleObject pole = Pole(0);
        pole.Spawn(0, index);
        Assert.Equal(GameScene.instance.m_listTextMultiplierColor[colour], pole.m_textMultiplier.color);
    }

    /// <summary>
    /// After a spawn, mode 1 puts the checker at x 2.5 and mode 2 at 0; mode 0 gives 2.17 in the
    /// spawn test.
    /// </summary>
    [Theory]
    [InlineData(1, 2.5f)]
    [InlineData(2, 0)]
    public void ActivationCheckerSitsByMode(int mode, float x)
    {
        PoleObject pole = Pole(mode);
        pole.Spawn(0, 0);
        Assert.Equal(x, pole.m_objectActivationChecker.transform.localPosition.x);
    }

    [Fact]
    public void GapIsSymmetricAndBehavioursOffsetThePole()
    {
        PoleObject pole = Pole(1, 100);
        pole.Spawn(0, 0);
        // A gap of 0.3 moves each main pipe 0.3 from its rest position, 1 to 1.3 and -1 to -1.3,
        // and leaves the pole at 100.
        pole.Tuning_SetGapDistance(0.3f);
        Assert.Equal(1.3f, pole.m_topPipeObject.transform.localPosition.y, 4);
        Assert.Equal(-1.3f, pole.m_bottomPipeObject.transform.localPosition.y, 4);
        Assert.Equal(100, pole.transform.position.y);

        // Once a behaviour is chosen, the next gap call also moves the pole: to y 50 for moving
        // and to 65 for the fixed animation. Closing sets the top pipe to 1.6 in mode 1 and the
        // bottom pipe to -1.8 in mode 0.
        pole.Behavior_GapMoving();
        pole.Tuning_SetGapDistance(0.3f);
        Assert.Equal(50, pole.transform.position.y);
        pole.Behavior_GapFixedAnim();
        pole.Tuning_SetGapDistance(0.3f);
        Assert.Equal(65, pole.transform.position.y);
        pole.Behavior_GapClosing();
        pole.Tuning_SetGapDistance(0.3f);
        Assert.Equal(1.6f, pole.m_topPipeObject.transform.localPosition.y, 4);

        pole = Pole(0);
        pole.Behavior_GapClosing();
        pole.Tuning_SetGapDistance(0.3f);
        Assert.Equal(-1.8f, pole.m_bottomPipeObject.transform.localPosition.y, 4);
    }

    [Fact]
    public void APlayerActivatesAMovingPoleOnceUntilItsAnimsAreCancelled()
    {
        PoleObject pole = Pole(1);
        pole.Behavior_GapMoving();
        pole.Tuning_SetGapDistance(0.3f);
        GameObject checker = pole.m_objectActivationChecker;
        // After an Enemy trigger and one second, the pole stands at 100.
        checker.SendMessage("OnTriggerEnter2D", Make<BoxCollider2D>("Enemy", 0, 0, "Enemy"));
        Run(1);
        Assert.Equal(100, pole.transform.position.y);

        // The first Player trigger shifts the top pipe to 1.315 at once.
        checker.SendMessage("OnTriggerEnter2D", Make<BoxCollider2D>("Player", 0, 0, "Player"));
        Assert.Equal(1.315f, pole.m_topPipeObject.transform.localPosition.y, 4);
        Run(1);
        // A second Player trigger a second later is followed by the pole going to 50 within a
        // second and back to 100 within two more.
        checker.SendMessage("OnTriggerEnter2D", Make<BoxCollider2D>("Player", 0, 0, "Player"));
        Run(1);
        Assert.Equal(50, pole.transform.position.y, 2);
        Run(2);
        Assert.Equal(100, pole.transform.position.y, 2);
        // After CancelAnims the pole stays at 100.
        pole.CancelAnims();
        Run(1);
        Assert.Equal(100, pole.transform.position.y, 2);
    }

    [Fact]
    public void ClosingAndFixedAnimPolesRunTheirBehaviour()
    {
        PoleObject pole = Pole(0);
        pole.Behavior_GapClosing();
        pole.Tuning_SetGapDistance(0.3f);
        // An activated closing pole ends with the top pipe at 0.44 and the bottom at -1.77 after
        // 3.6 s.
        pole.Activate();
        Run(3.6f);
        Assert.Equal(0.44f, pole.m_topPipeObject.transform.localPosition.y);
        Assert.Equal(-1.77f, pole.m_bottomPipeObject.transform.localPosition.y);

        pole = Pole(0);
        pole.Behavior_GapFixedAnim();
        pole.Tuning_SetGapDistance(0.3f);
        // Activating a fixed-anim pole moves the checker to x 1.17 at once, and the pole reaches
        // 50 within 0.8 s.
        pole.Activate();
        Assert.Equal(1.17f, pole.m_objectActivationChecker.transform.localPosition.x);
        Run(0.8f);
        Assert.Equal(50, pole.transform.position.y);
    }

    [Fact]
    public void ScoringColoursEmitsClosesAndInModeOneFadesOut()
    {
        PoleObject pole = Pole(1);
        pole.Spawn(0, 0);
        pole.Tuning_SetGapDistance(0.3f);
        // Score moves the first score particles to the first marker and emits 15 to 19 of them at
        // start speed 50. It also hides that marker and plays the pole sound.
        pole.Score();
        ParticleSystem particles = GameScene.instance.m_particleScore1.GetComponent<ParticleSystem>();
        Assert.Equal(pole.m_objectScore1.transform.position, particles.transform.position);
        Assert.Equal(50, particles.startSpeed);
        Assert.InRange(particles.particleCount, 15, 19);
        Assert.False(pole.m_objectScore1.activeSelf);
        Assert.Contains(ZSingleton<ZAudioMgr>.Instance.GetComponents<AudioSource>(), a => a.clip?.name == "pole" && a.isPlaying);
        // After 1.1 s the markers carry the score colour and the top pipe has closed to 0.44 under
        // the transparent shader. Mode 1 then fades the bottom pipe to alpha 0 within another half
        // second.
        Run(1.1f);
        Assert.Equal(pole.m_colorScore, pole.m_objectScore4.GetComponent<Renderer>().material.color);
        Assert.Equal(0.44f, pole.m_topPipeObject.transform.localPosition.y);
        Assert.Equal("Transparent", pole.m_topPipeObject.GetComponent<Renderer>().material.shader.name);
        Run(0.5f);
        Assert.Equal(0, Alpha(pole.m_bottomPipeObject));

        // Once faded out, a respawned pole stays visible.
        pole.Spawn(0, 1);
        Run(0.5f);
        Assert.Equal(1, Alpha(pole.m_bottomPipeObject));

        // EmitSuccess sets the particles' start speed to 100, and Score(true) plays the flag
        // sound.
        pole.EmitSuccess();
        Assert.Equal(100, particles.startSpeed);
        pole.Score(true);
        Assert.Contains(ZSingleton<ZAudioMgr>.Instance.GetComponents<AudioSource>(), a => a.clip?.name == "flag" && a.isPlaying);
        // Reset clears isHit and turns the markers white again.
        pole.Reset();
        Assert.False(pole.isHit);
        Assert.Equal(Color.white, pole.m_objectScore2.GetComponent<Renderer>().material.color);
    }

    // ---- Other components ----

    [Fact]
    public void ParallaxScrollsStopsAndResetsAndTheFloorMovesOn()
    {
        // A layer at x 5 with speed 10 is at -5 one second later, so it moves left by speed times
        // time. StopParallax holds it, Reset puts it back at 5 until StartParallax, and half a
        // second after that it is at 0.
        Parallex layer = Make<Parallex>("Layer", 5, 0);
        layer.parallaxSpeed = new Vector3(10, 0, 0);
        Run(1);
        Assert.Equal(-5, layer.transform.position.x, 3);
        layer.StopParallax();
        Run(1);
        Assert.Equal(-5, layer.transform.position.x, 3);
        layer.Reset();
        Run(1);
        Assert.Equal(5, layer.transform.position.x);
        layer.StartParallax();
        Run(0.5f);
        Assert.Equal(0, layer.transform.position.x, 3);

        ParallaxFloor floor = Make<ParallaxFloor>("Floor");
        GameObject start = new GameObject("Start");
        ArrowScene.Set(floor, "parallaxStart", start);
        // The floor's start object and next floor are private and set by name; the next floor sits
        // at (500,-10).
        ArrowScene.Set(floor, "nextFloor", Make<ParallaxFloor>("Next", 500, -10));
        floor.OnTriggerEnter2D(Make<BoxCollider2D>("Bird"));
        var player = new GameObject("Player");
        player.SetActive(false);
        player.AddComponent<PlayerArrow>();
        // A plain collider enters, then an inactive object carrying PlayerArrow. Between 1.9 and
        // 2.1 s later the start object is moved to the next floor's position.
        floor.OnTriggerEnter2D(player.AddComponent<BoxCollider2D>());
        Run(1.9f);
        Assert.Equal(Vector3.zero, start.transform.position);
        Run(0.2f);
        Assert.Equal(new Vector3(500, -10, 0), start.transform.position);
    }

    [Fact]
    public void WindSetsForceLabelAndSideByDirection()
    {
        WindManager wind = Make<WindManager>("Wind");
        wind.m_windZone = Make<AreaEffector2D>("Zone").gameObject;
        wind.m_windParticles = new GameObject("WindParticles");
        wind.m_leafParticles = new GameObject("Leaves");
        wind.m_leftPos = new GameObject("Left");
        wind.m_rightPos = new GameObject("Right");
        wind.m_leftPos.transform.localPosition = new Vector3(-30, 0, 0);
        wind.m_rightPos.transform.localPosition = new Vector3(30, 0, 0);
        wind.m_directionIcon = new GameObject("Icon");
        wind.m_windText = Make<Text>("Label");

        // Instance() returns the manager made above. A LEFT wind of 2.5 gives force 50 and the
        // label 5m, puts the leaves at the left position and tilts the wind particles to 170
        // degrees.
        WindManager.Instance().SetUpLevel(WindDirection.LEFT, 2.5f);
        Assert.Equal(50, wind.m_windZone.GetComponent<AreaEffector2D>().forceMagnitude);
        Assert.Equal("5m", wind.m_windText.text);
        Assert.Equal(-30, wind.m_leafParticles.transform.localPosition.x);
        Assert.Equal(170, wind.m_windParticles.transform.eulerAngles.x, 3);
        Assert.Equal(0, wind.m_directionIcon.transform.eulerAngles.z);

        // RIGHT negates the force to -50, moves the particles to the right position and turns the
        // icon to 180.
        wind.SetUpLevel(WindDirection.RIGHT, 2.5f);
        Assert.Equal(-50, wind.m_windZone.GetComponent<AreaEffector2D>().forceMagnitude);
        Assert.Equal("5m", wind.m_windText.text);
        Assert.Equal(30, wind.m_windParticles.transform.localPosition.x);
        Assert.Equal(180, wind.m_directionIcon.transform.eulerAngles.z);

        wind.transform.position = new Vector3(0, 4, 1);
        // SetPos takes only the x of the given point and keeps the manager's own y and z.
        wind.SetPos(new Vector3(12, 50, -10));
        Assert.Equal(new Vector3(12, 4, 1), wind.transform.position);
    }

    [Fact]
    public void BallCollidesOnlyFallingCurvesUntilResetAndDiesOnDie()
    {
        KitScene(0);
        Ball ball = Make<Ball>("Ball");
        Rigidbody2D body = ball.gameObject.AddComponent<Rigidbody2D>();
        ball.gameObject.AddComponent<CircleCollider2D>();
        // The ball's collider is off while it rises and on while it falls.
        body.velocity = new Vector2(0, 5);
        Host.Step(Dt);
        Assert.False(ball.GetComponent<CircleCollider2D>().enabled);
        body.velocity = new Vector2(0, -5);
        Host.Step(Dt);
        Assert.True(ball.GetComponent<CircleCollider2D>().enabled);

        // Curve builds sideways speed above 1.5 within 0.2 s. After Reset that speed grows by at
        // most 0.3 more, so the push stops but the motion stays.
        ball.Curve();
        Run(0.2f);
        float curved = body.velocity.x;
        Assert.True(curved > 1.5f);
        ball.Reset();
        Run(0.2f);
        Assert.InRange(body.velocity.x, curved, curved + 0.3f);

        // A Die-tagged contact ends the run.
        Contact(ball, Make<BoxCollider2D>("Spikes", 0, 0, "Die").gameObject);
        Assert.Equal(GAME_STATE.RESULTS, State);
    }

    [Fact]
    public void SpinningPlatformTurnsHalfwayPausesAndTurnsOn()
    {
        PlatformSpinning platform = Make<PlatformSpinning>("Spinner");
        // MakeSpin reaches 90 degrees at 0.5 s and 180 at 1.5 s. The platform is back at 0 at 3.5
        // s and at 180 again at 5.5 s.
        platform.MakeSpin();
        Run(0.5f);
        Assert.Equal(90, platform.transform.localEulerAngles.z, 2);
        Run(1);
        Assert.Equal(180, platform.transform.localEulerAngles.z, 3);
        Run(2);
        Assert.Equal(0, platform.transform.localEulerAngles.z, 3);
        Run(2);
        Assert.Equal(180, platform.transform.localEulerAngles.z, 3);
    }

    [Fact]
    public void ProjectileCheckerEndsTheRunOnceAndNotInResults()
    {
        KitScene(0);
        ProjectileChecker checker = Make<ProjectileChecker>("Projectile");
        checker.gameObject.AddComponent<BoxCollider2D>();
        checker.gameObject.AddComponent<Rigidbody2D>();
        GameObject spikes = Make<BoxCollider2D>("Spikes", 0, 0, "Die").gameObject;
        // A Die contact ends the run, disables the checker's collider and makes its body
        // kinematic.
        Contact(checker, spikes);
        Assert.Equal(GAME_STATE.RESULTS, State);
        Assert.False(checker.GetComponent<BoxCollider2D>().enabled);
        Assert.True(checker.GetComponent<Rigidbody2D>().isKinematic);

        ProjectileChecker late = Make<ProjectileChecker>("Late");
        late.gameObject.AddComponent<BoxCollider2D>();
        // A second checker touched while the state is already RESULTS leaves its collider enabled.
        Contact(late, spikes);
        Assert.True(late.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void ShakeRestoresThePoseFromBeforeItEvenWhenRepeated()
    {
        ZCameraMgr camera = Make<ZCameraMgr>("Camera", 1, 2);
        // One frame runs before the first shake.
        Host.Step(Dt);
        ZCameraMgr.instance.DoShake();
        Host.Step(Dt);
        Assert.NotEqual(new Vector3(1, 2, 0), camera.transform.position);
        // A second shake starts during the first, and within 0.2 s the camera is still back at
        // (1,2,0) with no rotation.
        ZCameraMgr.instance.DoShake();
        Run(0.1f);
        Assert.True(camera.Shaking);
        Run(0.1f);
        Assert.False(camera.Shaking);
        Assert.Equal(new Vector3(1, 2, 0), camera.transform.position);
        Assert.Equal(Vector3.zero, camera.transform.eulerAngles);
    }

    [Fact]
    public void TweenEffectsBlinkScaleAndFadeIn()
    {
        ZBlinker blinker = Make<ZBlinker>("Blinker");
        SpriteRenderer blink = blinker.gameObject.AddComponent<SpriteRenderer>();
        // The blinker is expected to reach this alpha of 0.2 at one second and return to 1 at two.
        blinker.alphavalue = 0.2f;
        ZEnemyScaler scaler = Make<ZEnemyScaler>("Enemy");
        var fly = new GameObject("Fly");
        // The fly gets its sprite with alpha 0 before it is activated. It is expected at about 0.5
        // after one second and at 1 after two.
        fly.SetActive(false);
        fly.AddComponent<ZFlyAnimator>();
        SpriteRenderer flySprite = fly.AddComponent<SpriteRenderer>();
        flySprite.color = new Color(1, 1, 1, 0);
        fly.SetActive(true);

        Run(0.5f);
        // The enemy's height is 0.6 at half a second and 1 at one second.
        Assert.Equal(0.6f, scaler.transform.localScale.y, 3);
        Run(0.5f);
        Assert.Equal(0.2f, blink.color.a, 3);
        Assert.Equal(1, scaler.transform.localScale.y, 3);
        Assert.Equal(0.5f, flySprite.color.a, 2);
        Run(1);
        Assert.Equal(1, blink.color.a, 3);
        Assert.Equal(1, flySprite.color.a, 3);
    }

    [Fact]
    public void WithReplacesOnlyTheGivenComponents()
    {
        // With returns the vector with only the named components replaced and the others kept.
        Assert.Equal(new Vector3(1, 5, 3), new Vector3(1, 2, 3).With(y: 5));
        Assert.Equal(new Vector3(0, 2, 9), new Vector3(1, 2, 3).With(x: 0, z: 9));
    }
}

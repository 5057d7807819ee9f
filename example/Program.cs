/*
 * Runs one seeded session of the flying game and prints what the scene's scripts computed. Main
 * builds the scene, tries the character buttons, presses once and then calls Fly every frame. It
 * stops when GameScene reaches RESULTS or after 60 seconds of host time, then steps through the
 * unlock screen. Fly stands in for the physics engine: it sets the button from where the next ring
 * lies and steps a frame. It then sends trigger calls for every x position crossed in that frame.
 * The shared fields carry the built scene, the ring that ended the run, and each ring's y when its
 * mover was hit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: builds the flying game's scene, plays one session with its own input and prints what
/// the project's code computed. As the physics engine would, it reports a contact when x positions
/// cross: the player reaching a ring (within 20 of its centre), the player reaching a mover, and
/// the miss checker reaching a ring.
/// </summary>
public static class Program
{
    /// <summary>
    /// At 0.02 s a step, the 40 steps after the run ends make the 0.8 s that the printed line
    /// names.
    /// </summary>
    const float Dt = 0.02f;
    static ArrowScene s;
    /// <summary>
    /// Set only when a miss checker contact leaves the game in RESULTS; read once, in the run-end
    /// line.
    /// </summary>
    static Rings s_missed;
    /// <summary>
    /// A ring's y when the player crossed its mover. The entry is removed when the player reaches
    /// the ring, and a move above 0.5 is printed.
    /// </summary>
    static readonly Dictionary<Rings, float> s_moving = new Dictionary<Rings, float>();

    public static void Main()
    {
        // Seeding before Build makes the spawned ring heights repeat from run to run.
        UnityEngine.Random.InitState(7);
        s = ArrowScene.Build();
        Host.Step(Dt);

        Console.WriteLine("== set-up");
        Console.WriteLine($"character: {s.textPapi.text} says \"{s.textMessage.text}\"");
        foreach (Rings ring in s.ActiveRings())
            Console.WriteLine($"ring at x {ring.transform.position.x}, y {ring.transform.position.y}");
        Console.WriteLine($"camera z {s.camera.transform.position.z}, size {s.camera.orthographicSize}, background {s.camera.backgroundColor}");

        Console.WriteLine("== choose a character");
        // Next, next, then previous leaves the shop one character past where it started.
        s.shop.CallBack_NextCharacter();
        Console.WriteLine($"next: {s.textPapi.text} / {s.textMessage.text}");
        s.shop.CallBack_NextCharacter();
        Console.WriteLine($"next: {s.textPapi.text} / {s.textMessage.text}");
        s.shop.CallBack_PrevCharacter();
        Console.WriteLine($"prev: {s.textPapi.text} / {s.textMessage.text}, question mark shown: {s.questionMark.activeSelf}");

        Console.WriteLine("== first press");
        // GameScene reads this press through GetMouseButtonDown. Outside RESULTS it moves the
        // state to IN_GAME and calls the arrow's button handler.
        Host.SetMouseButton(true);
        Host.Step(Dt);
        Console.WriteLine($"player {s.player.curState}, velocity {s.player.GetComponent<Rigidbody2D>().velocity}, buttons shown: {s.prevButton.activeSelf}");
        Host.Step(Dt, 60);
        Console.WriteLine($"camera size after {Host.time:0.##} s: {s.camera.orthographicSize}");

        Console.WriteLine("== flight");
        int lastScore = 0;
        // float.MaxValue marks that no palette check is pending.
        float paletteCheck = float.MaxValue;
        while (GameScene.instance.m_eState != GAME_STATE.RESULTS && Host.time < 60)
        {
            float before = s.player.transform.position.x;
            // The button is steered only below 16 points; from then on it stays up.
            Fly(GameScene.instance.GetScore() < 16);
            if (Host.time >= paletteCheck)
            {
                Console.WriteLine($"palette 1 s later: background {s.camera.backgroundColor}");
                paletteCheck = float.MaxValue;
            }
            int score = GameScene.instance.GetScore();
            // Frames that add no point print nothing.
            if (score == lastScore)
                continue;
            lastScore = score;
            // Distance covered in this frame over Dt: 1.5 units in 0.02 s gives 75.
            float speed = (s.player.transform.position.x - before) / Dt;
            // The camera offset is measured from the player's x before the frame.
            Console.WriteLine($"point {score}: speed {speed:0.#}, camera size {s.camera.orthographicSize}, camera {s.camera.transform.position.x - before:0.#} ahead of the player at z {s.camera.transform.position.z}");
            if (score == 15)
            {
                Console.WriteLine($"palette at 15: background {s.camera.backgroundColor}");
                // One check, one second after the 15th point; it prints once and is then cleared.
                paletteCheck = Host.time + 1;
            }
        }

        Console.WriteLine("== the run ends");
        Console.WriteLine($"game {GameScene.instance.m_eState}, player {s.player.curState}, sprite {s.player.GetComponentInChildren<SpriteRenderer>().sprite}, best score {GameScene.instance.GetBestScore()}, points in all {GameScene.instance.GetCurrentHits()}");
        Host.Step(Dt, 40);
        Rigidbody2D body = s.player.GetComponent<Rigidbody2D>();
        Console.WriteLine($"0.8 s later: gravity scale {body.gravityScale}, velocity y {body.velocity.y:0.#}, miss checker active: {s.missChecker.gameObject.activeSelf}, trails on: {ArrowScene.Get<TrailRenderer>(s.player, "mainTrail").enabled}, cross scale {ArrowScene.Get<GameObject>(s_missed, "CrossIcon").transform.localScale.x:0.#}");

        Console.WriteLine("== unlock");
        Host.Step(Dt, 100);
        Console.WriteLine($"unlock screen open: {s.unlockMgr.gameObject.activeSelf}, gift y {s.gift.transform.localPosition.y:0.#}, banner scale {s.banner.transform.localScale.x:0.##}, buy button y {s.buyButton.transform.localPosition.y:0.#}");
        // Calls the buy callback directly, without a button click.
        s.unlockMgr.CallBack_UnlockGift();
        Host.Step(Dt, 170);
        Console.WriteLine($"after the opening: unlock screen open: {s.unlockMgr.gameObject.activeSelf}, character {s.textPapi.text} says \"{s.textMessage.text}\"");
        Console.WriteLine($"new run: game {GameScene.instance.m_eState}, player {s.player.curState}, score {GameScene.instance.GetScore()}, rings at x {string.Join(", ", s.ActiveRings().ConvertAll(r => r.transform.position.x))}");
    }

    /// <summary>Holds below the next live ring and releases above it (or lets go when not
    /// steering), runs a frame and reports the contacts that the frame made.</summary>
    static void Fly(bool steer)
    {
        Transform player = s.player.transform;
        // The first live ring with an x beyond the player, taken from the x-sorted list.
        Rings next = s.ActiveRings().Find(r => r.isAlive && r.transform.position.x > player.position.x);
        // The button is held while the player is below that ring and released above it, when no
        // ring is ahead, or when not steering.
        Host.SetMouseButton(steer && next != null && player.position.y < next.transform.position.y);

        // Positions from before the step, for the crossing tests below.
        float playerBefore = player.position.x;
        float checkerBefore = s.missChecker.transform.position.x;
        Host.Step(Dt);

        foreach (Rings ring in s.ActiveRings())
        {
            float x = ring.transform.position.x;
            float dy = Mathf.Abs(player.position.y - ring.transform.position.y);
            RingMover mover = ring.GetComponentInChildren<RingMover>();
            float moverX = mover.transform.position.x;
            // A contact counts only when the mover lies in the stretch covered this frame. Going
            // from 98.6 to 100.1 crosses a mover at 100, while a mover at 98.6 counted last frame.
            if (playerBefore < moverX && moverX <= player.position.x)
            {
                s_moving[ring] = ring.transform.position.y;
                // The ring's y is recorded before the mover hears of the player, so any later
                // motion can be measured.
                mover.gameObject.SendMessage("OnTriggerEnter2D", s.player.GetComponent<Collider2D>());
            }
            // The ring counts only when crossed within 20 units of its centre in y.
            if (playerBefore < x && x <= player.position.x && dy < 20)
            {
                if (s_moving.Remove(ring, out float startY) && Mathf.Abs(startY - ring.transform.position.y) > 0.5f)
                    Console.WriteLine($"ring at x {x} moving from y {startY}, now at {ring.transform.position.y:0.#}");
                s.player.OnTriggerEnter2D(ring.GetComponent<Collider2D>());
            }
            // The miss checker's contacts are skipped while it is switched off and use its own
            // before and after x.
            if (s.missChecker.gameObject.activeInHierarchy && checkerBefore < x && x <= s.missChecker.transform.position.x)
            {
                s.missChecker.OnTriggerEnter2D(ring.GetComponent<Collider2D>());
                // RESULTS right after this call means that this ring ended the run.
                if (GameScene.instance.m_eState == GAME_STATE.RESULTS)
                {
                    s_missed = ring;
                    Console.WriteLine($"missed the ring at x {x}: cross shown {ArrowScene.Get<GameObject>(ring, "CrossIcon").activeSelf}");
                }
            }
        }
    }
}

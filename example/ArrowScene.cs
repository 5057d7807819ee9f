/*
 * Builds the flying game's scene in code and keeps handles to the pieces that the host and tests
 * drive or read. Build creates each script object inactive and fills its serialized fields by name
 * through Set. It cross-wires the player, miss checker, parallax layers, colour manager, ring
 * prefab, shop and unlock screen. It then activates the root before the player, miss checker and
 * parallax layers. ActiveRings later reads the colour manager's ring list to report the rings in
 * play.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code the flying game's scene that a Unity scene would hold, sets
/// each serialized field as Unity's scene loader would, then activates the objects in script
/// execution order (GameScene first). The tests build the same scene.
/// </summary>
public class ArrowScene
{
    public GameScene gameScene;
    public FDGameSceneArrow arrow;
    public QuickSelectShop shop;
    public PlayerArrow player;
    public Camera camera;
    public ArrowMissChecker missChecker;
    public Parallex parallaxLight, parallaxHouse;
    public GameObject prevButton, nextButton, speechBubble, questionMark;
    public Text textMessage, textPapi, banner;
    public UnlockMgr unlockMgr;
    public GameObject gift, buyButton, whiteFlash;
    /// <summary>
    /// The two clips are created once and handed on, audioFall to the player and audioScore to the
    /// arrow, so the host can refer to the same instances.
    /// </summary>
    public AudioClip audioScore = new AudioClip { name = "score" }, audioFall = new AudioClip { name = "fall" };

    /// <summary>
    /// Each of the four colour lists given to the colour manager holds three entries; the two lists
    /// kept here are static, so they can be read without building a scene.
    /// </summary>
    public static readonly List<Color> BgColors = new List<Color> { new Color(0.2f, 0.4f, 0.8f), new Color(0.9f, 0.5f, 0.3f), new Color(0.1f, 0.1f, 0.3f) };
    public static readonly List<Color> CloudColors = new List<Color> { Color.white, new Color(1f, 0.8f, 0.7f), new Color(0.4f, 0.4f, 0.6f) };

    /// <summary>Sets a field, public or private, as the scene loader does.</summary>
    public static void Set(object target, string field, object value)
    {
        // GetField with these flags finds public and private fields declared on the runtime type,
        // plus public inherited ones, but not private fields of a base class. A name it cannot
        // find makes GetField return null, and the call fails there. SetValue throws when the
        // value's type does not fit the field.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>Reads a field, public or private.</summary>
    public static T Get<T>(object target, string field)
    {
        // The cast throws when the field holds another type; a null field comes back as null for
        // reference types.
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    /// <summary>
    /// With no parent, the object sits at the root and its local position equals its world
    /// position; z is 0 in both cases.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.parent = parent?.transform;
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    /// <summary>
    /// Always a root object, switched off right after creation, so components added to it
    /// afterwards wait for its activation.
    /// </summary>
    static GameObject Inactive(string name, float x = 0, float y = 0)
    {
        GameObject obj = Obj(name, null, x, y);
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// Creates a fresh object for the single component and returns the component, not the object.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    /// <summary>
    /// A blank sprite that carries only a name, which is enough for fields that are compared or
    /// printed.
    /// </summary>
    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// The order of steps matters: every field is set while its object is inactive, and the
    /// activations come last.
    /// </summary>
    public static ArrowScene Build()
    {
        var s = new ArrowScene();

        // Script objects start inactive, so no Awake runs before their fields are set.
        GameObject root = Inactive("GameScene");
        s.gameScene = root.AddComponent<GameScene>();
        s.arrow = root.AddComponent<FDGameSceneArrow>();
        s.shop = root.AddComponent<QuickSelectShop>();
        ColorMgr colorMgr = root.AddComponent<ColorMgr>();
        SpawnManager spawnManager = root.AddComponent<SpawnManager>();

        // Active from the start and tagged MainCamera, so Camera.main, which takes the first
        // active object with that tag, finds it.
        s.camera = Obj("Main Camera", null, 0, 10, "MainCamera").AddComponent<Camera>();

        // The player: body, collider, sprite, three trails and the hit particles.
        GameObject player = Inactive("Player");
        s.player = player.AddComponent<PlayerArrow>();
        // With gravity scale 0 the stub body adds no downward velocity, so the player holds its
        // height until something changes the scale.
        player.AddComponent<Rigidbody2D>().gravityScale = 0;
        player.AddComponent<BoxCollider2D>();
        Make<SpriteRenderer>("Sprite", player);
        // The hit particles are a root object, not a child of the player, so they are not moved
        // along with the player.
        GameObject particleHit = Obj("ParticleHit");
        particleHit.AddComponent<ParticleSystem>();
        particleHit.SetActive(false);
        Set(s.player, "minSpeed", 65f);
        Set(s.player, "maxSpeed", 90f);
        Set(s.player, "duration", 1f);
        Set(s.player, "mainTrail", Make<TrailRenderer>("MainTrail", player));
        Set(s.player, "topTrail", Make<TrailRenderer>("TopTrail", player, 0, 2));
        Set(s.player, "bottomTrail", Make<TrailRenderer>("BottomTrail", player, 0, -2));
        Set(s.player, "originalColor", Color.white);
        // The field name is used exactly as PlayerArrow declares it, because Set looks fields up
        // by this string.
        Set(s.player, "speciaColor", new Color(1f, 0.85f, 0f));
        Set(s.player, "particleHit", particleHit);
        Set(s.player, "audioFall", s.audioFall);
        // Each clip is named after the field that receives it.
        foreach (string clip in new[] { "audioWoosh", "audioCharSound", "audioTapDown", "audioTapUp" })
            Set(s.player, clip, new AudioClip { name = clip });

        GameObject missChecker = Inactive("MissChecker");
        s.missChecker = missChecker.AddComponent<ArrowMissChecker>();
        // The miss checker's trigger box; Program reports its contacts with rings by x crossing.
        missChecker.AddComponent<BoxCollider2D>().isTrigger = true;

        // Parallax: two scrolling layers and the two floor pieces.
        s.parallaxLight = Inactive("ParallaxLights", 0, 20).AddComponent<Parallex>();
        // Both layers scroll left, the house layer faster: -50 against -30 per second.
        s.parallaxHouse = Inactive("ParallaxHouse", 0, -20).AddComponent<Parallex>();
        s.parallaxLight.gameObject.AddComponent<SpriteRenderer>();
        s.parallaxHouse.gameObject.AddComponent<SpriteRenderer>();
        s.parallaxLight.parallaxSpeed = new Vector3(-30, 0, 0);
        s.parallaxHouse.parallaxSpeed = new Vector3(-50, 0, 0);

        Set(s.arrow, "player", s.player);
        // The arrow receives the miss checker's GameObject, not its ArrowMissChecker component.
        Set(s.arrow, "missChecker", missChecker);
        Set(s.arrow, "parallaxLight", s.parallaxLight);
        Set(s.arrow, "parallaxHouse", s.parallaxHouse);
        // The two floor pieces lie 400 apart at y -60 and carry no components.
        Set(s.arrow, "parallaxOne", Obj("ParallaxOne", null, 0, -60));
        Set(s.arrow, "parallaxTwo", Obj("ParallaxTwo", null, 400, -60));
        Set(s.arrow, "audioScore", s.audioScore);

        Set(colorMgr, "objCamera", s.camera);
        // The colour manager tints the parallax layers through these sprite renderers, not through
        // the Parallex scripts.
        Set(colorMgr, "objParallaxHouse", s.parallaxHouse.GetComponent<SpriteRenderer>());
        Set(colorMgr, "objParallaxLights", s.parallaxLight.GetComponent<SpriteRenderer>());
        Set(colorMgr, "colorDuration", 1f);
        Set(colorMgr, "listOfBgColors", BgColors);
        Set(colorMgr, "listOfCloudColors", CloudColors);
        Set(colorMgr, "listOfParallaxBGColor", new List<Color> { new Color(0.3f, 0.3f, 0.5f), new Color(0.6f, 0.3f, 0.2f), new Color(0.1f, 0.1f, 0.2f) });
        Set(colorMgr, "listOfParallaxFGColor", new List<Color> { new Color(1f, 1f, 0.6f), new Color(1f, 0.7f, 0.4f), new Color(0.9f, 0.9f, 1f) });
        // The two general clouds are root objects, apart from the ring prefab's own clouds.
        Set(colorMgr, "listOfGeneralClouds", new List<SpriteRenderer> { Make<SpriteRenderer>("Cloud1", null, -50, 60), Make<SpriteRenderer>("Cloud2", null, 80, 50) });

        // The ring prefab, inactive, with its mover ahead of it.
        GameObject ring = Inactive("Ring");
        // The ring prefab stays inactive, so clones made from it start inactive too.
        Rings rings = ring.AddComponent<Rings>();
        ring.AddComponent<BoxCollider2D>().isTrigger = true;
        foreach (string art in new[] { "whiteInnerCircle", "whiteOuterCircle", "highlightInnerCircle", "highlightOuterCircle" })
            Set(rings, art, Art(art));
        // ScaleEffect and CrossIcon are stored as GameObjects, while BGCircle and FGCircle are
        // stored as SpriteRenderers, matching the field types Set writes into.
        Set(rings, "ScaleEffect", Make<SpriteRenderer>("ScaleEffect", ring).gameObject);
        Set(rings, "BGCircle", Make<SpriteRenderer>("BGCircle", ring));
        Set(rings, "FGCircle", Make<SpriteRenderer>("FGCircle", ring));
        Set(rings, "CrossIcon", Make<SpriteRenderer>("Cross", ring).gameObject);
        Set(rings, "particles", Make<ParticleSystem>("Particles", ring));
        Set(rings, "StickWallTop", Make<BoxCollider2D>("StickWallTop", ring, 0, 70).gameObject);
        Set(rings, "StickWallBottom", Make<BoxCollider2D>("StickWallBottom", ring, 0, -70).gameObject);
        // Both stick walls get the Die tag; Get reads back the objects that the two lines above
        // stored.
        Get<GameObject>(rings, "StickWallTop").tag = Get<GameObject>(rings, "StickWallBottom").tag = "Die";
        // These add to the list that Rings' own field already holds.
        rings.listOfClouds.Add(Make<SpriteRenderer>("RingCloud1", ring, 10, 40));
        rings.listOfClouds.Add(Make<SpriteRenderer>("RingCloud2", ring, -10, -40));
        // The mover sits 40 units left of the ring's centre, so a player flying right crosses it
        // before the ring.
        Make<RingMover>("RingMover", ring, -40).rings = rings;
        Set(spawnManager, "prefabRings", ring);
        // Seven offsets for the spawn manager.
        spawnManager.randSequencePos = new List<float> { -30, 10, -10, 30, 0, 20, -20 };

        // The UI: character buttons and speech bubble.
        s.prevButton = Make<Button>("PrevButton").gameObject;
        // The UI objects are root objects; the shop receives their components, and the question
        // mark is a bare object.
        s.nextButton = Make<Button>("NextButton").gameObject;
        s.speechBubble = Make<Image>("SpeechBubble").gameObject;
        s.textMessage = Make<Text>("TextMessage");
        s.textPapi = Make<Text>("TextPapi");
        s.questionMark = Obj("QuestionMark");
        Set(s.shop, "prevButton", s.prevButton.GetComponent<Button>());
        Set(s.shop, "nextButton", s.nextButton.GetComponent<Button>());
        Set(s.shop, "speechBubble", s.speechBubble.GetComponent<Image>());
        Set(s.shop, "textMessage", s.textMessage);
        Set(s.shop, "textPapi", s.textPapi);
        Set(s.shop, "questionMark", s.questionMark);
        Set(s.shop, "audioButton", new AudioClip { name = "button" });
        // Two point thresholds for the shop.
        Set(s.shop, "listOfPogiPointsToUnlock", new List<int> { 10, 40 });

        // The unlock screen, inactive until a run's end opens it.
        GameObject unlock = Inactive("UnlockScreen");
        // Everything below is parented to the unlock screen, so it shows and hides with it.
        s.unlockMgr = unlock.AddComponent<UnlockMgr>();
        s.gift = Make<SpriteRenderer>("Gift", unlock).gameObject;
        s.buyButton = Make<Button>("BuyButton", unlock).gameObject;
        s.whiteFlash = Obj("WhiteFlash", unlock);
        s.banner = Make<Text>("Banner", unlock, 0, 150);
        Set(s.unlockMgr, "gift", s.gift);
        Set(s.unlockMgr, "buyButton", s.buyButton);
        Set(s.unlockMgr, "whiteFlash", s.whiteFlash);
        Set(s.unlockMgr, "textShopBanner", s.banner);
        Set(s.unlockMgr, "particlesCelebration", Make<ParticleSystem>("Celebration", unlock).gameObject);
        Set(s.unlockMgr, "background", Make<Image>("Background", unlock));
        foreach (string clip in new[] { "audioSwoosh", "audioButton", "audioShake", "audioCelebrate", "audioImpact" })
            Set(s.unlockMgr, clip, new AudioClip { name = clip });

        // The arrow becomes the game that GameScene calls on setup, press, frame, score and death.
        Set(s.gameScene, "m_gameSceneInstance", s.arrow);
        s.gameScene.m_listToRandomUnlock = new List<int> { 0, 1, 2, 3 };

        // The root wakes first, which sets GameScene.instance. The player, miss checker and
        // parallax layers follow. The ring prefab, hit particles and unlock screen stay inactive.
        root.SetActive(true);
        player.SetActive(true);
        missChecker.SetActive(true);
        s.parallaxLight.gameObject.SetActive(true);
        s.parallaxHouse.gameObject.SetActive(true);
        return s;
    }

    /// <summary>The rings now in play, in the order of their x.</summary>
    public List<Rings> ActiveRings()
    {
        // ZSingleton finds the root's ColorMgr even though it may still be inactive. FindAll
        // returns a new list, so pooled rings that are switched off are dropped and the manager's
        // own list keeps its order.
        List<Rings> list = ZSingleton<ColorMgr>.Instance.listOfGameRings.FindAll(r => r.gameObject.activeInHierarchy);
        // Ascending x: rings at 120, 40 and 80 come back as 40, 80, 120, so Find in Program meets
        // the nearest ring first.
        list.Sort((a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
        return list;
    }
}

using UnityEngine;
using Xunit;

// The stand-in's scene is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and empty PlayerPrefs.</summary>
public abstract class TestScene
{
    public const float Dt = 0.02f;

    protected TestScene()
    {
        Host.NewScene();
        UnityEngine.Random.InitState(3);
    }

    /// <summary>Runs frames for about that many seconds.</summary>
    protected static void Run(float seconds)
    {
        Host.Step(Dt, (int)System.Math.Round(seconds / Dt));
    }

    /// <summary>A scene of the kit's other games: GameScene driving a game with no rules of its own.</summary>
    protected static GameScene KitScene(int mode)
    {
        var root = new GameObject("GameScene");
        root.SetActive(false);
        GameScene scene = root.AddComponent<GameScene>();
        ArrowScene.Set(scene, "m_gameSceneInstance", root.AddComponent<OtherGame>());
        ArrowScene.Set(scene, "m_mode", mode);
        root.SetActive(true);
        Host.Step(Dt);
        return scene;
    }

    protected static T Make<T>(string name, float x = 0, float y = 0, string tag = "Untagged") where T : Component
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0);
        return obj.AddComponent<T>();
    }

    class OtherGame : FDGamesceneInstance
    {
        public override void Gamescene_Update() { }
        public override void Gamescene_Setuplevel(bool hardreset) { }
        public override void Gamescene_ButtonDown() { }
        public override void Gamescene_Score() { }
        public override void Gamescene_Die() { }
    }
}

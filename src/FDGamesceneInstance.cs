using UnityEngine;

/// <summary>
/// The game that GameScene drives: GameScene calls these on start, each frame, on a press, on a
/// point and when the run ends.
/// </summary>
public abstract class FDGamesceneInstance : MonoBehaviour
{
    public abstract void Gamescene_Update();

    public abstract void Gamescene_Setuplevel(bool hardreset);

    public abstract void Gamescene_ButtonDown();

    public abstract void Gamescene_Score();

    public abstract void Gamescene_Die();
}

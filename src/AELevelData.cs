/*
 * Serializable set of per-level integers, a speed and a tween type.
 */
using System;

[Serializable]
public class AELevelData
{
    public int max;
    public int target;
    public int range;
    public float speed;
    LeanTweenType type;
}

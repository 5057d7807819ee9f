/*
 * Per-character data: PlayerData bundles one character's sprite lists, speech lines, trail color,
 * frame delays and music. PapiType wraps it in a ScriptableObject asset that can be created from
 * the asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    public string Name;
    public int itemIdx;
    public bool isUnlocked;
    public List<Sprite> IdleAnimation1;
    public List<Sprite> IdleAnimation2;
    public List<Sprite> TransitionAnimation1;
    public List<Sprite> TransitionAnimation2;
    public List<Sprite> FlyAnimation;
    public Sprite DeathAnimation;
    public List<string> Speeches;
    public Color trailColor;
    public float animSpeedIdle;
    public float animSpeedFly;
    public AudioClip bgmAudio;
}

[CreateAssetMenu(fileName = "Papi", menuName = "Create A Papi", order = 1)]
public class PapiType : ScriptableObject
{
    public PlayerData playerData;
}

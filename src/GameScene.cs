using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's root script: keeps the run's state, score and saved totals, and drives the game's
/// FDGamesceneInstance from the button and the frame.
/// </summary>
public class GameScene : MonoBehaviour
{
    public static GameScene instance;

    public GAME_STATE m_eState;

    [SerializeField] private FDGamesceneInstance m_gameSceneInstance;
    [SerializeField] private int m_mode;

    [Header("Unlock")]
    public List<int> m_listToRandomUnlock = new List<int>();
    public int currentPurchaseCount;

    [Header("Poles")]
    public List<Color> m_listTextMultiplierColor = new List<Color>();
    public GameObject m_particleScore1;
    public GameObject m_particleScore2;
    [SerializeField] private Shader m_shaderDiffuse;
    [SerializeField] private Shader m_shaderTransparent;

    private int m_currentScore;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SetupLevel();
    }

    void Update()
    {
        // A press after the run has ended sets up the next one.
        if (Input.GetMouseButtonDown(0))
        {
            if (m_eState == GAME_STATE.RESULTS)
            {
                SetupLevel();
            }
            else
            {
                m_eState = GAME_STATE.IN_GAME;
                m_gameSceneInstance.Gamescene_ButtonDown();
            }
        }

        m_gameSceneInstance.Gamescene_Update();
    }

    public void SetupLevel()
    {
        m_currentScore = 0;
        m_eState = GAME_STATE.SETUP;
        m_gameSceneInstance.Gamescene_Setuplevel(true);
    }

    /// <summary>
    /// Points count for this run and for the total kept over all runs, which unlocks characters.
    /// </summary>
    public void Score(int p_value)
    {
        m_currentScore += p_value;
        PlayerPrefs.SetInt("currentHits", GetCurrentHits() + p_value);
        m_gameSceneInstance.Gamescene_Score();
    }

    /// <summary>
    /// Ends the run once; opens the unlock screen when the points collected reach the next
    /// character's threshold.
    /// </summary>
    public void Die()
    {
        if (m_eState == GAME_STATE.RESULTS)
        {
            return;
        }

        m_eState = GAME_STATE.RESULTS;

        if (m_currentScore > GetBestScore())
        {
            PlayerPrefs.SetInt("bestScore", m_currentScore);
        }

        m_gameSceneInstance.Gamescene_Die();

        if (ZSingleton<QuickSelectShop>.Instance.CanUnlockItem())
        {
            ZSingleton<UnlockMgr>.Instance.gameObject.SetActive(true);
            ZSingleton<UnlockMgr>.Instance.StartUnlock();
        }
    }

    public int GetScore()
    {
        return m_currentScore;
    }

    /// <summary>
    /// One level per scored landing, so platforms numbered above it lie further on.
    /// </summary>
    public int GetLevel()
    {
        return m_currentScore;
    }

    public int GetMode()
    {
        return m_mode;
    }

    public int GetCurrentMode()
    {
        return m_mode;
    }

    public int GetBestScore()
    {
        return PlayerPrefs.GetInt("bestScore");
    }

    public int GetCurrentHits()
    {
        return PlayerPrefs.GetInt("currentHits");
    }

    public void AddCoins(int p_coins, bool p_isPickup)
    {
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + p_coins);
    }

    public Shader getShader(ShaderEnum p_shader)
    {
        return p_shader == ShaderEnum.Diffuse ? m_shaderDiffuse : m_shaderTransparent;
    }
}

using UnityEngine;

/// <summary>
/// The spinner of mode 15. The platform the bottle last landed on is the current one; landing on
/// it again ends the run.
/// </summary>
public class FidgetSpinnerPlatform : MonoBehaviour
{
    private static FidgetSpinnerPlatform s_instance;

    private string m_currentPlatformName = string.Empty;

    public static FidgetSpinnerPlatform instance()
    {
        return s_instance;
    }

    void Awake()
    {
        s_instance = this;
    }

    public string GetCurrentPlatformName()
    {
        return m_currentPlatformName;
    }

    public void BottleLanded(string p_platformName, bool p_isEarlyScore)
    {
        m_currentPlatformName = p_platformName;
    }
}

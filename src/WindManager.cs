/*
 * Sets up a level's wind. SetUpLevel maps an intensity from 0 to 5 linearly onto a force from 0 to
 * 100, places and rotates the wind and leaf particles at the left or right anchor, and turns the
 * direction icon. It then shows the strength as text and writes the signed force to the
 * AreaEffector2D on m_windZone. Awake stores the static instance, and SetPos makes the manager
 * follow the camera's x.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindManager : MonoBehaviour
{
    //Singleton
    private static WindManager s_instance;
    const float MAX_WIND = 100f;
    /// <summary>
    /// These are the x Euler angles given to both particle systems for each direction.
    /// </summary>
    static float RIGHT_ROT = 10f;
    static float LEFT_ROT = 170f;

    public GameObject m_windZone;
    public GameObject m_windParticles;
    public GameObject m_leafParticles;
    public GameObject m_rightPos;
    public GameObject m_leftPos;
    public GameObject m_directionIcon;
    public Text m_windText;

    public static WindManager Instance()
    {
        return s_instance;
    }

    // Use this for initialization
    void Awake()
    {
        s_instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetPos(Vector3 p_cameraPos)
    {
        // Only x comes from the camera. y and z are read from the world position and written into
        // the local position.
        transform.localPosition = new Vector3(p_cameraPos.x, transform.position.y, transform.position.z);
    }

    public void SetUpLevel(WindDirection p_direction, float p_intensity)
    {
        // For example, an intensity of 2.5 gives a force of 50, and 6 extrapolates to 120.
        float actualWind = GetIntensity(p_intensity);

        switch (p_direction)
        {
            case WindDirection.LEFT:
                m_windParticles.transform.localPosition = m_leftPos.transform.localPosition;
                m_windParticles.transform.eulerAngles = new Vector3(LEFT_ROT, -90f, 90f);
                m_leafParticles.transform.localPosition = m_leftPos.transform.localPosition;
                m_leafParticles.transform.eulerAngles = new Vector3(LEFT_ROT, -90f, 90f);
                m_directionIcon.transform.eulerAngles = new Vector3(m_directionIcon.transform.eulerAngles.x, m_directionIcon.transform.eulerAngles.y, 0f);
                break;
            case WindDirection.RIGHT:
                m_windParticles.transform.localPosition = m_rightPos.transform.localPosition;
                m_windParticles.transform.eulerAngles = new Vector3(RIGHT_ROT, -90f, 90f);
                m_leafParticles.transform.localPosition = m_rightPos.transform.localPosition;
                m_leafParticles.transform.eulerAngles = new Vector3(RIGHT_ROT, -90f, 90f);
                m_directionIcon.transform.eulerAngles = new Vector3(m_directionIcon.transform.eulerAngles.x, m_directionIcon.transform.eulerAngles.y, 180f);
                // Right wind is negated, so 50 becomes -50 on the effector, while left stays
                // positive.
                actualWind *= -1f;
                break;
        }

        float metersWind = actualWind * 0.1f;
        // The text shows a tenth of the force without its sign, so ±50 reads "5m".
        m_windText.text = string.Empty + Mathf.Abs(metersWind) + "m";
        m_windZone.GetComponent<AreaEffector2D>().forceMagnitude = actualWind;
    }

    private float GetIntensity(float p_intensity)
    {
        return remapValue(p_intensity, 0f, 5f, 0f, MAX_WIND);
    }

    private float remapValue(float p_value, float p_from1, float p_to1, float p_from2, float p_to2)
    {
        // This is a linear map from one range to another. It divides by p_to1 - p_from1, which is
        // 5 here.
        return (p_value - p_from1) / (p_to1 - p_from1) * (p_to2 - p_from2) + p_from2;
    }
}

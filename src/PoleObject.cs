/*
 * Runs one pipe pole: Spawn resets its look, caches its renderers on first use, and rolls its
 * coins, multiplier colour and activation-checker position. A Behavior_ call records a movement
 * state, and Tuning_SetGapDistance sets the pipe gap and then pushes the pole away from its
 * recorded height by that state. When the player reaches the checker, PoleActivationChecker calls
 * Activate, which plays the state's tween back once. Score tints the markers, bursts GameScene's
 * shared score particles and closes the pipes. Spawn must run before SetPipeColor, and a Behavior_
 * call must come before Tuning_SetGapDistance, since each reads what the earlier one sets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Pairs a pipe material with the colour the score markers take when the pole is not the next pipe;
/// both are set in the inspector and exposed read-only.
/// </summary>
[System.Serializable]
public struct PipeTexture
{
    [SerializeField]
    private Material m_TexMaterial;
    [SerializeField]
    private Color m_PipeColor;

    public Material TexMaterial { get { return m_TexMaterial; } }
    public Color PipeColor { get { return m_PipeColor; } }
}

public class PoleObject : MonoBehaviour
{
    /// <summary>
    /// The four score markers: Spawn caches their renderers, Score tints them and Reset turns them
    /// white again.
    /// </summary>
    public GameObject m_objectScore1;
    public GameObject m_objectScore2;
    public GameObject m_objectScore3;
    public GameObject m_objectScore4;

    /// <summary>
    /// The first top and bottom pipes carry the gap and its tweens; the second pair is hidden by
    /// Spawn and shown only by SpawnSubs.
    /// </summary>
    public GameObject m_topPipeObject;
    public GameObject m_bottomPipeObject;
    public GameObject m_topPipeObject2;
    public GameObject m_bottomPipeObject2;

    /// <summary>
    /// Rest local positions of the two main pipes; the gap is added above the top one and
    /// subtracted below the bottom one.
    /// </summary>
    public Vector3 m_topPipePosition;
    public Vector3 m_bottomPipePosition;

    public Vector2 m_difficultyChange;

    public TextMesh m_textMultiplier;
    [SerializeField]
    private PipeTexture[] m_PipeTextures;
    /// <summary>
    /// Last texture chosen by SetPipeColor; isNextPipe reads its colour for the markers.
    /// </summary>
    private PipeTexture m_currentPipeTexture;

    public GameObject m_objectCoin;
    public GameObject m_objectSubCoin;

    public GameObject m_objectActivationChecker;


    private int m_tuningDifficulty = 0;

    private int m_currentIndex;

    public int m_debugTuning = 0;

    /// <summary>
    /// Gap offset on each main pipe; MovePole adds 0.015 to it and the GAPCLOSING case adds 0.3 or
    /// 0.5.
    /// </summary>
    private float m_gapDistanceTuning = 0;

    /// <summary>
    /// Starts true, is cleared by Reset and set again by Score.
    /// </summary>
    public bool isHit = true;

    /// <summary>
    /// Read by SetActivatedPos and Activate; GAPFIXED, GAPCHANGEPOS and GAPCHOMPING have no case
    /// there, so those poles get no offset and no tween.
    /// </summary>
    private POLE_STATE m_poleType;

    [SerializeField]
    private Renderer[] m_RendererComponents;
    [SerializeField]
    private Text[] m_PositionTexts;
    [SerializeField]
    private BoxCollider2D m_ColliderComponent;
    [SerializeField]
    private GameObject[] m_flagObjects;
    [SerializeField]
    private AudioClip[] m_poleEnteredSounds;

    /// <summary>
    /// Makes the renderer caching in Spawn happen only on the first call.
    /// </summary>
    private bool m_isInit = false;

    /// <summary>
    /// Both lists stay empty until the first Spawn, so SetPipeColor and isNextPipe reach no
    /// renderers before it.
    /// </summary>
    private List<Renderer> m_ScoreRenderers = new List<Renderer>();
    private List<Renderer> m_PipeRenderers = new List<Renderer>();

    #region Properties

    private bool setFlagVisible
    {
        set
        {
            foreach (var flag in m_flagObjects)
            {
                flag.SetActive(value);
            }
        }
    }
    /// <summary>
    /// Changes only the alpha of each component renderer's material colour, keeping its RGB.
    /// </summary>
    private float setRenderersAlpha
    {
        set
        {
            foreach (var renderer in m_RendererComponents)
            {
                Color color = renderer.material.color;
                color.a = value;
                renderer.material.color = color;
            }
        }
    }
    private bool setScoreObjectsVisible
    {
        set
        {
            foreach (Renderer renderer in m_ScoreRenderers)
            {
                renderer.gameObject.SetActive(value);
            }
        }
    }
    /// <summary>
    /// True paints every marker white; false paints them in the current texture's colour.
    /// </summary>
    public bool isNextPipe
    {
        set
        {
            foreach (Renderer renderer in m_ScoreRenderers)
            {
                renderer.material.color = (value) ? (Color.white) : (m_currentPipeTexture.PipeColor);
            }
        }
    }
    public bool setPosTextsVisible
    {
        set
        {
            foreach (Text posText in m_PositionTexts)
            {
                posText.gameObject.SetActive(value);
            }
        }
    }

    #endregion

    /// <summary>
    /// While true, Activate returns at once; only Behavior_GapMoving, GapClosing and GapFixedAnim
    /// clear it, and the first Activate afterwards sets it again, so one arming gives one tween.
    /// </summary>
    private bool isActivate = true;

    /// <summary>
    /// Hiding leaves the old text in place; only a visible call writes the number into every
    /// position text.
    /// </summary>
    public void setPosText(int _getPos = 0, bool _setVisible = true)
    {
        setPosTextsVisible = _setVisible;

        if (_setVisible)
        {
            foreach (Text posText in m_PositionTexts)
            {
                posText.text = _getPos.ToString();
            }
        }
    }

    /// <summary>
    /// Spawn puts the pole back in its normal look (flags hidden, collider centred, text hidden,
    /// markers white and shown, full alpha), then rolls coins, colours the multiplier text and
    /// places the checker.
    /// </summary>
    public void Spawn(int tuningDifficulty, int currentIndex)
    {
        if (!m_isInit)
        {
            // First call only; each marker and pipe object needs a Renderer here.
            m_ScoreRenderers.Clear();
            foreach (GameObject item in new GameObject[] { m_objectScore1, m_objectScore2, m_objectScore3, m_objectScore4 })
            {
                m_ScoreRenderers.Add(item.GetComponent<Renderer>());
            }

            m_PipeRenderers.Clear();
            foreach (GameObject item in new GameObject[] { m_topPipeObject, m_bottomPipeObject, m_topPipeObject2, m_bottomPipeObject2 })
            {
                m_PipeRenderers.Add(item.GetComponent<Renderer>());
            }
            
            m_isInit = true;
        }

        setFlagVisible = false;

        // Reset to Normal State.
        m_ColliderComponent.offset = Vector2.zero; 
        setPosText(0, false);
        isNextPipe = true;
        setRenderersAlpha = 1;
        setScoreObjectsVisible = true;

        m_tuningDifficulty = tuningDifficulty;
        m_currentIndex = currentIndex;

        // One band per 10 poles, counted from index 9, capped at 5 and then lowered by one: index
        // 8 gives floor(9/10)+1-1 = 0, index 9 gives 1, index 25 gives floor(26/10)+1-1 = 2.
        int currentMultiplier = Mathf.FloorToInt((currentIndex + 1) / 10f) + 1; //start at 0
        if (currentMultiplier >= 5)
        {
            currentMultiplier = 5;
        }

        currentMultiplier = currentMultiplier - 1;

        m_textMultiplier.text = string.Empty;

        // Bands 0 and 1 use the first colour in GameScene's list; bands 2, 3 and 4 use entries 1,
        // 2 and 3.
        switch (currentMultiplier)
        {
            case 2:
                m_textMultiplier.color = GameScene.instance.m_listTextMultiplierColor[1];
                break;
            case 3:
                m_textMultiplier.color = GameScene.instance.m_listTextMultiplierColor[2];
                break;
            case 4:
                m_textMultiplier.color = GameScene.instance.m_listTextMultiplierColor[3];
                break;
            case 5:
                m_textMultiplier.color = GameScene.instance.m_listTextMultiplierColor[4];
                break;
            default:
                m_textMultiplier.color = GameScene.instance.m_listTextMultiplierColor[0];
                break;
        }

        // Sub-coin odds rise with index; Range(0,100) returns 0 to 99, so the tests pass 29, 39,
        // 59 and 79 times in 100, past index 20 it always appears, and indexes 0 and 1 never roll.
        if (currentIndex > 20)
        {
            SpawnCoin();
        }
        else if (currentIndex > 15)
        {
            if (UnityEngine.Random.Range(0, 100) > 20)
            {
                SpawnCoin();
            }
        }
        else if (currentIndex > 10)
        {
            if (UnityEngine.Random.Range(0, 100) > 40)
            {
                SpawnCoin();
            }
        }
        else if (currentIndex > 5)
        {
            if (UnityEngine.Random.Range(0, 100) > 60)
            {
                SpawnCoin();
            }
        }
        else if (currentIndex > 1)
        {
            if (UnityEngine.Random.Range(0, 100) > 70)
            {
                SpawnCoin();
            }
        }

        // A separate roll, passing 39 times in 100, shows the main coin at a fixed spot below the
        // pole's centre.
        if (UnityEngine.Random.Range(0, 100) > 60)
        {
            m_objectCoin.SetActive(true);
            m_objectCoin.transform.localPosition = new Vector3(0f, -0.665f, 0f);
        }
     
        float checkerPos = 0;

        // Modes 0 and 3 put the checker 2.17 to the right and mode 1 at 2.5; any other mode leaves
        // it at 0.
        switch (GameScene.instance.GetMode())
        {
            case 0://story mode
            case 3:
            checkerPos = 2.17f;
            break;
            case 1:
            checkerPos = 2.5f;
            break;
        }
        m_objectActivationChecker.transform.localPosition = new Vector3(checkerPos, 0, 0);

        m_topPipeObject2.gameObject.SetActive(false);
        m_bottomPipeObject2.gameObject.SetActive(false);

    }

    public void LevelMode_RefreshActivationPos()
    {
        // The checker's x follows the camera's orthographic size; size 191.5 puts it at 2.
        m_objectActivationChecker.transform.localPosition = new Vector3(Camera.main.orthographicSize / 95.75f, 0, 0); 
    }


    private void SpawnCoin()
    {
        m_objectSubCoin.SetActive(true);
    }

    public void FlyCoin()
    {
    }
    #region Coloring
    /// <summary>
    /// Swaps the chosen texture's material to GameScene's diffuse shader and gives it to every pipe
    /// and component renderer; m_PipeTextures needs at least one entry, since the index is taken
    /// modulo its length.
    /// </summary>
    public void SetPipeColor(int index)
    {
        m_currentPipeTexture = m_PipeTextures[index % m_PipeTextures.Length];
        Material material = m_currentPipeTexture.TexMaterial;
        material.shader = GameScene.instance.getShader(ShaderEnum.Diffuse);
        foreach (Renderer pipeRenderer in m_PipeRenderers)
        {
            pipeRenderer.material = material;
        }
        foreach (Renderer renderer in m_RendererComponents)
        {
            renderer.material = material;
        }
    }



 
    #endregion


    public void Tuning_SetGapDistance(float gapDistance)
    {
        // Stops running pipe tweens so the positions set below are not moved by them.
        LeanTween.cancel(m_bottomPipeObject);
        LeanTween.cancel(m_topPipeObject);

        m_gapDistanceTuning = UnityEngine.Random.Range(m_difficultyChange.x, m_difficultyChange.y);
        int bestScore = GameScene.instance.GetBestScore();
        if (m_currentIndex > (50 - bestScore))
        {
            m_gapDistanceTuning = UnityEngine.Random.Range(-0.025f, -0.020f);
        }
        else if (m_currentIndex > (40 - bestScore))
        {
            m_gapDistanceTuning = UnityEngine.Random.Range(-0.020f, -0.010f);

        }
        else if (m_currentIndex > (30 - bestScore))
        {
            m_gapDistanceTuning = UnityEngine.Random.Range(0f, -0.010f);

        }
        else if (m_currentIndex > (20 - bestScore))
        {
            m_gapDistanceTuning = UnityEngine.Random.Range(0.00f, 0.020f);

        }
        else if (m_currentIndex > (10 - bestScore))
        {
            m_gapDistanceTuning = UnityEngine.Random.Range(0.00f, 0.035f);

        }
        else if (m_currentIndex > (7 - bestScore))
        {
            m_gapDistanceTuning = UnityEngine.Random.Range(0.035f, 0.040f);

        }
        else if (m_currentIndex > (5 - bestScore))
        {
            m_gapDistanceTuning = UnityEngine.Random.Range(0.035f, 0.050f);
        }
        else
        {
            m_gapDistanceTuning = UnityEngine.Random.Range(0.050f, 0.060f);

        }

        float mul = 1f;

        if(m_currentIndex <= 5 && GameScene.instance.GetBestScore() < 5)
        {
            m_gapDistanceTuning = (0.24f * mul);
        }
        else if (m_currentIndex <= 10 && GameScene.instance.GetBestScore() < 10)
        {
            m_gapDistanceTuning = (0.21f * mul);
        }
        else if (m_currentIndex >= 20)
        {
            m_gapDistanceTuning = 0.19f * mul;
        }
        else if (m_currentIndex >= 10)
        {
            m_gapDistanceTuning = 0.20f * mul;
        }
        else
        {
            m_gapDistanceTuning = 0.210f * mul;

        }

        // The applied gap is the argument: 0.2 places the top pipe 0.2 above and the bottom pipe
        // 0.2 below their rest positions.
        m_gapDistanceTuning = gapDistance;
        m_topPipeObject.transform.localPosition = m_topPipePosition + new Vector3(0, m_gapDistanceTuning, 0);
        m_bottomPipeObject.transform.localPosition = m_bottomPipePosition - new Vector3(0, m_gapDistanceTuning, 0);

        // Runs after the gap is placed, because the GAPCLOSING case widens that gap further.
        SetActivatedPos();
    }

    private float exactYPosition = 0;
    /// <summary>
    /// Records the pole's world y as exactYPosition, the height Activate's tweens return to, and
    /// only then moves the pole away from it according to m_poleType.
    /// </summary>
    private void SetActivatedPos()
    {
        exactYPosition = gameObject.transform.position.y;

        switch (m_poleType)
        {
            case POLE_STATE.GAPMOVING:
                // Above y 87 the pole moves down, otherwise up; a GAPMOVING pole at y 100 drops to
                // 50 and later tweens back up to 100.
                if (gameObject.transform.position.y > 87f)
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 50f, gameObject.transform.position.z);
                }
                else
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 50f, gameObject.transform.position.z);
                }
                break;
            case POLE_STATE.GAPCLOSING:
                LeanTween.cancel(m_bottomPipeObject);
                LeanTween.cancel(m_topPipeObject);

                // The gap opens 0.5 wider in modes 0 and 2 and 0.3 wider otherwise, so ForceClose
                // has room to close it.
                float addedValue = 0.3f;
                switch (GameScene.instance.GetMode())
                {
                    case 0://Story mode
                    addedValue = 0.5f;

                    break;
                    case 2://level mode
                    addedValue = 0.5f;

                    break;
                }
                m_topPipeObject.transform.localPosition = m_topPipePosition + new Vector3(0, m_gapDistanceTuning+addedValue, 0);
                m_bottomPipeObject.transform.localPosition = m_bottomPipePosition - new Vector3(0, m_gapDistanceTuning+addedValue, 0);
                break;
            case POLE_STATE.GAPFIXEDANIM:
                // Same direction rule as GAPMOVING but a 15-unit shift.
                if (gameObject.transform.position.y > 87f)
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 15f, gameObject.transform.position.z);
                }
                else
                {
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 15f, gameObject.transform.position.z);
                }
                break;

        }

    }

    public void IntroAnim_Fixed()
    {

    }

    public void IntroAnim_ClawIn()
    {

    }

    public void IntroAnim_MoveIn()
    {

    }

    /// <summary>
    /// The Behavior_ methods only record a state, and the ones that clear isActivate arm the pole;
    /// call one before Tuning_SetGapDistance, whose SetActivatedPos reads the state.
    /// </summary>
    public void Behavior_GapFixed()
    {
        m_poleType = POLE_STATE.GAPFIXED;
    }

    public void Behavior_GapMoving()
    {
        isActivate = false;

        m_poleType = POLE_STATE.GAPMOVING;
    }

    public void Behavior_GapClosing()
    {
        isActivate = false;

        m_poleType = POLE_STATE.GAPCLOSING;
    }

    public void Behavior_GapChangePos()
    {
        m_poleType = POLE_STATE.GAPCHANGEPOS;
    }

    public void Behavior_Chomping()
    {
        m_poleType = POLE_STATE.GAPCHOMPING;
    } 

    public void Behavior_GapFixedAnim()
    {
        isActivate = false;

        m_poleType = POLE_STATE.GAPFIXEDANIM;
    }

    /// <summary>
    /// Tweens the pole back to its recorded y over 0.7 s; in mode 0 the checker also moves to 1.17.
    /// </summary>
    public void MoveFixedAnimPole()
    {
        LeanTween.moveY(gameObject, exactYPosition, 0.7f);
        int currentMode = GameScene.instance.GetMode();
        switch (currentMode)
        {
            case 0:
                m_objectActivationChecker.transform.localPosition = new Vector3(1.17f, 0, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Stops tweens on both main pipes and on the pole itself.
    /// </summary>
    public void CancelAnims()
    {
        LeanTween.cancel(m_topPipeObject);
        LeanTween.cancel(m_bottomPipeObject);
        LeanTween.cancel(gameObject);
    }

    /// <summary>
    /// Loops the pole back and forth between its shifted y and exactYPosition, two seconds each
    /// way, and sets both pipes 0.015 beyond the tuned gap.
    /// </summary>
    public void MovePole()
    {
        float duration = UnityEngine.Random.Range(1.8f, 2.6f);
        duration = 2;
        LeanTween.moveY(gameObject, exactYPosition, duration).setLoopPingPong();
        m_topPipeObject.transform.localPosition = m_topPipePosition + new Vector3(0, m_gapDistanceTuning+0.015f, 0);
        m_bottomPipeObject.transform.localPosition = m_bottomPipePosition - new Vector3(0, m_gapDistanceTuning + 0.015f, 0);
    }

    /// <summary>
    /// Tweens the pipes to the fixed local heights 0.44 and -1.77, taking 3.5 s in mode 0, 3 s in
    /// mode 2 and 2.7 s in any other mode.
    /// </summary>
    public void ForceClose()
    {
        float timeDuration = 2.7f;
        switch (GameScene.instance.GetMode())
        {
            case 0://Story mode
                timeDuration = 3.5f;
                break;
            case 2://level mode
                timeDuration = 3f;
                break;
        }

        LeanTween.moveLocalY(m_topPipeObject, 0.44f, timeDuration);
        LeanTween.moveLocalY(m_bottomPipeObject, -1.770f, timeDuration);
    }
    /// <summary>
    /// Same targets as ForceClose but over one second, starting from wherever the pipes are.
    /// </summary>
    private void CloseFromCurrentPos()
    {
        float timeDuration = 1f;
        LeanTween.moveLocalY(m_topPipeObject, 0.44f, timeDuration);
        LeanTween.moveLocalY(m_bottomPipeObject, -1.770f, timeDuration);
    }
    private void CloseIn()
    {
        LeanTween.cancel(gameObject);
        LeanTween.cancel(m_bottomPipeObject);
        LeanTween.cancel(m_topPipeObject);
        float timeDuration = UnityEngine.Random.Range(2f, 2.8f);
        float addedValue = UnityEngine.Random.Range(0.3f, 0.5f);
        LeanTween.moveLocal(m_topPipeObject, (m_topPipePosition + new Vector3(0, -addedValue, 0)), timeDuration);
        LeanTween.moveLocal(m_bottomPipeObject, (m_bottomPipePosition - new Vector3(0, -addedValue, 0)), timeDuration);

    }

    /// <summary>
    /// Each armed pole runs its state's tween once; states without a case only set the flag.
    /// </summary>
    public void Activate()
    {
        if (isActivate) return;

        isActivate = true;

        switch (m_poleType)
        {
            case POLE_STATE.GAPMOVING:
                MovePole();
                break;
            case POLE_STATE.GAPCLOSING:
                ForceClose();
                break;
            case POLE_STATE.GAPFIXEDANIM:
                MoveFixedAnimPole();
                break;

        }
    }

    /// <summary>
    /// Colour the markers tween to when the pole is scored.
    /// </summary>
    public Color m_colorScore;

    /// <summary>
    /// Score places GameScene's two shared particle systems on the first two markers and bursts 15
    /// to 19 particles from each; _isFlag picks the second entered sound, so two clips are needed.
    /// </summary>
    public void Score(bool _isFlag = false)
    {
        isHit = true;

        LeanTween.color(m_objectScore1, m_colorScore, 0.2f);
        LeanTween.color(m_objectScore2, m_colorScore, 0.2f);
        LeanTween.color(m_objectScore3, m_colorScore, 0.2f);
        LeanTween.color(m_objectScore4, m_colorScore, 0.2f);

        GameScene.instance.m_particleScore1.transform.position = m_objectScore1.transform.position;
        GameScene.instance.m_particleScore2.transform.position = m_objectScore2.transform.position;

        GameScene.instance.m_particleScore1.gameObject.SetActive(true);
        GameScene.instance.m_particleScore2.gameObject.SetActive(true);

        GameScene.instance.m_particleScore1.gameObject.GetComponent<ParticleSystem>().startSpeed = 50.0f;
        GameScene.instance.m_particleScore2.gameObject.GetComponent<ParticleSystem>().startSpeed = 50.0f;
        GameScene.instance.m_particleScore1.gameObject.GetComponent<ParticleSystem>().Emit(UnityEngine.Random.Range(15, 20)); //how many particle you want.
        GameScene.instance.m_particleScore2.gameObject.GetComponent<ParticleSystem>().Emit(UnityEngine.Random.Range(15, 20)); //how many particle you want.

        // Running gap tweens are cancelled so the close starts from the pipes' present spot.
        LeanTween.cancel(m_topPipeObject);
        LeanTween.cancel(m_bottomPipeObject);
        // Mode 1 also hides the markers and fades the pole out; modes outside 0 to 3 skip the
        // close.
        switch (GameScene.instance.GetMode())
        {
            case 1:
                CloseFromCurrentPos();
                setScoreObjectsVisible = false;
                StartCoroutine(renderAlphaAnim());
                break;
            case 0:
            case 2:
            case 3:
                CloseFromCurrentPos();
                break;
        }

        ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_poleEnteredSounds[(_isFlag) ? (1) : (0)]);
    }

    /// <summary>
    /// Puts the pipe renderers on the transparent shader, then fades the component renderers over
    /// about 1.33 s, since time moves 0.75 per second toward 1.
    /// </summary>
    private IEnumerator renderAlphaAnim()
    {
        foreach (var pipeRenderer in m_PipeRenderers)
        {
            pipeRenderer.material.shader = GameScene.instance.getShader(ShaderEnum.Transparent);
        }

        float _currentTime = 0.0f;
        float _currentAlpha = 1.0f;
        // Ends once _currentTime reaches 1 and the alpha is 0.
        while (_currentTime < 1f)
        {
            yield return new WaitForEndOfFrame();
            // Alpha is pulled toward 0 by the growing time fraction, so it falls faster than
            // linear and reaches 0 when time hits 1; at 60 fps the first frame gives time 0.0125
            // and alpha 0.9875.
            _currentTime = Mathf.MoveTowards(_currentTime, 1f, Time.deltaTime * 0.75f);
            _currentAlpha = Mathf.Lerp(_currentAlpha, 0.0f, _currentTime);
            setRenderersAlpha = _currentAlpha;
        }
    }

    /// <summary>
    /// A larger, faster burst, 55 to 79 particles per system at speed 100, from wherever Score last
    /// placed the particle systems.
    /// </summary>
    public void EmitSuccess()
    {
        GameScene.instance.m_particleScore1.gameObject.GetComponent<ParticleSystem>().startSpeed = 100.0f;
        GameScene.instance.m_particleScore2.gameObject.GetComponent<ParticleSystem>().startSpeed = 100.0f;
        GameScene.instance.m_particleScore1.gameObject.GetComponent<ParticleSystem>().Emit(UnityEngine.Random.Range(55, 80)); //how many particle you want.
        GameScene.instance.m_particleScore2.gameObject.GetComponent<ParticleSystem>().Emit(UnityEngine.Random.Range(55, 80)); //how many particle you want.
    }

    /// <summary>
    /// Clears the scored flag and turns the markers white at once; pipes, flags and coins stay as
    /// they are.
    /// </summary>
    public void Reset()
    {
        isHit = false;

        m_objectScore1.GetComponent<Renderer>().material.color = Color.white;
        m_objectScore2.GetComponent<Renderer>().material.color = Color.white;
        m_objectScore3.GetComponent<Renderer>().material.color = Color.white;
        m_objectScore4.GetComponent<Renderer>().material.color = Color.white;
    }

    public void SpawnSubs(int count)
    {
        // Shows the second pipe pair that Spawn hides.
        m_topPipeObject2.gameObject.SetActive(true);
        m_bottomPipeObject2.gameObject.SetActive(true);
    }
    public void setFlagPole()
    {
        // Shifts the collider 0.15 left and shows the flags; Spawn undoes both.
        m_ColliderComponent.offset = new Vector2(-0.15f, 0f);
        setFlagVisible = true;
    }
}

/*
 * Holds a series of palettes as parallel color lists read at the shared index curIdx. It paints
 * the camera background, the two parallax sprites, the general clouds and the clouds of every
 * registered ring. Initialize snaps everything to entry 0. ChangeColor runs a coroutine that fades
 * from curIdx to curIdx + 1 over colorDuration seconds and only then advances the index. Rings add
 * themselves to listOfGameRings in their Awake. The cloud and parallax lists are read at every
 * index the background list reaches, so each needs at least that many entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColorMgr : ZSingleton<ColorMgr>
{


    [Header("ObjectsToApply")]
    [SerializeField] private Camera objCamera;
    [SerializeField] private SpriteRenderer objParallaxHouse;
    [SerializeField] private SpriteRenderer objParallaxLights;

    private int curIdx = 0;
    [SerializeField] private float colorDuration;

    /// <summary>
    /// Every ring's clouds are recolored together with the scene, both on reset and during a fade.
    /// </summary>
    public List<Rings> listOfGameRings = new List<Rings>();

    [Header("Colors")]
    [SerializeField] private List<Color> listOfBgColors = new List<Color>();
    [SerializeField] private List<Color> listOfCloudColors = new List<Color>();
    [SerializeField] private List<Color> listOfParallaxBGColor = new List<Color>();
    [SerializeField] private List<Color> listOfParallaxFGColor = new List<Color>();
    [SerializeField] private List<SpriteRenderer> listOfGeneralClouds = new List<SpriteRenderer>();

    public void Awake()
    {

    }

    /// <summary>
    /// Stops a running fade and snaps every target back to the first palette entry, for a new run.
    /// </summary>
    public void Initialize()
    {
        // The coroutine is started by its name string, so it is stopped the same way; a fade still
        // running would otherwise overwrite these reset colors on later frames.
        StopCoroutine("ChangeColorCoroutine");
        curIdx = 0;
        objCamera.backgroundColor = listOfBgColors[curIdx];

        foreach (var v in listOfGeneralClouds)
        {
            v.color = listOfCloudColors[curIdx];
        }

        objParallaxHouse.color = listOfParallaxBGColor[curIdx];
        objParallaxLights.color = listOfParallaxFGColor[curIdx];

        foreach (var v in listOfGameRings)
        {
            foreach(var k in v.listOfClouds)
            {
                k.color = listOfCloudColors[curIdx];
            }
        }
    }

    public void ChangeColor()
    {
        // There is no further color after the last entry: with 4 entries, curIdx stops at 3 and
        // later calls do nothing.
        if (curIdx >= listOfBgColors.Count - 1)
        {
            return;
        }

        // Restarting drops a fade in progress; because curIdx only advances at the end, the new
        // fade starts again from the same start colors.
        StopCoroutine("ChangeColorCoroutine");
        StartCoroutine("ChangeColorCoroutine");
    }

    /// <summary>
    /// Reads the entry the last finished fade reached, so during a fade it still returns the old
    /// color.
    /// </summary>
    public Color GetCloudColor()
    {
        return listOfCloudColors[curIdx];
    }

    private IEnumerator ChangeColorCoroutine()
    {
        float t = 0;
        // Both endpoints are captured once, so the fade is linear in time.
        int nextIdx = curIdx + 1;

        Color startColor = listOfBgColors[curIdx];
        Color endColor = listOfBgColors[nextIdx];

        Color startColorCloud = listOfCloudColors[curIdx];
        Color endColorCloud = listOfCloudColors[nextIdx];

        Color startParallaxBGColor = listOfParallaxBGColor[curIdx];
        Color endParallaxBGColor = listOfParallaxBGColor[nextIdx];

        Color startParallaxFGColor = listOfParallaxFGColor[curIdx];
        Color endParallaxFGColor = listOfParallaxFGColor[nextIdx];

        while (t < colorDuration)
        {
            // t can pass colorDuration on the last frame; Color.Lerp clamps the factor to 1, so
            // the colors land exactly on the next entry.
            t += Time.deltaTime;

            //bg color
            objCamera.backgroundColor = Color.Lerp(startColor, endColor, t / colorDuration);

            //cloud color;
            foreach (var v in listOfGeneralClouds)
            {
                v.color = Color.Lerp(startColorCloud, endColorCloud, t / colorDuration);
            }

            //parallax color
            objParallaxHouse.color = Color.Lerp(startParallaxBGColor, endParallaxBGColor, t / colorDuration);
            objParallaxLights.color = Color.Lerp(startParallaxFGColor, endParallaxFGColor, t / colorDuration);

            foreach (var v in listOfGameRings)
            {
                foreach (var k in v.listOfClouds)
                {
                    k.color = Color.Lerp(startColorCloud, endColorCloud, t / colorDuration);
                }
            }

            yield return null;
        }

        // Advancing only after the loop means an interrupted fade never skips an entry.
        curIdx++;
    }
}

/*
 * Lays rings out in a row along x, taking heights from randSequencePos through the rotating index
 * yTuning. InitialSpawn places five rings 80 units apart starting at x = 200. Each later Spawn,
 * called when a ring is scored, adds one ring beyond the last, tilted by a score-based chance.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : ZSingleton<SpawnManager>
{
    [SerializeField] private GameObject prefabRings;
    [SerializeField] private GameObject prefabClouds;
    [SerializeField] private float curXPos;

    [SerializeField] private int skipCount;

    [SerializeField] private int yTuning;


    GameObject currentCloud;

    [SerializeField] List<Rings> listOfAllRings = new List<Rings>(); 

    public List<float> randSequencePos = new List<float>();

    public void Awake()
    {
        ZSingleton<ZObjectMgr>.Instance.AddNewObject(prefabRings, 10, prefabRings.name);
    }

    public void InitialSpawn()
    {
        curXPos = 200;

        // A random start index varies the height pattern from run to run.
        yTuning = Random.Range(0, randSequencePos.Count);

        for (int i=0; i<5; i++)
        {
            yTuning++;

            // Modulo wraps the index: with 6 entries, yTuning 7 selects entry 1.
            int idx = (yTuning % randSequencePos.Count);
            float curYPos = randSequencePos[idx];

            GameObject ring = ZSingleton<ZObjectMgr>.Instance.Spawn2D(prefabRings.name, new Vector2(0, 0));
            ring.GetComponent<Rings>().Initialize();

            // The first three rings use integer Random.Range, which excludes 20, giving heights
            // from -20 to 19.
            curYPos = i < 3 ?  Random.Range(-20,20) : randSequencePos[idx];

            ring.transform.localPosition = new Vector3(curXPos, curYPos, 0);
            // The five rings sit at 200 to 520, leaving curXPos at 600 for the first Spawn.
            curXPos += 80;
        }
    }


    public void Spawn()
    {
        skipCount += 1;
        yTuning += 1;
        int idx = (yTuning % randSequencePos.Count);
        float curYPos = randSequencePos[idx];



        float rotate = 0;

        float score = GameScene.instance.GetScore();

        // Tilt chance by score: 5 and 6 get 39 in 100, every other score below 14 gets 69 in 100,
        // and above 15 it is 59 in 100. Scores 14 and 15 are never tilted. A tilt is -30 to 29
        // degrees.
        if (score < 7 && score > 4)
        {
            rotate = Random.Range(0, 100) > 60 ? Random.Range(-30, 30) : 0;
        }

        else if (score < 14)
        {
            rotate = Random.Range(0, 100) > 30 ? Random.Range(-30, 30) : 0;
        }

        else if (score > 15)
        {
            rotate = Random.Range(0, 100) > 40 ? Random.Range(-30, 30) : 0;
        }

        GameObject ring = ZSingleton<ZObjectMgr>.Instance.Spawn2D(prefabRings.name, new Vector2(curXPos, curYPos));
        ring.transform.localEulerAngles = new Vector3(0, 0, rotate);
        ring.GetComponent<Rings>().Initialize();

        // Every tenth spawn leaves a 150 unit gap; otherwise the gap is 60 on 29 rolls in 100 and
        // 90 on the rest.
        if (skipCount >= 10)
        {
            curXPos += 150;
            skipCount = 0;
        }

        else
        {
            curXPos += Random.Range(0, 100) > 70 ? 60 : 90;
        }
    }
}

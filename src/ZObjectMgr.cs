using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of inactive clones kept by name. Spawn2D hands out an inactive one, or once all are out
/// the one spawned longest ago.
/// </summary>
public class ZObjectMgr : ZSingleton<ZObjectMgr>
{
    // Each list runs from the least to the most recently spawned clone.
    private Dictionary<string, List<GameObject>> m_dictPools = new Dictionary<string, List<GameObject>>();

    public void AddNewObject(GameObject p_prefab, int p_count, string p_name)
    {
        if (!m_dictPools.ContainsKey(p_name))
        {
            m_dictPools[p_name] = new List<GameObject>();
        }

        for (int i = 0; i < p_count; i++)
        {
            GameObject obj = Instantiate(p_prefab);
            obj.SetActive(false);
            m_dictPools[p_name].Add(obj);
        }
    }

    public GameObject Spawn2D(string p_name, Vector2 p_pos)
    {
        List<GameObject> pool = m_dictPools[p_name];
        GameObject obj = pool.Find(item => !item.activeSelf) ?? pool[0];

        pool.Remove(obj);
        pool.Add(obj);

        obj.transform.position = new Vector3(p_pos.x, p_pos.y, obj.transform.position.z);
        obj.SetActive(true);
        return obj;
    }

    public void ResetAll()
    {
        foreach (List<GameObject> pool in m_dictPools.Values)
        {
            foreach (GameObject obj in pool)
            {
                obj.SetActive(false);
            }
        }
    }
}

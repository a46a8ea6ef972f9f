/*
 * Keeps one list of created objects per Resources path and reuses the inactive ones. Spawn takes
 * an inactive pooled object or instantiates a new one, places it at the given transform and calls
 * Spawn on each IControl on it. UnSpawn calls UnSpawn on each IControl, then deactivates the
 * object so Spawn can hand it out again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：按Resources路径缓存物体，回收后再次取出
/// </summary>
public class PoolControl
{
    private static PoolControl _instance;
    public static PoolControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PoolControl();
            }
            return _instance;
        }
    }

    private Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    public GameObject Spawn(string path, Transform pos)
    {
        if (!pools.ContainsKey(path))
        {
            pools.Add(path, new List<GameObject>());
        }
        List<GameObject> list = pools[path];
        // Drops destroyed objects first, since Unity's == null is true for them, so Find never
        // reads activeSelf on a destroyed one.
        list.RemoveAll(item => item == null);
        GameObject obj = list.Find(item => !item.activeSelf);
        if (obj == null)
        {
            obj = Object.Instantiate(Resources.Load<GameObject>(path), pos.position, pos.rotation);
            list.Add(obj);
        }
        else
        {
            obj.transform.position = pos.position;
            obj.transform.rotation = pos.rotation;
            obj.SetActive(true);
        }
        foreach (IControl item in obj.GetComponents<IControl>())
        {
            item.Spawn();
        }
        return obj;
    }

    public void UnSpawn(GameObject obj)
    {
        foreach (IControl item in obj.GetComponents<IControl>())
        {
            item.UnSpawn();
        }
        obj.SetActive(false);
    }
}

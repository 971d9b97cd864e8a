using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池: inactive objects kept by pool key, reused before a new one is instantiated.
/// </summary>
public class ObjectPool : MonoSingleton<ObjectPool>
{
    private Dictionary<string, Stack<GameObject>> pool = new Dictionary<string, Stack<GameObject>>();

    public GameObject GetObjectFormPool(string name, Vector3 pos)
    {
        GameObject go;
        if (pool.ContainsKey(name) && pool[name].Count > 0)
        {
            go = pool[name].Pop();
        }
        else
        {
            go = Instantiate(Resources.Load<GameObject>(name));
        }
        go.transform.position = pos;
        go.SetActive(true);
        foreach (IReusable reusable in go.GetComponents<IReusable>())
        {
            reusable.OnSpawn();
        }
        return go;
    }

    public void ReturnObjectToPool(string name, GameObject obj)
    {
        obj.SetActive(false);
        foreach (IReusable reusable in obj.GetComponents<IReusable>())
        {
            reusable.OnUnSpawn();
        }
        if (!pool.ContainsKey(name))
        {
            pool.Add(name, new Stack<GameObject>());
        }
        pool[name].Push(obj);
    }
}

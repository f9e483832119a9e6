using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inactive copies of one prefab under a container. A free element is an inactive one; with
/// autoExpand the pool grows when none is free.
/// </summary>
public class ObjectPool<T> where T : MonoBehaviour
{
    public bool autoExpand { get; set; }

    private readonly T prefab;
    private readonly Transform container;
    private readonly List<T> pool = new List<T>();

    public ObjectPool(T prefab, int count, Transform container)
    {
        this.prefab = prefab;
        this.container = container;

        for (int i = 0; i < count; i++)
        {
            CreateObject(false);
        }
    }

    private T CreateObject(bool isActiveByDefault)
    {
        T createdObject = Object.Instantiate(prefab, container);
        createdObject.gameObject.SetActive(isActiveByDefault);
        pool.Add(createdObject);
        return createdObject;
    }

    public T GetFreeElement()
    {
        foreach (var element in pool)
        {
            if (!element.gameObject.activeInHierarchy)
            {
                element.gameObject.SetActive(true);
                return element;
            }
        }

        if (autoExpand)
        {
            return CreateObject(true);
        }

        throw new System.Exception($"No free element in the pool of {typeof(T).Name}");
    }
}

/*
 * Recycles GameObjects: Release parks an object under an inactive parent, and Pop hands back the
 * oldest parked object, or null when none is left. Init must run before Release, since it creates
 * that parent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Object pool
/// </summary>
public class GameObjectPool {
    private GameObject m_parent;
    private Queue<GameObject> m_pool = new Queue<GameObject>();

    /// <summary>
    /// Static and shared by all pools, so each parent gets a distinct name.
    /// </summary>
    private static int m_poolCount = 0;

    public void Init()
    {
        m_parent           = new GameObject();
        m_parent.name      = "GO Pool_" + m_poolCount;
        m_parent.SetActive(false);
        m_parent.transform.position = new Vector3(0, 0, -10000);

        ++m_poolCount;
    }

    public GameObject Pop()
    {
        if (m_pool.Count <= 0) return null;
        return m_pool.Dequeue();
    }

    public void Release( GameObject obj )
    {
        obj.transform.parent = m_parent.transform;
        obj.transform.localPosition = Vector3.zero;
        m_pool.Enqueue(obj);
    }

    public void Dispose()
    {
        m_pool.Clear();
        // Only the queue is emptied; the pooled objects and the parent are not destroyed here.
        Tools.ClearMemory();
    }
}

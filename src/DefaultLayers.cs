/*
 * Keeps one DefaultLayers instance: any later one hands its children to the first and destroys
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class DefaultLayers : LayerManager
{
    public static DefaultLayers Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Children are copied to a list first, because reparenting them while enumerating the
            // transform would change the collection being enumerated.
            List<Transform> childs = new List<Transform>();
            foreach (Transform child in transform)
            {
                childs.Add(child);
            }

            foreach (Transform child in childs)
            {
                child.parent = Instance.transform;
            }
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Only the current instance clears Instance, so destroying a duplicate leaves the first
        // one registered.
        if (this == Instance)
        {
            Instance = null;
        }
    }
}

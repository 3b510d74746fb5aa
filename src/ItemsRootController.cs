/*
 * Keeps a single ItemsRootController: a later instance moves its children under the first and
 * destroys itself. Subscribers to OnEnableEventHandler are notified every time the object is
 * enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ItemsRootController : MonoBehaviour
{
    public static ItemsRootController Instance { get; private set; }

    public event EventHandler<EventArgs> OnEnableEventHandler;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Children are gathered into a list before reparenting, so the transform is not
            // changed while it is being enumerated.
            List<Transform> childs = new List<Transform>();
            foreach (Transform child in transform)
            {
                childs.Add(child);
            }

            foreach (Transform child in childs)
            {
                child.parent = Instance.transform;
            }

            childs = null;

            Destroy(gameObject);
        }
    }

    void OnEnable()
    {
        if (this.OnEnableEventHandler != null)
        {
            this.OnEnableEventHandler(this, EventArgs.Empty);
        }
    }

    void OnDestroy()
    {
        // Only the current instance clears Instance, so destroying a duplicate leaves the first
        // one in place.
        if (this == Instance)
        {
            Instance = null;
        }

        // Dropping every handler on destroy means this object no longer holds references to its
        // subscribers.
        this.OnEnableEventHandler = null;
    }
}

/*
 * Calls each registered delegate in every OnGUI pass, in registration order; a delegate registered
 * twice runs twice until it is removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GUIManager : MonoBehaviour
{
    List<Action> guis = new List<Action>();

    public void Register(Action guiMethod)
    {
        guis.Add(guiMethod);
    }

    public void UnRegister(Action guiMethod)
    {
        // Removes one matching registration per call.
        guis.Remove(guiMethod);
    }

    void OnGUI()
    {
        foreach (Action gui in guis)
        {
            if (gui != null)
            {
                gui();
            }
        }
    }
}

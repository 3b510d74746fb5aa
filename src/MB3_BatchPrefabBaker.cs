/*
 * Holds an array of serializable rows, each pairing a source prefab with a result prefab.
 */
using System;
using DigitalOpus.MB.Core;
using UnityEngine;

#region Data Structures 
public class MB3_BatchPrefabBaker : MonoBehaviour
{
    public MB3_PrefabBakerRow[] prefabRows;

    [Serializable]
    public class MB3_PrefabBakerRow
    {
        public GameObject sourcePrefab;
        public GameObject resultPrefab;
    }
}
#endregion

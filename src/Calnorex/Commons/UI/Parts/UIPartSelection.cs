using System;
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Commons.UI.Parts
{
    /// <summary>
    /// A named, serializable list of part names that are enabled together when the selection is
    /// activated.
    /// </summary>
    [Serializable]
    public class UIPartSelection
    {
        [SerializeField] 
        public string Name;
        
        [SerializeField] 
        public List<string> SelectedParts = new List<string>();

        public UIPartSelection(string name)
        {
            Name = name;
        }
    }
}

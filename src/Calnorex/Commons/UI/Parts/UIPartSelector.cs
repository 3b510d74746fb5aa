/*
 * Holds named selections of child part controllers and shows one of them. Parts outside the
 * selection are disabled and parts in it are enabled. Each selected part is then cleared and
 * initialized with the model. Controllers are collected once and cached, so children added later
 * are not seen. Matching is by GameObject name, so parts with the same name share membership.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
namespace Calnorex.Commons.UI.Parts
{
    public class UIPartSelector : MonoBehaviour
    {
        public List<UIPartSelection> Selections = new List<UIPartSelection>();
        /// <summary>
        /// Filled lazily by GetPartControllers; null means the controllers have not been collected
        /// yet.
        /// </summary>
        private List<UIPartController> partControllers;

        public List<UIPartController> GetPartControllers()
        {
            if (partControllers == null)
            {
                // Passing true includes inactive children, so parts that are currently disabled
                // can still be found and re-enabled.
                var components = GetComponentsInChildren<UIPartController>(true);
                var componentsList = components.ToList();
                componentsList.Sort(delegate(UIPartController x, UIPartController y) { return string.Compare(x.Name, y.Name); });
                partControllers = componentsList;
            }
            return partControllers;
        }

        public List<string> GetPartControllersNames()
        {
            return GetPartControllers().Cast<UIPartController>().Select(part => part.Name).ToList();
        }

        private bool ExistsSelection(string name)
        {
            // Find returns the first match, so with duplicate names only the first selection
            // counts.
            return Selections.Find(p => p.Name == name) != null;
        }

        private UIPartSelection FindSelection(string name)
        {
            return Selections.Find(p => p.Name == name);
        }

        public void AddNewSelection(string name)
        {
            if (!ExistsSelection(name))
            {
                var m = new UIPartSelection(name);
                Selections.Add(m);
            }
        }

        /// <summary>
        /// The given selection is stored as is, even if its own Name differs from the name checked.
        /// </summary>
        public void AddNewSelection(string name, UIPartSelection selection)
        {
            if (!ExistsSelection(name))
            {
                Selections.Add(selection);
            }
        }

        public void RemoveSelection(string name)
        {
            // If no selection matches, Find gives null and Remove changes nothing.
            Selections.Remove(Selections.Find(p => p.Name == name));
        }

        public bool ReplaceSelectionName(string oldName, string newName)
        {
            if (oldName == newName ||
                !ExistsSelection(oldName) ||
                 ExistsSelection(newName))
            {
                return false;
            }
            // The old entry is removed and a new, empty selection is added, so the selected part
            // names are not carried over to the new name.
            RemoveSelection(oldName);
            AddNewSelection(newName);
            return true;
        }

        public string[] GetSelectionNames()
        {
            return Selections.Cast<UIPartSelection>().Select(p => p.Name).ToArray();
        }

        public void ActivateSelection(string name)
        {
            if (!ExistsSelection(name))
            {
                return;
            }

            UIPartSelection selection = FindSelection(name);
            var parts = GetPartControllers();
            // All disabling happens in one pass before any enabling. An object switched by both an
            // unselected and a selected part, such as a group member, therefore ends up active.
            foreach (UIPartController part in parts)
            {
                if (!selection.SelectedParts.Contains(part.Name))
                {
                    part.PartEnabled = false;
                }
            }

            foreach (UIPartController part in parts)
            {
                if (selection.SelectedParts.Contains(part.Name))
                {
                    part.PartEnabled = true;
                }
            }
        }

        public void Show(string selectionName, object model)
        {
            var partModel = new UIPartModelWrapper(model);
            Show(selectionName, partModel);
        }

        public void Show(string selection, IUIPartModel partModel)
        {
            ActivateSelection(selection);
            InitParts(selection, partModel);
        }

        /// <summary>
        /// Runs after ActivateSelection. Only the selected parts are cleared and then initialized,
        /// and the unselected ones keep their previous state.
        /// </summary>
        private void InitParts(string selectionName, IUIPartModel partModel)
        {
            if (!ExistsSelection(selectionName))
            {
                return;
            }

            var parts = GetPartControllers();
            UIPartSelection selection = FindSelection(selectionName);
            foreach (UIPartController part in parts)
            {
                if (selection.SelectedParts.Contains(part.Name))
                {
                    part.Clear();
                    part.Init(partModel);
                }
            }
        }


    }
}

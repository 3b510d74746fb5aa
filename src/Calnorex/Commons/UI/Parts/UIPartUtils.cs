/*
 * Refreshes every part controller under a target, including inactive ones, by clearing and
 * re-initializing each with the same model. No selection filter or cache is used.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Calnorex.Commons.UI.Parts
{
    public class UIPartUtils
    {
        public static void UpdateUIPartControllers(GameObject target, IUIPartModel model)
        {
            var parts = GetPartControllers(target);
            foreach (UIPartController part in parts )
            {
                part.Clear();
                part.Init(model);
            }
        }

        static List<UIPartController> GetPartControllers(GameObject target)
        {
            var components = target.GetComponentsInChildren<UIPartController>(true);
            var componentsList = components.ToList();
            // Sorting by name makes the Clear and Init calls run in alphabetical name order.
            componentsList.Sort(delegate(UIPartController x, UIPartController y) { return string.Compare(x.Name, y.Name); });
            return componentsList;
        }
    }
}

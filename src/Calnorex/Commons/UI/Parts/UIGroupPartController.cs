/*
 * A part controller that switches a list of extra GameObjects along with its own object, and
 * reports the shared group id as its Id.
 */
using UnityEngine;

namespace Calnorex.Commons.UI.Parts
{
    public class UIGroupPartController : UIPartController
    {
        public GameObject[] Group;

        public override bool PartEnabled
        {
            get
            {
                return base.PartEnabled;
            }
            set
            {
                // The group members are toggled first, and then the base setter switches the
                // controller's own object.
                foreach (GameObject go in Group)
                {
                    go.SetActive(value);
                }
                base.PartEnabled = value;
            }
        }

        public override string Id
        {
            get
            {
                return UIPart.Group.Id;
            }
        }

    }
}

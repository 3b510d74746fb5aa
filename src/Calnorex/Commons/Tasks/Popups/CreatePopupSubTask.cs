/*
 * Creates a popup through the PopupManager registered in Context as "popupManager" and, unless
 * told not to, shows it. Update reads its inputs from the task parameters, stores the created
 * popup in the "popup" parameter, then yields once. popupName is read with GetParameterValue,
 * while the other inputs fall back to defaults: no replacement dictionary, show true, and a show
 * option that Parse turns into Queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;

namespace Calnorex.Commons.Tasks.Popups
{
    public class CreatePopupSubTask : AbstractSubTask
    {
        public CreatePopupSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {
        }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            string popupName = this.GetParameterValue<string>("popupName");
            object replaceObj = this.TryGetParameterValue<object>("replaceObj", null);
            bool show = this.TryGetParameterValue<bool>("show", true);
            string showOption = this.TryGetParameterValue<string>("showOption", null);

            PopupManager popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
            // replaceObj is cast to Dictionary<string, object>; null passes through, while a value
            // of any other type throws InvalidCastException.
            var popup = popupManager.Create<Popup>(popupName, (Dictionary<string, object>)replaceObj);

            TrySetParameterValue("popup", popup);

            if (show)
            {
                popupManager.Show(popup, this.Parse(showOption));
            }

            yield return null;
        }

        /// <summary>
        /// Matches case-insensitively through ToLower: "OnTop" gives OnTop and "over" gives Over.
        /// Null, empty or any other text gives Queued.
        /// </summary>
        private PopupShowOption Parse(string option)
        {
            if (!string.IsNullOrEmpty(option))
            {
                switch (option.ToLower())
                {
                    case "ontop":
                        return PopupShowOption.OnTop;

                    case "over":
                        return PopupShowOption.Over;
                }
            }

            return PopupShowOption.Queued;
        }
    }
}

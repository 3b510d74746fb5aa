/*
 * Collects every UIButton under this object, inactive ones included, when the actor initializes,
 * records a dotted path for each one and hooks a shared click handler to it. On a click, the
 * handler looks up the path of the button that fired and forwards a Click event with that path to
 * the object registered as "interpretSoundEvent" in the Context. Removing unhooks the same
 * handlers and discards the map, so it relies on Init having run first.
 */
using Calnorex.Commons.Injection;
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Commons.Sounds
{
    public class SoundEventListener : Actor
    {
        /// <summary>
        /// Maps each hooked button to its path; it is null before Init and again after Removing.
        /// </summary>
        private Dictionary<UIButton, string> pathByButton = null;

        #region implemented abstract members of Actor

        public SoundEventListener()
        {
        }

        public override bool RequiresContext
        {
            get
            { 
                return false;
            }
        }

        protected override void Init()
        {
            base.Init();

            SearchUIComponents();
        }

        protected override void Removing()
        {
            RemoveButtons();

            base.Removing();
        }

        #endregion

        #region Actions methods

        /// <summary>
        /// Resolves the interpreter from the Context on every call, passing the enum name (for
        /// example "Click") as a string.
        /// </summary>
        void NotifyEvent(EventType eventType, string path)
        {
            Context.Instance.
                GetObject<InterpretSoundEvent>("interpretSoundEvent")
                .NotifyEvent(eventType.ToString(), path);
        }

        #endregion

        #region Private methods

        void SearchUIComponents()
        {
            pathByButton = new Dictionary<UIButton, string>();

            foreach(var button in this.gameObject.GetComponentsInChildren<UIButton>(true))
            {
                var path = GetPath(button);

                // When a second button produces an identical path, it is skipped entirely and gets
                // no click handler.
                if (!pathByButton.ContainsValue(path))
                {
                    pathByButton.Add(button, path);

                    EventDelegate.Add(button.onClick, OnClickHandler);


                }
            }
        }

        /// <summary>
        /// Walks up the parent chain, prepending each ancestor name until it reaches one named like
        /// this object. For example, button "Play" under "Menu" under root "Screen" gives
        /// "Screen.Menu.Play".
        /// </summary>
        string GetPath(UIButton button)
        {
            var path = button.name;

            var container = button.transform.parent;
            // When the button itself carries the root's name, no ancestors are added, so the
            // result is "Screen.Screen".
            if (path != this.gameObject.name)
            {
                while (container != null && container.name != this.gameObject.name)
                {
                    path = string.Format("{0}.{1}", container.name, path);
                    container = container.parent;
                }
            }

            return string.Format("{0}.{1}", this.gameObject.name, path);
        }

        void RemoveButtons()
        {


            foreach(var button in pathByButton.Keys)
            {
                EventDelegate.Remove(button.onClick, OnClickHandler);
             }

            pathByButton = null;
        }

        #endregion

        #region UI Listeners

        /// <summary>
        /// UIButton.current identifies the button whose onClick is being invoked. A button missing
        /// from the map leaves path null, and the event is still forwarded.
        /// </summary>
        void OnClickHandler()
        {
            string path;
            var button = UIButton.current;
            pathByButton.TryGetValue(button, out path);
            this.NotifyEvent(EventType.Click, path);
        }

        #endregion

    }
}

using System.Collections;
using UnityEngine;
using Calnorex.Commons.Injection;

namespace Calnorex.Commons.World {
    /// <summary>
    /// A world registers with the switcher in Init and unregisters in Removing. Switch turns it on
    /// or off.
    /// </summary>
    public abstract class AbstractWorld : Actor, ISwitcheableWorld {
        /// <summary>
        /// The world switcher.
        /// </summary>
        protected WorldSwitcher worldSwitcher;

        public string NameId { get; set; }

        public bool WorldEnabled { get; private set; }

        public bool SceneLoaded { get; private set; }

        public abstract ICameraController GetCamera();

        public abstract IHUDController GetHud();

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Init() {
            base.Init();
            
            worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");

            Register();
        }

        /// <summary>
        /// Registers this instance.
        /// </summary>
        public void Register() {
            worldSwitcher.RegisterWorld(this);
        }

        public void Unregister() {
            worldSwitcher.UnregisterWorld(this);
        }

        /// <summary>
        /// Switch the state of the world.
        /// </summary>
        /// <param name="worldEnabled">If set to <c>true</c> world enabled.</param>
        /// <param name="sceneLoaded">If set to <c>true</c> scene loaded.</param>
        /// <param name="param">The parameter.</param>
        public IEnumerator Switch(bool worldEnabled, bool sceneLoaded, object param) {
            // Switching to the current state only logs an error. Enable or Disable still runs
            // again.
            if (worldEnabled == WorldEnabled) {
                Debug.LogError(string.Format("Switch '{0}' to same state: {1}.", NameId, worldEnabled));
            }

            WorldEnabled = worldEnabled;
            SceneLoaded = sceneLoaded;

            IEnumerator e = worldEnabled ? Enable(param) : Disable(param);

            // The object is activated before Enable runs and deactivated only after Disable
            // finishes, because Unity cannot run a coroutine on an inactive GameObject.
            if (worldEnabled) {
                gameObject.SetActive(true);
            }

            yield return StartCoroutine(e);

            if (worldEnabled == false) {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Disables the world.
        /// </summary>
        /// <param name="param">Parameter.</param>
        public virtual IEnumerator Disable(object param) {
            // The default waits one frame.
            yield return null;
        }

        /// <summary>
        /// Enables the world.
        /// </summary>
        /// <param name="param">Parameter.</param>
        public virtual IEnumerator Enable(object param) {
            yield return null;
        }
            
        protected override void Removing() {
            // The world unregisters before base teardown so the switcher drops it while it still
            // exists.
            Unregister();

            base.Removing();
        }
    }
}

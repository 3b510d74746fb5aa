/*
 * Wraps one terrain GameObject used as a combat room, caching its first child Animator and its
 * CombatCenter child at construction. Rooms link through Exit into a chain that Remove tears down
 * from the far end.
 */
using UnityEngine;
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.Models.Combat
{
    public class CombatRoom
    {
        private string unitsPlaceholders;
        private Animator animator;
        private Vector3 position;

        #region Properties

        public CombatRoom(CombatRoomDefinition definition, GameObject gameObject, string unitsPlaceholders)
        {
            this.Definition = definition;
            this.TerrainGO = gameObject;
            this.unitsPlaceholders = unitsPlaceholders;
            this.animator = TerrainGO.GetComponentInChildren<Animator>();
            this.CombatCenter = TerrainGO.transform.Find("CombatCenter");
        }

        public CombatRoomDefinition Definition { get; private set; }
        public GameObject TerrainGO { get; private set; }
        public CombatRoom Exit { get; private set; }
        public bool HasExit { get { return Exit != null; } }
        public Vector3 Position 
        { 
            get { return position; }
            set
            {
                // Also moves the terrain object, keeping the stored value and the scene position
                // in step.
                position = value;
                this.TerrainGO.transform.position = position;
            }
        }

        public Transform CombatCenter { get; private set; }

        #endregion

        #region Methods

        public void SetExit(CombatRoom exit)
        {
            this.Exit = exit;
        }

        public void SetVisible(bool visible)
        {
            TerrainGO.SetActive(visible);
        }

        public void PlayAnimation(string animationName)
        {
            // Does nothing when the terrain had no Animator or the name is null or empty.
            if (animator != null && !string.IsNullOrEmpty(animationName))
            {
                animator.Play(animationName);
            }
        }

        public Transform GetMissionContainer()
        {
            return this.TerrainGO.transform.FindChild("MissionContainer");
        }

        /// <summary>
        /// An empty placeholder name falls back to the scene-wide UnitsPlaceholders/Dynamic object,
        /// which must exist. Otherwise the named child under the room's own UnitsPlaceholders node
        /// is used; for example, Left gives UnitsPlaceholders/Left.
        /// </summary>
        public Transform GetUnitsPlaceholders()
        {
            if (string.IsNullOrEmpty(unitsPlaceholders))
            {
                return GameObject.Find("UnitsPlaceholders/Dynamic").transform;
            }
            else
            {
                return this.TerrainGO.transform.Find("UnitsPlaceholders/" + unitsPlaceholders);
            }
        }

        /// <summary>
        /// Recurses through the Exit chain before destroying this room's terrain, so removing the
        /// first room removes every room linked after it.
        /// </summary>
        public void Remove()
        {
            if (this.HasExit)
            {
                this.Exit.Remove();
            }
            UnityEngine.Object.Destroy(TerrainGO);
        }


        #endregion
    }
}

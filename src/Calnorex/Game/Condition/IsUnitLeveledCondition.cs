/*
 * Detects whether the unit assigned to a configured character has changed level since Initiate.
 * Setup resolves the character's unit code through the character-assignation-unit manager and
 * throws when there is none. It then records the current level and subscribes to counter
 * increases. Every increase calls Change, and Accomplished compares a fresh level reading with the
 * recorded one.
 */
using System;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Counters;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Facades.Units;

namespace Calnorex.Game.Condition{

    public class IsUnitLeveledCondition : PausableCondition{

        public BasicEventManager EventManager { get; set; }
        public UnitFacade UnitFacade { get; private set; }

        private int level;
        private int code;

		public override void Initiate (){
			base.Initiate ();
            Setup();
		}

		public override void Finalise (){
			base.Finalise ();
			EventManager.RemoveHandler<IncreaseCounterEventArgs>(HandleCounterIncreased);
		}

		public override bool Accomplished() {
            int newLevel = this.UnitFacade.GetUnitLevel(code);
            // Any difference counts, so a drop in level would also read as leveled. Example:
            // recorded 3 and now 4 gives true.
            bool leveled = !(level == newLevel);
            return DoInvert(leveled);
		}

        private void Setup()
        {
            CharacterAssignationUnitManager manager = Context.Instance.GetObject<CharacterAssignationUnitManager>("characterAssignationUnitManager");
            CharacterActorController character = Properties["character"].GetValue<CharacterActorController>();
            bool hasAssignation = manager.GetAssignation(character, out code);
            if (! hasAssignation)
            {
                throw new System.ArgumentNullException(string.Format("Couldn't found an assignation on assignationManager [{0}] for character: [{1}] in state: [{2}]", manager, character.name, character.CurrentStateName));
            }
            level = this.UnitFacade.GetUnitLevel(code);
            // A unit levels up when its leveler counter rises; Accomplished reads the new level.
            EventManager.AddHandler<IncreaseCounterEventArgs>(HandleCounterIncreased);
        }

		/// <summary>
		/// The handler is registered without a key, so it fires for any counter increase. The level
		/// comparison in Accomplished keeps unrelated increases from changing the result.
		/// </summary>
		private void HandleCounterIncreased(object sender, IncreaseCounterEventArgs e){
			Change();
		}

	}
}

/*
 * Becomes true once the character named by the character property is interacted with. Initiate
 * points the LinkedItemInteractionStrategy in that character's children at OnInteracted, which
 * sets a flag and calls Change.
 */
using Calnorex.Game.Characters.Controller;

namespace Calnorex.Game.Condition {

	public class TappedCharacterCondition : PausableCondition {

		private bool interacted;

		public override void Initiate() {

			Setup();

		}

		public override bool Accomplished() {

			return DoInvert(interacted);

		}

		void Setup() {

			CharacterActorController character = Properties["character"].GetValue<CharacterActorController>();
			LinkedItemInteractionStrategy strategy = character.gameObject.GetComponentInChildren<LinkedItemInteractionStrategy>();
			strategy.InteractDelegate = OnInteracted;

		}

		void OnInteracted(LinkedItemInteractionStrategy strategy) {

			// The flag is never cleared, so once the character is tapped the condition stays met,
			// before DoInvert.
			interacted = true;
			Change();

		}
	}
}

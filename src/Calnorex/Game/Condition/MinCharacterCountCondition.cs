/*
 * Holds while the chosen character manager has more characters than the configured count,
 * optionally inverted. The manager and count properties are read on the first read of Manager that
 * finds it null, and that read also subscribes Change to character added and removed messages.
 */
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Messenger;

namespace Calnorex.Game.Condition {

	public class MinCharacterCountCondition : PausableCondition {

		private int min;
		private CharacterManager manager;

		#region Dependency Injection

		public MessengerManager Messenger { private get; set; }
		public GeneralCharacterManager GeneralManager { private get; set; }

		#endregion

		public CharacterManager Manager {

			private get {

				if (manager == null)
					Setup();

				return manager;

			}

			set {

				manager = value;

			}

		}

		public override bool Accomplished() {

			int characterCount = Manager.characters.Count;
			// The comparison is strict: with a count of 2, 3 characters give true and 2 give
			// false.
			bool val = characterCount > min;
			return DoInvert(val);

		}

		void Setup() {

			manager = GeneralManager.GetManager(Properties["manager"].GetValue<string>());
			min = Properties["count"].GetValue<int>();

			Messenger.SuscribeListener(MessageType.AddedCharacter, Change);
			Messenger.SuscribeListener(MessageType.RemovedCharacter, Change);

		}
	}
}

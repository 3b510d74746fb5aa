/*
 * Holds back change notifications while paused. A Change arriving during a pause only sets a flag,
 * and Resume replays one parameterless Change however many arrived, so any message passed during
 * the pause is not forwarded.
 */
using Calnorex.Game.Messenger;

namespace Calnorex.Game.Condition {

	public abstract class PausableCondition : AbstractCondition {

		protected bool paused;
		protected bool changed;

		public override void Pause() {

			paused = true;

		}

		public override void Resume() {

			paused = false;

			if (changed) {

				changed = false;
				Change();

			}

		}

		protected override void Change() {

			if (!paused)
				base.Change();
			else
				changed = true;

		}

		protected override void Change(Message message) {

			if (!paused)
				base.Change(message);
			else
				changed = true;

		}
	}
}

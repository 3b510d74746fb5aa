/// <summary>
/// Sets every animator's "color" integer: 2 for blue, 1 for red, 0 for none. Confirming only closes
/// this screen-blocking popup; no choice is stored here.
/// </summary>
public class TeamSelectorPopup : GamePopup {
		public UnityEngine.Animator[] animators;

		public TeamSelectorPopup() {
				BlockScreen = true;
		}

		public void OnBlueSelected() {
				foreach (var animator in animators) {
						animator.SetInteger("color", 2);
				}
		}

		public void OnRedSelected() {
				foreach (var animator in animators) {
						animator.SetInteger("color", 1);
				}
		}

		public void OnNoneSelected() {
				foreach (var animator in animators) {
						animator.SetInteger("color", 0);
				}
		}

		public void OnConfirmTeam() {
				Close();
		}
}

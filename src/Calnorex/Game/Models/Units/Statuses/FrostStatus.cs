/*
 * A stun that also freezes the unit's appearance. It swaps the unit's materials to an ice shader
 * and sets a frost texture, colour and transparency on each material. On removal it restores the
 * original materials and runs the definition's end task.
 */
using UnityEngine;
using Calnorex.Commons.Materials;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.View;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Models.Units.Statuses
{
	public class FrostStatus : StunStatus
	{
		private MaterialsManager materialsManager;

		public FrostStatus ()
		{
		}

		/// <summary>
		/// The materials manager is created before the start task runs and is kept so OnRemoved can
		/// restore the original materials; the base call pauses animation and starts the configured
		/// task.
		/// </summary>
		protected override void ExecuteStartStatusFX ()
		{
			// Sets a new material 
			materialsManager = new MaterialsManager (this.targetUnit.squad.UnitController.viewController.MeshContainer);
			materialsManager.SetShaders (Shader.Find ("Custom/IceShader"));
			Color iceColor = ColorUtils.Create (143, 236, 255, 255);
			Texture2D frostTexture = AssetsManager.Load2<Texture2D> ("Textures/Shaders/FrostUnit.jpg");

			foreach (Renderer renderer in this.materialsManager.OriginalMaterials.Keys) {
				foreach (Material material in renderer.materials) {
					material.SetTexture ("_ExtraTex", frostTexture);
					material.SetColor("_IceColor", iceColor);
					material.SetFloat("_Transparency", 1);
				}
			}
			base.ExecuteStartStatusFX ();
		}

		/// <summary>
		/// Base cleanup resumes animation first. The null check means materials are restored only
		/// if the FX were started, but EndTask runs on every removal.
		/// </summary>
		protected override void OnRemoved ()
		{
			base.OnRemoved ();
			if (materialsManager != null) {
				materialsManager.ResetMaterials (true);
				materialsManager = null;
			}

			this.taskConfiguredManager.Execute (Definition.EndTask, ActorViewController.AND (this.targetUnit.squad.UnitController.viewController, ItemsRootController.Instance.transform), "Combat");
		}
	}
}

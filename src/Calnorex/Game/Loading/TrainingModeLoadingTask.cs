/*
 * Switches to the Combat world with the trainingArena argument, then waits frame by frame until
 * the world switcher reports TransitionIn.
 */
using System.Collections;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;

namespace Calnorex.Game.Loading
{
/// <summary>
/// 訓練モードローディングタスクです。
/// </summary>
public class TrainingModeLoadingTask : BaseLoadingTask
{
	#region Constructors

    public TrainingModeLoadingTask() : base(1) { }

	#endregion

	/// <summary>
	/// ローディングタスクがコンテキストを必要とするかどうか取得します。
	/// </summary>
	/// <value>ローディングタスクがコンテキストを必要とするかどうか。</value>
	public override bool RequiresContext
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// 更新します。
	/// </summary>
	/// <returns>コルーチンのためのイテレータ。</returns>
	public override IEnumerator Update()
	{
		// The lookup and wait match the combat test task, and only the second SwitchTo argument
		// differs.
		var worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
		worldSwitcher.SwitchTo("Combat", "trainingArena");
        // There is no timeout, so this loading step lasts until the transition reports
        // TransitionIn.
        while(!worldSwitcher.TransitionIn)
        {
            yield return null;
        }
	}
}
}

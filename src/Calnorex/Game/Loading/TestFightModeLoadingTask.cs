/*
 * Switches to the Combat world with the testFightMode argument. The loading task keeps running
 * until the world switcher reports TransitionIn.
 */
using System.Collections;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Services.Switches;

namespace Calnorex.Game.Loading
{
/// <summary>
/// 戦闘テストモードローディングタスクです。
/// </summary>
public class TestFightModeLoadingTask : BaseLoadingTask
{
	#region Constructors
	public TestFightModeLoadingTask() : base(1) { }
	#endregion

	/// <summary>
	/// ローディングタスクがコンテキストを必要とするかどうか取得します。
	/// </summary>
	/// <value>ローディングタスクがコンテキストを必要とするかどうか。</value>
	public override bool RequiresContext
	{
		get { return true; }
	}
	
	[Inject]
	private ISwitchService SwitchService
	{
		get;
		set;
	}

	/// <summary>
	/// 更新します。
	/// </summary>
	/// <returns>コルーチンのためのイテレータ。</returns>
	public override IEnumerator Update()
	{
		string world = string.Empty;
		// The switcher is fetched from Context.Instance by the key worldSwitcher on each Update.
		var worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
		world = "Combat";
		worldSwitcher.SwitchTo(world, "testFightMode");
		// This is checked once per frame with no timeout, so if TransitionIn never becomes true
		// the task never ends.
		while(!worldSwitcher.TransitionIn)
		{
			yield return null;
		}
	}
}
}

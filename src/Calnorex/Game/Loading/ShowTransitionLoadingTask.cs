/*
 * Defines a loading task with a fixed weight of 1 whose Update yields once, pausing loading for a
 * single frame, and does nothing else.
 */
using System.Collections;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;

namespace Calnorex.Game.Loading
{
/// <summary>
/// 画面遷移ローディングタスクです。
/// </summary>
public class ShowTransitionLoadingTask : BaseLoadingTask
{
	public ShowTransitionLoadingTask() : base(1) { }

	public override bool RequiresContext
	{
		get
		{
			return true;
		}
	}

	[Inject]
	private WorldSwitcher WorldSwitcher
	{
		get;
		set;
	}

	private void DoClose() { }

	public override IEnumerator Update ()
	{
		yield return null;
	}
}
}

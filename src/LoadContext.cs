using UnityEngine.SceneManagement;

using Calnorex.Commons.Actors;
using Calnorex.Commons.Injection;

/// <summary>
/// Only exists to redirect to the MainLoading scene to initialize Context.
/// </summary>
public class LoadContext : Actor
{
	#region Constructors
	public LoadContext()
	{ }
	#endregion

	#region Protected properties overrides Actor
	/// <summary>
	/// Must stay false, because this actor runs before any context exists.
	/// </summary>
	public override bool RequiresContext
	{
		get { return false; }
	}
	#endregion

	#region Methods overrides Actor
	protected override void Init()
	{
		if (!Context.Instance.Initialized)
		{
			SceneManager.LoadScene("MainLoading");
		}
		else
		{
			// When the context is already set up, this actor has nothing to do and removes itself.
			this.Remove();
		}
	}
	#endregion
}

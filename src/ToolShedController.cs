/*
 * A storage building whose resource name is the localized tools text.
 */
using UnityEngine;

public class ToolShedController : StorageBuildingController 
{
	public ToolShedController () 
	{	
	}
	
	protected override string GetResourceNamePath() 
	{
		return "{#Text.Misc.Tools}";
	}
}

/*
 * Tally of total and completed missions for one mission type. Add counts one mission and also
 * counts it as completed when owned. For example, Add(true) then Add(false) on a fresh item gives
 * completed 1 and total 2.
 */
using UnityEngine;

public class MapStatusItem 
{
	public MapStatusItem(string missionType){
		this.missionType 	= missionType;
		this.completed 		= 0;
		this.total 			= 0;
	}
	
	public MapStatusItem(string missionType, int completed, int total){
		this.missionType 	= missionType;
		this.completed 		= completed;
		this.total 			= total;
	}

	public string missionType {
		get;
		private set;
	}

	public int completed {
		get;
		private set;
	}
	
	public int total {
		get;
		private set;
	}
	
	public void Add(bool owned) {
		total 		+= 1;
		completed 	= owned ? completed + 1 : completed;
	}
}

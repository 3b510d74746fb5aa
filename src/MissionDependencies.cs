/*
 * Keeps one static reverse index from each dependency code to the missions that depend on it. The
 * add methods fill it and GetDependentMissions reads it; the map is created on first use and
 * shared by every caller.
 */
using System.Collections.Generic;

public class MissionDependencies 
{
	private static Dictionary<int, List<int>> dependencies;

	private static Dictionary<int, List<int>> Dependencies
	{
		get
		{
			if (dependencies == null) {
				dependencies = new Dictionary<int, List<int>>();
			}
			return dependencies;
		}
	}

	public static void AddDependenciesToMission(int missionCode, IList<int> dependencies)
	{
		foreach(var dependency in dependencies)
		{
			AddDependencyToMission(missionCode, dependency);
		}
	}

	public static void AddDependencyToMission(int missionCode, int dependentcyCode)
	{
		// The entry is keyed by the dependency, not the mission. For example,
		// AddDependenciesToMission(5, [1, 2]) gives {1: [5], 2: [5]}.
		if(!Dependencies.ContainsKey(dependentcyCode))
		{
			AddMission(dependentcyCode);
		}

		// Adding the same pair twice keeps only one copy.
		if(!Dependencies[dependentcyCode].Contains(missionCode))
		{
			Dependencies[dependentcyCode].Add(missionCode);
		}
	}

	private static void AddMission(int missionCode)
	{
		Dependencies.Add(missionCode, new List<int>());
	}

	public static List<int> GetDependentMissions(int missionCode)
    {
		if (Dependencies.ContainsKey(missionCode))
        {
			// The stored list itself is returned, so a caller that changes it changes the index.
			return Dependencies[missionCode];
        }

		// Unknown codes get a fresh empty list and are not added to the map.
		return new List<int>();
    }
}

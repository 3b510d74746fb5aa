/*
 * Stores named team definitions and builds the user and opponent teams for a mission. Each side is
 * chosen by priority: an enabled fight mode wins, then defense deployment, then a team built from
 * an army or the hero when no team name is given, and last a named lookup. Facades are fetched
 * from Context.Instance on every property access, never cached, so they must be registered before
 * any method other than the constructor, GetTeams or GetTeamDefinition runs.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using System.Collections.Generic;

namespace Calnorex.Game.Settings.Units {
public class TeamSettings : ISettings {
	private Dictionary<string, TeamDefinition> definitions = new Dictionary<string, TeamDefinition>();

	public TeamSettings(List<TeamDefinition> definitions) {
		foreach (TeamDefinition teamDef in definitions) {
			// Duplicate names keep the last definition in the list.
			this.definitions[teamDef.Name] = teamDef;
		}
	}

	private UnitFacade unitFacade { get { return Context.Instance.GetObject<UnitFacade>("unitFacade"); } }
	private HeroFacade heroFacade { get { return Context.Instance.GetObject<HeroFacade>("heroFacade"); } }
	private FightModeFacade fightModeFacade { get { return Context.Instance.GetObject<FightModeFacade>("fightModeFacade"); } }

	public IEnumerable<string> GetTeams() {
		return definitions.Keys;
	}

	public TeamDefinition GetTeamDefinition(string name) {
		// A null, empty or unknown name returns null rather than throwing.
		if (!string.IsNullOrEmpty(name) && definitions.ContainsKey(name)) {
			return definitions[name];
		}
		return null;
	}

	/// <summary>
	/// Each enemy wave becomes a wave keyed 0, 1, 2 in the army's order, and each unit's position
	/// is its index after the optional sort.
	/// </summary>
	public TeamDefinition CreateTeamDefinition(EnemyArmy army, bool shogunOnCenter) {
		int waveIndex = 0;
		Dictionary<int, TeamWaveDefinition> waves = new Dictionary<int, TeamWaveDefinition>();
		foreach (EnemyWave wave in army.Waves) {
			List<TeamUnitDefinition> units = new List<TeamUnitDefinition>();
			List<EnemyUnit> enemyUnits = new List<EnemyUnit>(wave.Units);
			if (shogunOnCenter) {
				// The comparer sorts heroes first, then higher Ids before lower: a hero, Id 3 and
				// Id 7 come out as hero, 7, 3. List.Sort is unstable, so units with equal keys may
				// swap.
				enemyUnits.Sort(EnemyArmySorter);
			}
			for (int i = 0, size = enemyUnits.Count; i < size; i++) {
				units.Add(new TeamUnitDefinition(i, enemyUnits[i]));
			}
			waves.Add(waveIndex, new TeamWaveDefinition(waveIndex, units));
			waveIndex++;
		}
		return new TeamDefinition(string.Empty, waves);
	}

	/// <summary>
	/// Builds a single wave 0 from the user army, sorted like enemy waves. Level and customization
	/// come from the unit facade, and only hero units receive the currently equipped items.
	/// </summary>
	public TeamDefinition CreateDefenseTeamDefinition(UserArmy army) {
		List<TeamUnitDefinition> units = new List<TeamUnitDefinition>();
		List<UserUnit> userUnits = new List<UserUnit>(army.Units);
		userUnits.Sort(UserArmySorter);
		for (int index = 0; index < userUnits.Count; index++) {
			UserUnit unit = userUnits[index];
			int level = unitFacade.GetUnitLevel(unit.Code);
			List<int> items = unitFacade.IsHero(unit.Code) ? new List<int>(heroFacade.GetEquippedItems()) : new List<int>();
			CustomizationInfo customizationInfo = unitFacade.GetCustomizationInfo(unit.Code);
			units.Add(new TeamUnitDefinition(index, unit.Code, level, unit.Id, items, customizationInfo, false));
		}
		Dictionary<int, TeamWaveDefinition> waves = new Dictionary<int, TeamWaveDefinition>();
		waves.Add(0, new TeamWaveDefinition(0, units));
		return new TeamDefinition(string.Empty, waves);
	}

	/// <summary>
	/// Gives heroes the key 100000 and others their Id, then returns B minus A, so the higher key
	/// sorts earlier.
	/// </summary>
	private int EnemyArmySorter(EnemyUnit unitA, EnemyUnit unitB) {
		int orderIndexA = unitFacade.IsHero(unitA.Code) ? 100000 : unitA.Id;
		int orderIndexB = unitFacade.IsHero(unitB.Code) ? 100000 : unitB.Id;
		return orderIndexB - orderIndexA;
	}

	private int UserArmySorter(UserUnit unitA, UserUnit unitB) {
		int orderIndexA = unitFacade.IsHero(unitA.Code) ? 100000 : unitA.Id;
		int orderIndexB = unitFacade.IsHero(unitB.Code) ? 100000 : unitB.Id;
		return orderIndexB - orderIndexA;
	}

	/// <summary>
	/// For the user side, fight mode overrides everything, defense deployment uses the arena
	/// defense, and no team name means a team holding at most the hero.
	/// </summary>
	public TeamDefinition GetUserTeamDef(MissionData missionData) {
		if (fightModeFacade.IsModeEnabled()) {
			return fightModeFacade.GetUserTeam();
		} else if (missionData.DeployingDefense) {
			ArenaFacade arenaFacade = Context.Instance.GetObject<ArenaFacade>("arenaFacade");
			return CreateDefenseTeamDefinition(arenaFacade.GetDefense());
		} else if (string.IsNullOrEmpty(missionData.UserTeam)) {
			// Waves[0] is indexed directly, so this relies on Empty() containing a wave 0.
			TeamDefinition userTeam = TeamDefinition.Empty();
			if (heroFacade.IsHeroReady()) {
				// The hero is added with null position and null id, unlike army units, which get
				// explicit indices.
				userTeam.Waves[0].Units.Add(new TeamUnitDefinition(null, heroFacade.GetHeroCode(), heroFacade.GetCurrentLevel(),
					null, new List<int>(heroFacade.GetEquippedItems()), heroFacade.GetCustomizationInfo(), false));
			}
			return userTeam;
		} else {
			return GetTeamDefinition(missionData.UserTeam);
		}
	}

	/// <summary>
	/// The opponent side mirrors GetUserTeamDef, except that defense deployment has no opponent
	/// units.
	/// </summary>
	public TeamDefinition GetOpponentTeamDef(MissionData missionData) {
		if (fightModeFacade.IsModeEnabled()) {
			return fightModeFacade.GetOpponnetTeam();
		} else if (missionData.DeployingDefense) {
			return TeamDefinition.Empty();
		} else if (string.IsNullOrEmpty(missionData.OpponentTeam)) {
			// The Multiplayer flag is passed as shogunOnCenter, so enemy waves are sorted only in
			// multiplayer.
			return CreateTeamDefinition(missionData.OpponentArmy, missionData.Multiplayer);
		} else {
			return GetTeamDefinition(missionData.OpponentTeam);
		}
	}

}
}

/*
 * Turns each game operation into a command object and runs it through the inherited Execute. Each
 * method gets a fresh command instance from Context.Instance, copies its arguments onto that
 * command, and then executes it. Most methods return the OperationResult from Execute to the
 * caller. Init, GetConfig, GetArenaOpponent and GetRanking instead store the caller's callback on
 * the command and return nothing. List and array arguments are copied into new containers before
 * they go on the command, so later edits to the caller's own collection do not reach the command.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Commands;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Backend.Commands.Impl;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Events;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Services.Commands
{
    public class GameCommandService : CommandService, IGameCommandService
    {
        /// <summary>
        /// Nothing is returned; the caller only sees the outcome through the callback set on the
        /// command, and any result from Execute is discarded here.
        /// </summary>
        public void Init(bool force, Action<OperationResult> callback)
        {
            // The command comes from the shared context on every call, so its fields are set here
            // before Execute and nowhere else in this class.
            var command = Context.Instance.GetObject<InitCommand>();
            command.Force = force;
            command.Callback = callback;
            Execute(command);
        }

        /// <summary>
        /// Takes no arguments, so executing the command's default state is the whole operation.
        /// </summary>
        public OperationResult StartSession()
        {
            var command = Context.Instance.GetObject<StartSessionCommand>();
            return Execute(command);
        }

        public OperationResult ResumeSession()
        {
            var command = Context.Instance.GetObject<ResumeSessionCommand>();
            return Execute(command);
        }

        /// <summary>
        /// Uses the same callback pattern as Init, without a force argument.
        /// </summary>
        public void GetConfig(Action<OperationResult> callback)
        {
            var command = Context.Instance.GetObject<GetConfigCommand>();
            command.Callback = callback;
            Execute(command);
        }

        public OperationResult SetNickname(string nickname)
        {
            var command = Context.Instance.GetObject<SetNicknameCommand>();
            command.Nickname = nickname;
            return Execute(command);
        }

        public OperationResult CollectResource(int code)
        {
            var command = Context.Instance.GetObject<CollectResourceCommand>();
            command.Code = code;
            return Execute(command);
        }

        /// <summary>
        /// code identifies the target of the equipment change, and equipments is the full list of
        /// codes placed on it.
        /// </summary>
        public OperationResult SetUnitEquipments(int code, IEnumerable<int> equipments)
        {
            var command = Context.Instance.GetObject<SetUnitEquipmentsCommand>();
            command.Code = code;
            // new List<int> makes a shallow copy, and a null sequence throws ArgumentNullException
            // before anything runs.
            command.Equipments = new List<int>(equipments);
            return Execute(command);
        }

        public OperationResult SetHeroEquipments(IEnumerable<int> codes)
        {
            var command = Context.Instance.GetObject<SetHeroEquipmentsCommand>();
            command.Codes = new List<int>(codes);
            return Execute(command);
        }

        /// <summary>
        /// flags must not be null, because Clone is called on it directly.
        /// </summary>
        public OperationResult SetShipEquipments(IEnumerable<int> codes, OperationFlag[] flags)
        {
            var command = Context.Instance.GetObject<SetShipEquipmentsCommand>();
            command.Codes = new List<int>(codes);
            // Array.Clone makes a shallow copy, so replacing an element in the caller's array
            // afterwards does not change the command's flags.
            command.Flags = (OperationFlag[])flags.Clone();
            return Execute(command);
        }

        public OperationResult CustomizeHero(CustomizationInfo customization)
        {
            var command = Context.Instance.GetObject<CustomizeHeroCommand>();
            // The command holds whatever CustomizationInfo.Clone returns, not the caller's
            // instance.
            command.Customization = customization.Clone();
            return Execute(command);
        }

        public OperationResult BuyMission(int missionCode)
        {
            var command = Context.Instance.GetObject<BuyMissionCommand>();
            command.MissionCode = missionCode;
            return Execute(command);
        }

        public OperationResult SetUpMission(int missionCode, OperationFlag[] flags)
        {
            var command = Context.Instance.GetObject<SetUpMissionCommand>();
            command.MissionCode = missionCode;
            command.Flags = (OperationFlag[])flags.Clone();
            return Execute(command);
        }

        public OperationResult StartMission(int missionCode, UserArmy army)
        {
            var command = Context.Instance.GetObject<StartMissionCommand>();
            command.MissionCode = missionCode;
            // The army goes onto the command through UserArmy.Clone; missionCode is passed
            // unchanged.
            command.Army = army.Clone();
            return Execute(command);
        }

        /// <summary>
        /// Carries the full outcome of a mission battle: the seed, the result, the spells used, the
        /// unit id lists and the combat events. Every reference argument must be non-null, because
        /// each one is either cloned or passed to a collection constructor.
        /// </summary>
        public OperationResult FinishMission(int missionCode, EnemyArmy enemyArmy, int seed, CombatResult result, Bag<int> usedSpells, IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds, IList<int> collectedUnitsIds, IList<int> heroVictimsUnitsIds, IList<ICombatEvent> combatEvents, OperationFlag[] flags)
        {
            var command = Context.Instance.GetObject<FinishMissionCommand>();
            command.MissionCode = missionCode;
            command.EnemyArmy = enemyArmy.Clone();
            command.Seed = seed;
            command.Result = result;
            // The used spells are passed to a new Bag<int> built from the caller's bag.
            command.UsedSpells = new Bag<int>(usedSpells);
            command.UserSurvivorUnitsIds = new List<int>(userSurvivorUnitsIds);
            command.EnemySurvivorUnitsIds = new List<int>(enemySurvivorUnitsIds);
            command.CollectedUnitsIds = new List<int>(collectedUnitsIds);
            command.HeroVictimsUnitsIds = new List<int>(heroVictimsUnitsIds);
            // The new list holds the same ICombatEvent references as the caller's list; only the
            // list itself is new.
            command.CombatEvents = new List<ICombatEvent>(combatEvents);
            command.Flags = (OperationFlag[])flags.Clone();
            return Execute(command);
        }

        /// <summary>
        /// day is passed through unchanged; the command decides whether it is valid.
        /// </summary>
        public OperationResult ActivateDailyBonus(int day)
        {
            var command = Context.Instance.GetObject<ActivateDailyBonusCommand>();
            command.Day = day;
            return Execute(command);
        }

        public OperationResult CollectDailyBonus(int day)
        {
            var command = Context.Instance.GetObject<CollectDailyBonusCommand>();
            command.Day = day;
            return Execute(command);
        }

        public OperationResult SetArenaDefense(UserArmy army)
        {
            var command = Context.Instance.GetObject<SetArenaDefenseCommand>();
            command.Army = army.Clone();
            return Execute(command);
        }

        /// <summary>
        /// A null userId is stored on the command as null.
        /// </summary>
        public void GetArenaOpponent(long? userId, Action<OperationResult> callback)
        {
            var command = Context.Instance.GetObject<GetArenaOpponentCommand>();
            command.UserId = userId;
            command.Callback = callback;
            Execute(command);
        }

        /// <summary>
        /// A null tournamentId is stored as null, and previousSeasons is copied as given, with no
        /// range check here.
        /// </summary>
        public void GetRanking(int? tournamentId, int previousSeasons, Action<OperationResult> callback)
        {
            var command = Context.Instance.GetObject<GetRankingCommand>();
            command.TournamentId = tournamentId;
            command.PreviousSeasons = previousSeasons;
            command.Callback = callback;
            Execute(command);
        }

        /// <summary>
        /// Carries only the flags, as a cloned array.
        /// </summary>
        public OperationResult ChangeArenaOpponent(OperationFlag[] flags)
        {
            var command = Context.Instance.GetObject<ChangeArenaOpponentCommand>();
            command.Flags = (OperationFlag[])flags.Clone();
            return Execute(command);
        }

        /// <summary>
        /// Both the opponent and the flags are copied before execution, so the caller can keep
        /// using its ArenaPlayer.
        /// </summary>
        public OperationResult SetUpArena(ArenaPlayer opponent, OperationFlag[] flags)
        {
            var command = Context.Instance.GetObject<SetUpArenaCommand>();
            command.Opponent = opponent.Clone();
            command.Flags = (OperationFlag[])flags.Clone();
            return Execute(command);
        }

        /// <summary>
        /// The opponent and the army each go onto the command through their own Clone methods.
        /// </summary>
        public OperationResult StartArena(ArenaPlayer opponent, UserArmy army)
        {
            var command = Context.Instance.GetObject<StartArenaCommand>();
            command.Opponent = opponent.Clone();
            command.Army = army.Clone();
            return Execute(command);
        }

        /// <summary>
        /// Matches FinishMission but carries no seed, flags or collected units, and adds
        /// useProtectionAmulet.
        /// </summary>
        public OperationResult FinishArena(ArenaPlayer opponent, CombatResult result, bool useProtectionAmulet, Bag<int> usedSpells, IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds, IList<int> heroVictimsUnitsIds, IList<ICombatEvent> combatEvents)
        {
            var command = Context.Instance.GetObject<FinishArenaCommand>();
            command.Opponent = opponent.Clone();
            command.Result = result;
            command.UseProtectionAmulet = useProtectionAmulet;
            command.UsedSpells = new Bag<int>(usedSpells);
            command.UserSurvivorUnitsIds = new List<int>(userSurvivorUnitsIds);
            command.EnemySurvivorUnitsIds = new List<int>(enemySurvivorUnitsIds);
            command.HeroVictimsUnitsIds = new List<int>(heroVictimsUnitsIds);
            command.CombatEvents = new List<ICombatEvent>(combatEvents);
            return Execute(command);
        }

        /// <summary>
        /// Like StartSession, this takes no input and only executes the command.
        /// </summary>
        public OperationResult SelectSummonBalls()
        {
            var command = Context.Instance.GetObject<SelectSummonBallsCommand>();
            return Execute(command);
        }
    }
}

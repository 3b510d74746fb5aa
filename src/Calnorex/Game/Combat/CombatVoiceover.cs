/*
 * Plays announcer voice lines for combat events, letting only one line be heard at a time through
 * the shared voice field. The combat flow calls the event methods. Some of them first roll a
 * percentage chance, and all of them go through PlayVoice, which refuses while combat is
 * accelerated or an earlier line is still playing. AttackHit picks a line from the hit result: it
 * tries status lines first, then lines about deaths on the user's side or the opponent's side.
 * Flags for one-off lines are set from PlayVoice's return value, so a line blocked by a busy voice
 * can be tried again later.
 */
#region using

using System.Collections.Generic;
using JetBrains.Annotations;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Statuses;

#endregion

namespace Calnorex.Game.Combat
{
    public class CombatVoiceover
    {
        private readonly CombatManager combatManager;
        private SoundManager soundManager;
        private UnitFacade unitFacade;
        private GameItemFacade itemFacade;

        /// <summary>
        /// Last sound started by PlayVoice, or null before the first line. Its IsPlaying state
        /// decides whether a new line may start.
        /// </summary>
        private Sound voice;

        /// <summary>
        /// These one-off flags become true only when PlayVoice actually started the line.
        /// </summary>
        private bool watchOutPlayed;
        private bool oneUnitRemainingPlayed;

        /// <summary>
        /// The three services are fetched by name from the injection context, so the context must
        /// already hold them when this object is built.
        /// </summary>
        public CombatVoiceover(CombatManager combatManager)
        {
            this.combatManager = combatManager;

            soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
            unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
            itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");

            voice = null;
        }

        public void RoundStarted()
        {
            // Fires only on the last wave, when the opponent started with more than one unit and
            // exactly one is alive. For example, a wave of 4 down to 1 living unit plays the line
            // once.
            if (combatManager.LastWave && combatManager.Opponent.Units.Count > 1 && !oneUnitRemainingPlayed && combatManager.Opponent.GetLivingUnits().Count == 1)
            {
                oneUnitRemainingPlayed = PlayVoice("OneUnitRemaining");
            }
        }

        public void NextRoomMessage()
        {
            PlayVoice("NextRoom");
        }

        public void NextWaveMessage()
        {
            PlayVoice("NextWave");
        }

        public void RewardChestAppeared()
        {
            PlayVoice("Chest");
        }

        public void UnitResurrected()
        {
            PlayVoice("Resurrect");
        }

        public void SpellCast()
        {
            if (GetChance(50F))
            {
                PlayVoice("Magic");
            }
        }

        /// <summary>
        /// Returns true only when a line was started. A hit with no damage value, or with zero or
        /// less damage, never produces a line.
        /// </summary>
        public bool AttackHit(CombatSquad target, AttackResult result)
        {
            // The unit type is looked up only when the item facade knows the definition code;
            // otherwise the target counts as infantry. The type is nullable, which is why the
            // checks below test HasValue.
            var targetTypeName = itemFacade.ExistsItemDefinition(target.SquadUnit.Definition.Code) ? unitFacade.GetUnitType(target.SquadUnit.Definition.Code) : UnitFacade.UnitType.Infantry;

            var hit = result.Hit[target.SquadUnit];
            if (hit.Damage.HasValue && hit.Damage.Value > 0)
            {
                // Status
                if (!target.Dead && hit.HasStatuses && StatusesApplied(target, hit.AttackStatuses))
                {
                    return true;
                }

                // Kill
                var userUnitsCount = CombatUtils.GetLivingUnitsCount(combatManager.User.Units);
                var enemyUnitsCount = CombatUtils.GetLivingUnitsCount(combatManager.Opponent.Units);

                // The side is read from the first entry of result.To, not from target itself. The
                // user branch reacts to losses; the other branch reacts to hits on enemies.
                if (result.To[0].squad.IsUserTeam)
                {
                    if (target.Dead)
                    {
                        // The user's last unit is left facing three or more enemies.
                        if (userUnitsCount == 1 && enemyUnitsCount > 2)
                        {
                            return PlayVoice("YouAreBeingCrushed");
                        }
                        // Plays once, when at least two user units are down. With 5 units and 3
                        // alive, 3 < 4 passes.
                        if (!watchOutPlayed && userUnitsCount < combatManager.User.Units.Count - 1)
                        {
                            watchOutPlayed = PlayVoice("WatchOut");
                            return watchOutPlayed;
                        }
                        if (targetTypeName == UnitFacade.UnitType.Dragon && targetTypeName.HasValue && GetChance(30F))
                        {
                            return PlayVoice("ForSoki");
                        }
                    }
                }
                else
                {
                    if (target.Dead)
                    {
                        // A target tagged "non-voice" silences every line for the kill, including
                        // the TakeThis roll below.
                        if(target.UnitViewDef.Tags.Contains("non-voice"))
                        {
                            return false;
                        }
                        // A critical killing blow needs an attacker in result.From. If its attack
                        // type is neither ranged nor melee, the roll is used up and the checks
                        // after it still run.
                        if (hit.Critical && result.From != null && GetChance(30F))
                        {
                            if (result.From.AttackType == AttackType.Ranged)
                            {
                                return PlayVoice("NiceShot");
                            }
                            if (result.From.AttackType == AttackType.Melee)
                            {
                                return PlayVoice("CriticalMelee");
                            }
                        }
                        // Each clause passes when the type differs or has no value. So the line
                        // can play for any type except dragon, siege and hero, and also for no
                        // type.
                        if ((targetTypeName != UnitFacade.UnitType.Dragon || !targetTypeName.HasValue) && (targetTypeName != UnitFacade.UnitType.Siege || !targetTypeName.HasValue) && (targetTypeName != UnitFacade.UnitType.Hero || !targetTypeName.HasValue) && GetChance(30F))
                        {
                            return PlayVoice("OneLessWarrior");
                        }
                    }

                    // Reached by every damaging hit on the opponent's side that did not return
                    // earlier, whether the target died or not.
                    if (GetChance(10F))
                    {
                        return PlayVoice("TakeThis");
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only enemy targets get status lines. The first status in the list that matches one of
        /// the four types decides the result, and later statuses are ignored. Mutation has no
        /// chance roll. The &amp;&amp; stops early, so a failed roll never touches the voice.
        /// </summary>
        private bool StatusesApplied(CombatSquad target, [NotNull] [ItemNotNull] List<Status> attackStatuses)
        {
            if (!target.IsUserTeam)
            {
                foreach (var status in attackStatuses)
                {
                    if (status is MutationStatus)
                    {
                        return PlayVoice("FightLikeAChicken");
                    }
                    if (status is FrostStatus)
                    {
                        return GetChance(30F) && PlayVoice("Freeze");
                    }
                    if (status is BurnStatus)
                    {
                        return GetChance(10F) && PlayVoice("Toasty");
                    }
                    if (status is PoisonStatus)
                    {
                        return GetChance(10F) && PlayVoice("SmellIt");
                    }
                }
            }

            return false;
        }

        public void WeatherAttackStarted()
        {
            if (GetChance(30F))
            {
                PlayVoice("Incoming");
            }
        }

        /// <summary>
        /// Compares a draw from RandomUtils.Default.Range(1, 100) with percent. For example,
        /// GetChance(30F) passes when the draw is 30 or less.
        /// </summary>
        private bool GetChance(float percent)
        {
            return RandomUtils.Default.Range(1, 100) <= percent;
        }

        /// <summary>
        /// Starts soundId and returns true only when combat is not accelerated and no earlier line
        /// is still playing. Otherwise the request is dropped, not queued.
        /// </summary>
        public bool PlayVoice(string soundId)
        {
            if (!combatManager.IsCombatAccelerated && (voice == null || !voice.IsPlaying()))
            {
                voice = soundManager.PlaySound(soundId); ;
                return true;
            }

            return false;
        }

        private void StopVoice()
        {
            if (voice != null)
            {
                voice.Stop();
                voice = null;
            }
        }
    }
}

/*
 * Finishes an arena fight. Execute applies the outcome through the arena service and returns what
 * the service wrote into a fresh context. CreateCustomMessage packs the same outcome into the
 * message for the server.
 */
using System.Collections.Generic;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Events;
using Calnorex.Game.Services.Arena;

namespace Calnorex.Game.Backend.Commands.Impl
{
	public class FinishArenaCommand : DeferredCommand
	{
		private IArenaService ArenaService { get; set; }

		[Parameter]
		public ArenaPlayer Opponent { get; set; }

		[Parameter]
		public CombatResult Result { get; set; }

		[Parameter]
		public bool UseProtectionAmulet { get; set; }

		[Parameter]
		public Bag<int> UsedSpells { get; set; }

		[Parameter]
		public IList<int> UserSurvivorUnitsIds { get; set; }

		[Parameter]
		public IList<int> EnemySurvivorUnitsIds { get; set; }

		[Parameter]
		public IList<int> HeroVictimsUnitsIds { get; set; }

		[Parameter]
		public IList<ICombatEvent> CombatEvents { get; set; }

		public override OperationResult Execute()
		{
			// A context with no operation flags collects what FinishArena reports, and GetInfo
			// turns it into the result.
			var context = new BasicOperationContext();
			// CombatEvents are not used locally; they only go into the message.
			ArenaService.FinishArena(Opponent, Result, UseProtectionAmulet, UsedSpells, UserSurvivorUnitsIds, EnemySurvivorUnitsIds,
				HeroVictimsUnitsIds, context);
			return new OperationResult(GetInfo(context));
		}

		/// <summary>
		/// The server draws the wheel's prize from the slot the opponent came with.
		/// </summary>
		protected override DeferredMessage CreateCustomMessage()
		{
			// Opponent must be set here, because its UserId, Army and WinnerSlotId are read
			// instead of sending the whole ArenaPlayer.
			return new FinishArenaMessage(Opponent.UserId, Opponent.Army, Result, UseProtectionAmulet, UsedSpells,
				UserSurvivorUnitsIds, EnemySurvivorUnitsIds, HeroVictimsUnitsIds, CombatEvents, Opponent.WinnerSlotId);
		}
	}
}

/*
 * Arena play for the user: reads and sets a defense army, checks coliseum readiness, gets the
 * current tournament, and changes or sets up an ArenaPlayer opponent. StartArena takes the user's
 * army, and FinishArena takes the combat result, a protection-amulet choice, spell usage and
 * survivor and hero-victim unit ids. ReceiveAttack takes a combat result with a point change.
 */
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Tournaments.Definitions;

namespace Calnorex.Game.Services.Arena
{
    public interface IArenaService
    {
        UserArmy GetDefense();
        bool IsColiseumReady();
        void SetDefense(UserArmy army);
        TournamentDefinition GetCurrentTournament();

        void ChangeOpponent(IOperationContext context);

        void SetUpArena(ArenaPlayer opponent, IOperationContext context);

        void StartArena(ArenaPlayer opponent, UserArmy army);

        void FinishArena(ArenaPlayer opponent, CombatResult result, bool useProtectionAmulet, Bag<int> usedSpells, IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds, IList<int> heroVictimsUnitsIds, IOperationContext context);

        void ReceiveAttack(CombatResult result, int deltaPoints);
    }
}

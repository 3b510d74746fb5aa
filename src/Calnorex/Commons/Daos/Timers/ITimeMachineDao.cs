/*
 * Stores time machines keyed by an integer code, with listing, lookup, insert, update and a bulk
 * delete.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Timers;

#endregion

namespace Calnorex.Commons.Daos.Timers
{
    public interface ITimeMachineDao
    {
        IEnumerable<TimeMachine> GetAll();

        TimeMachine Get(int code);

        void Insert(TimeMachine timeMachine);

        void Update(TimeMachine timeMachine);

        void DeleteAll();
    }
}

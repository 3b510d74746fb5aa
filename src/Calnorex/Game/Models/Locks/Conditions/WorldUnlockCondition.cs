/*
 * Unlock condition named "world" that carries a single location string, stored as given with no
 * checks on its value.
 */
using System;
using Calnorex.Commons.Models.Trades;
using UnityEngine;
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Game.Models.Locks.Conditions
{
    public class WorldUnlockCondition : IUnlockCondition
    {
        public WorldUnlockCondition(String location)
        {
            this.Location = location;
        }

        public string Name { get { return "world"; } }
        public string Location { get; private set; }
    }
}

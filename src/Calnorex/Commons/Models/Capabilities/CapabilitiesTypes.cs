/*
 * Core capability model: a capable object holds capabilities that are found by type, either
 * generically or by Type. Transferable capabilities can be transferred to another capable. A
 * factory builds dynamic capabilities from an id, item definition, tile position, info map and
 * extra values.
 */
#region

using System;
using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Utils.Json;

#endregion

namespace Calnorex.Commons.Models.Capabilities
{
    public interface ICapability
    {
        string Name { get; }
    }

    public interface ICapable
    {
        /// <summary>
        /// The generic and Type-based overloads mirror each other; the non-generic GetCapability
        /// returns object.
        /// </summary>
        bool HasCapability<T>() where T : ICapability;

        bool HasCapability(Type type);

        T GetCapability<T>() where T : ICapability;

        object GetCapability(Type type);

        void AddCapability(ICapability capability);

        IEnumerable<ICapability> GetCapabilities();
    }

    public interface IInfoMappable
    {
        Dictionary<string, object> Info { get; }
    }

    public interface ITransferable : ICapability, IDynamicCapability
    {
        void TransferTo(ICapable capable);
    }

    public interface ICapableAware<T> where T : ICapable
    {
        void SetCapable(T capable);
    }

    public interface IDynamicCapabilityFactory
    {
        IDynamicCapability CreateCapability(int id, ItemDefinition definition, TilePosition position,
            Dictionary<string, object> info, params object[] extraInfo);
    }
}

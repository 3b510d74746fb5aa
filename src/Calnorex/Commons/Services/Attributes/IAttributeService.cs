/*
 * Per-item string attributes keyed by item id: read as a dictionary, set singly or in bulk, reset
 * for given keys, or cleared entirely.
 */
using System.Collections.Generic;

namespace Calnorex.Commons.Services.Attributes
{
    public interface IAttributeService
    {
        Dictionary<string, string> GetAttributes(int itemId);
        void SetAttribute(int itemId, string key, string value);
        void SetAttributes(int itemId, Dictionary<string, string> attributes);
        void ResetAttributes(int itemId, string[] keys);
        void ClearAttributes(int itemId);
    }
}

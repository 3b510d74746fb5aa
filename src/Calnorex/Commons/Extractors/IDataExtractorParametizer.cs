/*
 * Resolves a capability name string to a System.Type.
 */
using System;

namespace Calnorex.Commons.Extractors
{
    public interface IDataExtractorParametizer
    {
        Type GetCapability(string name);
    }
}

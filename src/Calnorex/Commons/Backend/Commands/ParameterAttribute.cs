#region

using System;

#endregion

namespace Calnorex.Commons.Backend.Commands
{
    /// <summary>
    /// Marks a property of a command that whoever runs it sets before it runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ParameterAttribute : Attribute
    {
    }
}

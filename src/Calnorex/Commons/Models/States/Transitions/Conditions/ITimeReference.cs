/*
 * Maps one DateTime to another through Apply.
 */
using System;

namespace Calnorex.Commons.Models.States.Transitions.Conditions
{
    public interface ITimeReference
    {
        DateTime Apply(DateTime time);
    }
}

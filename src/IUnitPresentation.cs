/*
 * Declares a presentation that reports completion and can be removed.
 */
using UnityEngine;
using Calnorex.Commons.Models.Stats;

public interface IUnitPresentation
{
    bool Completed
    {
        get;
    }

    void Remove();
}

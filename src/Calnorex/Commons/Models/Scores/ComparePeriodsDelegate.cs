/*
 * Delegate that takes two DateTime values and returns a boolean.
 */
using System;

namespace Calnorex.Commons.Models.Scores
{
    public delegate bool ComparePeriodsDelegate(DateTime time1, DateTime time2);
}

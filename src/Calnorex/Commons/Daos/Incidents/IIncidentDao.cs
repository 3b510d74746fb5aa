/*
 * Records incidents by code with info text and returns the last time one was saved; the nullable
 * result may be empty.
 */
#region

using System;

#endregion

namespace Calnorex.Commons.Daos.Incidents
{
    public interface IIncidentDao
    {
        DateTime? GetLastTime(string code);

        void Save(string code, string info);
    }
}

/*
 * Stores high scores keyed by an integer code, with listing, lookup, insert, update and a bulk
 * delete.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Scores;

#endregion

namespace Calnorex.Commons.Daos.Scores
{
    public interface IHighScoreDao
    {
        IEnumerable<HighScore> GetAll();

        HighScore Get(int code);

        void Insert(HighScore highScore);

        void Update(HighScore highScore);

        void DeleteAll();
    }
}

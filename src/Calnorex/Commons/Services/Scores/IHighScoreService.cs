/*
 * Returns every HighScore as a List, or one looked up by int code.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Scores;

namespace Calnorex.Commons.Services.Scores
{
	public interface IHighScoreService
	{
		List<HighScore> GetHighScores ();

		HighScore GetHighScore (int code);
	}
}

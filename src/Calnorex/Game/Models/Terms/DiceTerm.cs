/*
 * Represents dice terms such as 2d6 and parses formula strings into a mix of dice and constant
 * terms.
 */
namespace Calnorex.Game.Models.Terms {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	
	public class DiceTerm : ITerm {
		public int Times;

		public DiceTerm(int times, int faces) {
			this.Times = times;
			this.Faces = faces;
		}

		public int Faces { get; private set; }

		public static DiceTerm d20 { get { return new DiceTerm(1, 20); } }

		/// <summary>
		/// Faces is halved with integer division before multiplying: 3 dice of 7 faces give 7 / 2 =
		/// 3, then 3 * 3 = 9.
		/// </summary>
		public int GetAverage() { return this.Faces / 2 * this.Times; }
		public int GetMin() { return this.Times; }
		public int GetMax() { return this.Faces * this.Times; }

		/// <summary>
		/// Reads an optional sign, a count, and an optional d followed by a face count for each
		/// term, yielding terms lazily; the sign must follow any spaces directly. For 2d6+3-1d4 it
		/// yields DiceTerm(2, 6), ConstantTerm(3) and DiceTerm(-1, 4).
		/// </summary>
		private static IEnumerable<ITerm> SplitTerms(string formula) {
			int i = 0;
			int len = formula.Length;

			while (i < len) {
				int sign = 1;

				// Skip whitespace
				while (i < len && formula[i] == ' ') {
					++i;
				}

				if (formula[i] == '-') {
					sign = -1;
					++i;
				} else if (formula[i] == '+') {
					++i;
				}

				string timesStr = string.Empty;

				while (i < len && char.IsDigit(formula[i])) {
					timesStr += formula[i];
					++i;
				}

				// If there's no number of times, something went wrong
				if (string.IsNullOrEmpty(timesStr)) {
					throw new Exception("bad character: " + formula[i]);
				}

				int times = sign * int.Parse(timesStr);
				int faces = 0;
				// Is there a die specification?
				if (i < len && char.ToLower(formula[i]) == 'd') {
					++i;
					string facesStr = string.Empty;
					while (i < len && char.IsDigit(formula[i])) {
						facesStr += formula[i];
						++i;
					}
					if (string.IsNullOrEmpty(facesStr)) {
						throw new Exception("bad character: " + formula[i]);
					}
					faces = int.Parse(facesStr);
				}
				// A missing die part and d0 both leave faces at 0 and produce a constant.
				if (faces == 0) {
					yield return new ConstantTerm(times);
				} else {
					yield return new DiceTerm(times, faces);
				}
			}
		}

		/// <summary>
		/// Null or empty input returns null rather than an empty array; parse errors are rethrown
		/// with the whole notation in the message.
		/// </summary>
		public static ITerm[] Parse(string notation) {
			if (string.IsNullOrEmpty(notation)) {
				return null;
			}

			notation = notation.Trim();

			ITerm[] result = null;

			try {
				result = SplitTerms(notation).ToArray();
			} catch (Exception e) {
				throw new Exception(string.Format(
					"Syntax errror parsing \"{0}\", {1}.",
					notation, e.Message));
			}

			return result;
		}
	}
}

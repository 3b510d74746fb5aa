/*
 * Holds one fixed integer term, which DiceTerm parsing yields for numbers without a die.
 */
namespace Calnorex.Game.Models.Terms {
	public class ConstantTerm : ITerm
	{
		public ConstantTerm(int constant)
		{
			this.Constant = constant;
		}

		public int Constant { get; private set; }
	}
}

namespace Calnorex.Game.Models.Terms {
	/// <summary>
	/// A term of a parsed formula: a ConstantTerm or a DiceTerm.
	/// </summary>
	public interface ITerm
	{
	}
}

using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Definitions
{
	/// <summary>
	/// Defines the type of a Unit.
	/// </summary>
	/// <remarks>
	/// A type define for a <see cref="UnitType"/> has different values that differs from another <see cref="UnitType"/>.
	/// </remarks>
	public class UnitType
	{
		private Dictionary<string, OpponentModifier> opponentModifiers = new Dictionary<string, OpponentModifier>();

		public UnitType(string name)
		{
			this.Name = name;
		}

		public string Name { get; private set; }

		/// <summary>
		/// The key is the opponent as given, not lower-cased, so a name with capitals is never
		/// found by GetModifier. Adding a duplicate throws.
		/// </summary>
		public void AddModifier(OpponentModifier modifier)
		{
			this.opponentModifiers.Add(modifier.Opponent, modifier);
		}

		public OpponentModifier GetModifier(UnitType type)
		{
			return this.GetModifier(type.Name.ToLower());
		}

		/// <summary>
		/// When no modifier exists for an opponent, an empty modifier is returned instead of null.
		/// </summary>
		public OpponentModifier GetModifier(string name)
		{
			if (this.opponentModifiers.ContainsKey(name.ToLower()))
			{
				return this.opponentModifiers[name.ToLower()];
			}

			return OpponentModifier.EmptyMod(name.ToLower());
		}
	}
}

/*
 * Exposes a UnitCardModel through ICardRunesModel, passing each member through unchanged to the
 * wrapped model.
 */
using System.Collections.Generic;
using Calnorex.Game.Facades.Runes;
using Calnorex.Game.UI.Parts.Cards.Decorator;

namespace Calnorex.Game.UI.Parts.Cards.Decorator
{
	public class CardRunesModelDecorator : ICardRunesModel
	{
		private UnitCardModel	model;

		
		/// <summary>
		/// Stores the model with no null check, so a null model fails only when a member is first
		/// read.
		/// </summary>
		public	CardRunesModelDecorator( UnitCardModel model )
		{
			this.model = model;
		}

		public bool UsesRunes
		{
			get { return model.UsesRunes; }
		}

		public List<RuneInfo>	GetEquippedRunesInfo()
		{
			return model.GetEquippedRunesInfo;
		}

		public int	GetUnlockedRunesSlotsCount()
		{
			return model.GetUnlockedRunesSlotsCount;
		}
}
}

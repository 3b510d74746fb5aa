/*
 * Turns the card to its front face in Init; Refresh requires a TerritoryInfoCard and skins it red
 * for the Red team and blue for any other team.
 */
using Calnorex.Game.Models.Users;
using Calnorex.Game.View.Skin;

public class TerritoryInfoCardView : GameCardView {

		public TerritoryInfoCardView(): base() {
		}

		protected override void Init() {
				base.Init();
				base.FlipToFace(FrontFace, false, true);
		}

		public override void Refresh() {
				base.Refresh();
				TerritoryInfoCard card = (TerritoryInfoCard)this.Card;
				if (SkinComponentResolver != null) {
						SkinComponentResolver.Resolve(card.Team == Team.Red ? ColorName.Red : ColorName.Blue, this);
				}
		}
}

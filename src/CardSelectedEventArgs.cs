/*
 * Event arguments for a selected card, named CARD_SELECTED, with the card id as their target.
 */
using Calnorex.Commons.Events;

public class CardSelectedEventArgs : BasicEventArgs {
  public CardSelectedEventArgs(string cardId) {
    CardId = cardId;
  }

  public override string Name {
    get {
      return "CARD_SELECTED";
    }
  }

  public string CardId { get; private set; }

  public override object TargetId {
    get {
      return CardId;
    }
  }
}

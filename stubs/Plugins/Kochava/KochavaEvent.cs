// Stands in for the Kochava SDK's KochavaEvent and KochavaEventType: an event to be tracked.
public enum KochavaEventType
{
	EVENT_PURCHASE
}

public class KochavaEvent
{
	public string contentId;
	public string name;
	public double price;
	public string currency;
	public string orderId;

	public KochavaEvent(KochavaEventType type)
	{
		Type = type;
	}

	public KochavaEventType Type { get; private set; }

	public override string ToString()
	{
		return string.Format("{0} name={1} contentId={2} price={3} {4} orderId={5}", Type, name, contentId, price, currency, orderId);
	}
}

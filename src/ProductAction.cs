/// <summary>
/// Holds a product action type, given at construction and readable through GetAction, with the type
/// names offered as static strings such as "purchase" or "refund". The constructor accepts any
/// string, not only those names. The setters store transaction, checkout and product list fields
/// and return the same instance so calls can be chained. Only the action can be read back through
/// this class. The type names are static fields rather than constants, so any code can reassign
/// them.
/// </summary>
public class ProductAction
{
	private string action;
	private string transactionId;
	private string affiliationId;
	private double transactionRevenue;
	private double transactionTax;
	private double transactionShipping;
	private string couponCode;
	private int checkoutStep;
	private string checkoutOptions;
	private string productActionsList;
	private string productListSource;

	public static string ACTION_DETAIL = "detail";
	public static string ACTION_CLICK = "click";
	public static string ACTION_ADD = "add";
	public static string ACTION_REMOVE = "remove";
	public static string ACTION_CHECKOUT = "checkout";
	public static string ACTION_CHECKOUT_OPTION = "checkout_option";
	public static string ACTION_PURCHASE = "purchase";
	public static string ACTION_REFUND = "refund";
	public ProductAction(string action)
	{
		this.action = action;
	}

	public string GetAction()
	{
		return action;
	}

	public ProductAction setTransactionId(string value)
	{
		transactionId = value;
		return this;
	}

	public ProductAction setTransactionAffiliation(string value)
	{
		affiliationId = value;
		return this;
	}

	public ProductAction setTransactionRevenue(double value)
	{
		transactionRevenue = value;
		return this;
	}

	public ProductAction setTransactionTax(double value)
	{
		transactionTax = value;
		return this;
	}

	public ProductAction setTransactionShipping(double value)
	{
		transactionShipping = value;
		return this;
	}

	public ProductAction setTransactionCouponCode(string value)
	{
		couponCode = value;
		return this;
	}

	public ProductAction setCheckoutStep(int value)
	{
		checkoutStep = value;
		return this;
	}

	public ProductAction setCheckoutOptions(string value)
	{
		checkoutOptions = value;
		return this;
	}

	public ProductAction setProductActionList(string value)
	{
		productActionsList = value;
		return this;
	}

	public ProductAction setProductListSource(string value)
	{
		productListSource = value;
		return this;
	}
}

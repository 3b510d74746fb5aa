/// <summary>
/// Holds one product's fields, with setters that return the same instance so calls can be chained,
/// plain getters, and Has checks that say whether a field counts as set. Strings count as set when
/// they are non-null and non-empty. Position and price count as set at zero or above, while
/// quantity counts only above zero. So a new Product, whose numbers default to 0, reports
/// HasPosition and HasPrice as true but HasQuantity as false. Setters store any value without
/// checking it.
/// </summary>
public class Product
{
	private string id;
	private string name;
	private string brand;
	private string category;
	private string variant;
	private int position;
	private double price;
	private int quantity;
	private string couponCode;

	public Product() { }

	public bool HasId()
	{
		return !string.IsNullOrEmpty(id);
	}

	public string GetId()
	{
		return id;
	}

	public Product SetId(string value)
	{
		id = value;
		return this;
	}

	public bool HasName()
	{
		return !string.IsNullOrEmpty(name);
	}

	public string GetName()
	{
		return name;
	}

	public Product SetName(string value)
	{
		name = value;
		return this;
	}

	public bool HasBrand()
	{
		return !string.IsNullOrEmpty(brand);
	}

	public string GetBrand()
	{
		return brand;
	}

	public Product SetBrand(string value)
	{
		brand = value;
		return this;
	}

	public bool HasCategory()
	{
		return !string.IsNullOrEmpty(category);
	}

	public string GetCategory()
	{
		return category;
	}

	public Product SetCategory(string value)
	{
		category = value;
		return this;
	}

	public bool HasVariant()
	{
		return !string.IsNullOrEmpty(variant);
	}

	public string GetVariant()
	{
		return variant;
	}

	public Product SetVariant(string value)
	{
		variant = value;
		return this;
	}

	public bool HasPosition()
	{
		return position >= 0;
	}

	public int GetPosition()
	{
		return position;
	}

	public Product SetPosition(int value)
	{
		position = value;
		return this;
	}

	public bool HasPrice()
	{
		return price >= 0.0;
	}

	public double GetPrice()
	{
		return price;
	}

	public Product SetPrice(double value)
	{
		price = value;
		return this;
	}

	public bool HasQuantity()
	{
		return quantity > 0;
	}

	public int GetQuantity()
	{
		return quantity;
	}

	public Product SetQuantity(int value)
	{
		quantity = value;
		return this;
	}

	public bool HasCouponCode()
	{
		return !string.IsNullOrEmpty(couponCode);
	}

	public string GetCouponCode()
	{
		return couponCode;
	}

	public Product SetCouponCode(string value)
	{
		couponCode = value;
		return this;
	}
}

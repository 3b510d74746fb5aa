// Stands in for the Amazon In-App Purchasing plugin's types that src/com/amazon names; no store is reached, nothing is bought.
using System;

namespace com.amazon.device.iap.cpt
{
	/// <summary>
	/// An error the store reports to an IDelegator.
	/// </summary>
	public class AmazonException : Exception
	{
		public AmazonException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// The store's answer to a product data request.
	/// </summary>
	public class GetProductDataResponse
	{
	}

	/// <summary>
	/// The store's answer to a purchase updates request.
	/// </summary>
	public class GetPurchaseUpdatesResponse
	{
	}

	/// <summary>
	/// The store's answer to a user data request.
	/// </summary>
	public class GetUserDataResponse
	{
	}

	/// <summary>
	/// The store's answer to a purchase.
	/// </summary>
	public class PurchaseResponse
	{
	}
}

/*
 * Represents an order paid with a PIN, along with the user id, VgnId and email. The PIN serves as
 * both the order id and the product id, and no billing product is attached.
 */
using Calnorex.Commons.Models.Billing.Products;

namespace Calnorex.Commons.Models.Billing.Orders {
	public class CalnorexPinOrder : IMarketOrder {
		
		public string Pin { get; private set; }

		public long UserId { get; private set; }
	
		public long VgnId { get; private set; }
	
		public string Email { get; private set; }
		
		/// <summary>
		/// OrderId and ProductId both read the PIN, so the two always match.
		/// </summary>
		public string OrderId { get { return this.Pin; } }

		public string ProductId { get { return this.Pin; } }
		
		public IBillingProduct Product { get { return null;} }

		public PaymentMethod PaymentMethod {
			get {
				return PaymentMethod.CalnorexPin;
			}
		}

		public CalnorexPinOrder(string pin, long userId, long vgnId, string email) {
			this.Pin = pin;
			this.UserId = userId;
			this.VgnId = vgnId;
			this.Email = email;
		}

	}

}

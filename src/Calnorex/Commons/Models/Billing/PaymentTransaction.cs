/*
 * Records one payment of a product code for an order under a payment method. It has optional
 * timestamps for when the payment was charged, paid, tracked and consumed. The short constructor
 * sets Id to DefaultId (-1) and leaves every timestamp null.
 */
using System;

namespace Calnorex.Commons.Models.Billing {
	public class PaymentTransaction {
		
		/// <summary>
		/// This is the Id that the three-argument constructor assigns.
		/// </summary>
		public const int DefaultId = -1;
	
		public int Id { get; set; }
	
		public string OrderId { get; private set; }
	
		public string ProductCode { get; private set; }
	
		public PaymentMethod PaymentMethod { get; private set; }	

		/// <summary>
		/// The timestamps and Id are the only members that can be set after construction. The
		/// timestamps stay null until they are assigned.
		/// </summary>
		public DateTime? ChargedOn { get; set; }

		public DateTime? PayedOn { get; set; }

		public DateTime? TrackedOn { get; set; }

		public DateTime? ConsumedOn { get; set; }

		public PaymentTransaction(string orderId, string productCode, PaymentMethod payMethod) : this(PaymentTransaction.DefaultId, orderId, productCode, payMethod, null, null, null, null){}

		public PaymentTransaction(int id, string orderId, string productCode, PaymentMethod paymentMethod, DateTime? chargedOn, DateTime? payedOn, DateTime? trackedOn, DateTime? consumedOn) {
			this.Id = id;
			this.OrderId = orderId;
			this.ProductCode = productCode;
			this.PaymentMethod = paymentMethod;
			this.ChargedOn = chargedOn;
			this.PayedOn = payedOn;
			this.TrackedOn = trackedOn;
			this.ConsumedOn = consumedOn;
		}

	}

}

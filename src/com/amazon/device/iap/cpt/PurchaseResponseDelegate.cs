/*
 * Declares the callback that receives a PurchaseResponse.
 */
using UnityEngine;

namespace com.amazon.device.iap.cpt
{
	public delegate void PurchaseResponseDelegate (PurchaseResponse eventName);
}

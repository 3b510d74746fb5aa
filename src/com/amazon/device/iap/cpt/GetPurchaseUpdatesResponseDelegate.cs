/*
 * Declares the callback that receives a GetPurchaseUpdatesResponse.
 */
using UnityEngine;

namespace com.amazon.device.iap.cpt
{
	public delegate void GetPurchaseUpdatesResponseDelegate (GetPurchaseUpdatesResponse eventName);
}

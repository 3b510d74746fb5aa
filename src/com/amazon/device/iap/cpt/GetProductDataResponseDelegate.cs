/*
 * Declares the callback that receives a GetProductDataResponse.
 */
using UnityEngine;

namespace com.amazon.device.iap.cpt
{
	public delegate void GetProductDataResponseDelegate (GetProductDataResponse eventName);
}

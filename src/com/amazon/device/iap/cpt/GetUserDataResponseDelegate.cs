/*
 * Declares the callback that receives a GetUserDataResponse.
 */
using UnityEngine;

namespace com.amazon.device.iap.cpt
{
	public delegate void GetUserDataResponseDelegate (GetUserDataResponse eventName);
}

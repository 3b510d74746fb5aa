/*
 * Same as the buy-and-stock delegate but without a quantity.
 */
#region

using System;
using Calnorex.Commons.Contexts;

#endregion

namespace Calnorex.Commons.Facades.Commands.Delegate
{
    public delegate void BuyItemAction(int code, string buyMethod, OperationFlag[] flags, Action<bool> callback);
}

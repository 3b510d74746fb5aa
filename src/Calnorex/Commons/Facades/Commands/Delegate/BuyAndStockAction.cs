/*
 * Signature for buying a quantity of an item code by a named buy method with operation flags,
 * reporting the outcome through a bool callback.
 */
#region

using System;
using Calnorex.Commons.Contexts;

#endregion

namespace Calnorex.Commons.Facades.Commands.Delegate
{
    public delegate void BuyAndStockAction(int code,
                                           int quantity,
                                           string buyMethod,
                                           OperationFlag[] flags,
                                           Action<bool> callback);
}

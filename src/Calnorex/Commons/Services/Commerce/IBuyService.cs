/*
 * Buying and selling for capable objects. CanBuy and Buy share one overload ladder that adds a buy
 * method name, a quantity and an operation context, so a check can use the same arguments as the
 * purchase it precedes. Cost and reward queries return one trade value or a sequence of them,
 * typed by a generic parameter constrained to ITradeValue.
 */
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Services.Commerce
{
    public interface IBuyService
    {
        /// <summary>
        /// The shortest overloads omit method name, quantity and context; which values stand in for
        /// them is up to implementations.
        /// </summary>
        bool CanBuy(ICapable obj);

        bool CanBuy(ICapable obj, int quantity);

        bool CanBuy(ICapable obj, string buyMethodName);

        bool CanBuy(ICapable obj, string buyMethodName, IOperationContext context);

        bool CanBuy(ICapable obj, string buyMethodName, int quantity);

        bool CanBuy(ICapable obj, string buyMethodName, int quantity, IOperationContext context);        
            
        void Buy(ICapable obj);

        void Buy(ICapable obj, int quantity);

        void Buy(ICapable obj, string buyMethodName);

        void Buy(ICapable obj, string buyMethodName, IOperationContext context);

        void Buy(ICapable obj, string buyMethodName, int quantity);

        void Buy(ICapable obj, string buyMethodName, int quantity, IOperationContext context);
             
        /// <summary>
        /// For the same arguments, GetCost yields a single T and GetCosts an enumerable of T.
        /// </summary>
        T GetCost <T>(ICapable obj) where T :ITradeValue;

        T GetCost<T>(ICapable obj, string buyMethodName) where T : ITradeValue;

        T GetCost<T>(ICapable obj, string buyMethodName, IOperationContext context) where T : ITradeValue;

        System.Collections.Generic.IEnumerable<T> GetCosts<T>(ICapable obj) where T : ITradeValue;

        System.Collections.Generic.IEnumerable<T> GetCosts<T>(ICapable obj, string buyMethodName) where T : ITradeValue;

        System.Collections.Generic.IEnumerable<T> GetCosts<T>(ICapable obj, string buyMethodName, IOperationContext context) where T : ITradeValue;

        T GetReward <T>(ICapable obj) where T :ITradeValue;

        T GetReward<T>(ICapable obj, string buyMethodName) where T : ITradeValue;

        T GetReward<T>(ICapable obj, string buyMethodName, IOperationContext context) where T : ITradeValue;

        System.Collections.Generic.IEnumerable<T> GetRewards<T>(ICapable obj) where T : ITradeValue;

        System.Collections.Generic.IEnumerable<T> GetRewards<T>(ICapable obj, string buyMethodName) where T : ITradeValue;

        System.Collections.Generic.IEnumerable<T> GetRewards<T>(ICapable obj, string buyMethodName, IOperationContext context) where T : ITradeValue;
    }

    /// <summary>
    /// Selling takes an optional quantity and context but no buy method name.
    /// </summary>
    public interface ISellService
    {
        void Sell (ICapable obj);
        void Sell (ICapable obj, int quantity);
        void Sell (ICapable obj, int quantity, IOperationContext context);
    }
}

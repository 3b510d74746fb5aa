/*
 * A trade value named "multiple" that groups other trade values; they are appended in order and
 * exposed as the same mutable list, so changes made through Values reach it.
 */
#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// Several trade values taken as one.
    /// </summary>
    public class MultipleTradeValue : TradeValue
    {
        private readonly List<ITradeValue> values = new List<ITradeValue>();

        public override string Name
        {
            get { return "multiple"; }
        }

        public IList<ITradeValue> Values
        {
            get { return values; }
        }

        public void AddValue(ITradeValue value)
        {
            values.Add(value);
        }
    }
}

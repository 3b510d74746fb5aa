namespace Calnorex.Commons.Models.Trades
{
    /// <summary>
    /// Runs Action on the placed items of the grid whose codes are named (the first found), with
    /// Probability percent chance.
    /// </summary>
    public class ItemInteractTradeValue : TradeValue
    {
        public ItemInteractTradeValue(string action, int gridCode, int[] codes, int probability)
        {
            Action = action;
            GridCode = gridCode;
            Codes = codes;
            Probability = probability;
        }

        public override string Name
        {
            get { return "interact"; }
        }

        public string Action { get; private set; }

        public int GridCode { get; private set; }

        public int[] Codes { get; private set; }

        public int Probability { get; private set; }
    }
}

namespace Calnorex.Commons.Facades.Results
{
    /// <summary>
    /// A plain answer: it can be done, or it cannot for no reason worth telling.
    /// </summary>
    public class CanDoItResult : ICanDoItResult
    {
        public static readonly CanDoItResult Done = new CanDoItResult(true);
        public static readonly CanDoItResult NotDone = new CanDoItResult(false);

        public CanDoItResult(bool success)
        {
            Success = success;
        }

        public bool Success { get; private set; }
    }
}

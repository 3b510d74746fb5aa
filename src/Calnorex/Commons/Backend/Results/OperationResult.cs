#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Trades;

#endregion

namespace Calnorex.Commons.Backend.Results
{
    /// <summary>
    /// The outcome of a command or facade operation: success with its info values, or an error
    /// code with its message.
    /// </summary>
    public class OperationResult
    {
        private readonly Dictionary<string, object> info;

        public OperationResult() : this(new Dictionary<string, object>())
        {
        }

        public OperationResult(Dictionary<string, object> info)
        {
            this.info = info ?? new Dictionary<string, object>();
        }

        public OperationResult(string errorCode, string errorMessage) : this()
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// True when there is no error code.
        /// </summary>
        public bool Success
        {
            get { return ErrorCode == null; }
        }

        public string ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; }

        public IEnumerable<ITradeValue> Rewards { get; set; }

        public IEnumerable<ITradeValue> Costs { get; set; }

        public bool Contains(string key)
        {
            return info.ContainsKey(key);
        }

        /// <summary>
        /// A missing key gives the default of T.
        /// </summary>
        public T Get<T>(string key)
        {
            object value;
            return info.TryGetValue(key, out value) ? (T)value : default(T);
        }

        public override string ToString()
        {
            return Success ? "[OperationResult: Success]" : string.Format("[OperationResult: {0} {1}]", ErrorCode, ErrorMessage);
        }
    }
}

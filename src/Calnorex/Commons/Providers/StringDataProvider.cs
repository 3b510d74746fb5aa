namespace Calnorex.Commons.Providers
{
    /// <summary>
    /// Base of the data providers that provide a text.
    /// </summary>
    public abstract class StringDataProvider : IDataProvider<string>
    {
        /// <summary>
        /// Retrieves the provided text.
        /// </summary>
        public abstract string Provide();
    }
}

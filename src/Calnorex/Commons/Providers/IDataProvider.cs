namespace Calnorex.Commons.Providers
{
    /// <summary>
    /// Defines a generic type of data provider.
    /// </summary>
    internal interface IDataProvider <out T>
    {
        /// <summary>
        /// Retrieves the provided data.
        /// </summary>
        T Provide();
    }
}

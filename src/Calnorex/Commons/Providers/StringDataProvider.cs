namespace Calnorex.Commons.Providers
{
    /// <summary>
    /// A data provider of a string, such as a tracking dimension's value.
    /// </summary>
    public abstract class StringDataProvider : IDataProvider<string>
    {
        public abstract string Provide();
    }
}

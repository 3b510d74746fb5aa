namespace Calnorex.Commons.Extractors
{
    public interface IDataExtractor
    {
        /// <summary>
        /// Paths can be passed as strings or as a ValuePath built once through GetValuePath and
        /// reused.
        /// </summary>
        object GetValue(string path, object obj);

        /// <exception cref="System.InvalidCastException">if return object type could not be cast to <typeparamref name="T"/>.</exception>
        T GetValue<T>(string path, object obj);

        object GetValue(ValuePath path, object obj);

        /// <exception cref="System.InvalidCastException">if return object type could not be cast to <typeparamref name="T"/>.</exception>
        T GetValue<T>(ValuePath path, object obj);

        ValuePath GetValuePath(string regex);
    }
}

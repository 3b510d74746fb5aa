namespace Calnorex.Commons.Injection
{
    /// <summary>
    /// An object handed to the context under an id when a scope loads, such as an object of the
    /// scene that the scope's objects use.
    /// </summary>
    public class Reference
    {
        public Reference(string id, object value)
        {
            Id = id;
            Value = value;
        }

        public string Id { get; private set; }

        public object Value { get; private set; }
    }
}

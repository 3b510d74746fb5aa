namespace Calnorex.Commons.Injection.Definitions
{
    /// <summary>
    /// Subscribes a public handler method, on every object of the context that has one, to an
    /// event of a source object. When the source is a BasicEventManager, Event names the event
    /// args class; otherwise it names a .NET event of the source.
    /// </summary>
    public class ListenerDefinition
    {
        public ListenerDefinition(string source, string eventName, string handler)
        {
            Source = source;
            Event = eventName;
            Handler = handler;
        }

        public string Source { get; private set; }

        public string Event { get; private set; }

        public string Handler { get; private set; }
    }
}

namespace Calnorex.Commons.Events.Applications
{
    /// <summary>
    /// Sent when the player picks another language, so that the texts on screen are filled again.
    /// </summary>
    public class LanguageChangedEventArgs : BasicEventArgs
    {
        public LanguageChangedEventArgs(string language)
        {
            Language = language;
        }

        public override string Name
        {
            get { return "LANGUAGE_CHANGED"; }
        }

        public string Language { get; private set; }
    }
}

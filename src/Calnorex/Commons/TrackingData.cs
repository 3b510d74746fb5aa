namespace Calnorex.Commons
{
    /// <summary>
    /// Where the player came from, as the install and each session report it: the channel and
    /// tag of the campaign, the referrer, the platform, and the country when known.
    /// </summary>
    public class TrackingData
    {
        public TrackingData(string channel, string tag, string referrer, string platform, string country)
        {
            Channel = channel;
            Tag = tag;
            Referrer = referrer;
            Platform = platform;
            Country = country;
        }

        public string Channel { get; private set; }

        public string Tag { get; private set; }

        public string Referrer { get; private set; }

        public string Platform { get; private set; }

        /// <summary>
        /// Null when not known.
        /// </summary>
        public string Country { get; private set; }
    }
}

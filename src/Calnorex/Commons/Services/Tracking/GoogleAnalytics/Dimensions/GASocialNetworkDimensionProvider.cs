/*
 * Reports the name of the current user's social network as a dimension value. It reads the network
 * from AuthenticationFacade on every Provide call and returns null, with a debug log, when the
 * facade gives no network.
 */
using System.Reflection;
using log4net;
using Calnorex.Commons.Facades.Authentication;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Providers;

namespace Calnorex.Commons.Services.Tracking.GoogleAnalytics.Dimensions
{
    public class GASocialNetworkDimensionProvider : StringDataProvider
    {
        protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Providers
        /// <summary>
        /// Provide dereferences this without a null check, so it must be set before Provide runs.
        /// </summary>
        protected AuthenticationFacade AuthenticationFacade { get; set; }
        #endregion
        
        public GASocialNetworkDimensionProvider()
            : base()
        {

        }

        public override string Provide()
        {
            SocialNetwork norwork = this.AuthenticationFacade.GetCurrentSocialNetwork();
            if (norwork == null) {
                log.Debug("Skip dimension because user was not found");
                return null;
            }

            return norwork.Name;
        }

    }
}

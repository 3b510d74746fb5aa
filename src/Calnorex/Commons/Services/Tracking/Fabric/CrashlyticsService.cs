/*
 * Sets the Crashlytics user identity from the stored user id when Init runs, and again for the new
 * id when OnSignInUser receives a sign-in event. The identifier is always set; name, email and
 * network keys are added only when the social service returns a social user. SocialService must be
 * assigned before either call, since SetupUser uses it directly.
 */
using Fabric.Crashlytics;
using UnityEngine;
using Calnorex.Commons.Events.Authentication;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Models.Socials;
using Calnorex.Commons.Services.Socials;

namespace Calnorex.Commons.Services.Tracking.Fabric
{
  public class CrashlyticsService
  {
    protected ISocialService SocialService { get; set; }

    public void Init()
    {
      // An id of zero or below is treated as no signed-in user, so nothing is set.
      if (AppPrefs.UserId <= 0L)
        return;
      this.SetupUser(AppPrefs.UserId);
    }

    public void OnSignInUser(object source, SignInEventArgs args)
    {
      this.SetupUser(args.NewUserId);
    }

    protected void SetupUser(long userId)
    {
      Crashlytics.SetUserIdentifier(userId.ToString());
      SocialUser socialUser = this.SocialService.GetSocialUser();
      if (socialUser == null)
        return;
      if (!string.IsNullOrEmpty(socialUser.Name))
        Crashlytics.SetUserName(socialUser.Name);
      if (!string.IsNullOrEmpty(socialUser.Email))
        Crashlytics.SetUserEmail(socialUser.Email);
      Crashlytics.SetKeyValue("Network", socialUser.Network.Name);
      Crashlytics.SetKeyValue("NetworkId", socialUser.SocialId);
    }
  }
}

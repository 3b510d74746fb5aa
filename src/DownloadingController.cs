/*
 * Drives the startup download screen. It loads local properties, profile, log config and
 * permissions through a task container, then takes the bundle list from the server or falls back
 * to the profile's local list. It downloads each asset bundle into Unity's cache, registers it,
 * and finally loads the MainLoading scene. LoadingConfig runs these steps in order as one
 * coroutine, and DownloadAndCache handles the bundles one at a time, stopping at the first real
 * error. The error, retry, upgrade and connection popups share the one messsagePopup and route
 * their close to OnRetryPopupClosed. Update refreshes the labels and progress bars each frame from
 * currentBundle and the counters.
 */
using Calnorex.Game.Locale;
using System.Collections;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Web;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Bundles;
using Calnorex.Commons.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Game.Loading;

public class DownloadingController : Actor, IPopupController
{
    private const string PROPERTIES = "properties";
    private const string PROFILE = "profile";
    private const string CONFIG_LOG = "configLog";
    private const string BUNDLES_CONFIG = "bundlesConfig";
    private const string CHECK_BASIC_PERMISSIONS = "checkBasicPermissions";

    public LoadingMessagePopup messsagePopup;
    public UISprite progressBarCurrent;
    public UISprite progressBarTotal;
    public UILabel countTxt;
    public UILabel bundleNameTxt;
    public UILabel progressTxt;
    public UILabel percentageTxt;
    public UILabel percentageTotalTxt;
    public UILabel occupiedSpaceTxt;
    public GameObject MainMenu;
    public UILabel description;
    public Camera uiCamera;

    /// <summary>
    /// 1-based index of the bundle being downloaded; it rises only after a bundle succeeds and is
    /// reset to 1 on each attempt.
    /// </summary>
    private int bundleCurrentCount = 1;
    private GameI18n i18n;
    private bool embeddedBundles;
    private bool needClientUpgrade;
    private int totalBundles;
    private IBundleLoader currentBundle {
        get;
        set;
    }
    private BundlesData BundlesData {
        get;
        set;
    }
    /// <summary>
    /// UpdateGUI draws nothing until this is set, which happens after the config tasks complete.
    /// </summary>
    private bool dataInitialized;
    private bool isDebug;
    /// <summary>
    /// Static flag consumed and reset by the next DownloadAndCache run.
    /// </summary>
    public static bool CleanCache;
    private bool hasError;
    /// <summary>
    /// Set while the performance warning is open; LoadingConfig waits on it before fetching bundle
    /// data.
    /// </summary>
    private bool waitingPopup;

    public override bool RequiresContext {
        get {
            return false;
        }
    }

    /// <summary>
    /// Turns off vSync, uses the platform default frame rate (-1) and restores normal time scale.
    /// It then empties the prefab pool and loaded bundles before starting the config coroutine.
    /// </summary>
    protected override void Init()
    {
        progressTxt.gameObject.SetActive(false);

        SetDebugInfoState(false);

        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = -1;
        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep; //Disable auto-lock

        PrefabsPoolManager.Instance.Clear();
        AssetsManager.ClearBundles();

        StartCoroutine(LoadingConfig());
    }

    private void SetDebugInfoState(bool isDebug)
    {
        occupiedSpaceTxt.gameObject.SetActive(isDebug);
        description.gameObject.SetActive(isDebug);
    }

    IEnumerator LoadingConfig()
    {
        log.Info("Init i18n");
        i18n = new GameI18n();
        i18n.Init();

        // OnConfigLoadingComplete is the container's completion callback; it switches on the debug
        // labels for the Sandbox and Test profiles.
        var mainLoader = new GameLoadingTaskContainer(OnConfigLoadingComplete);

        log.Info("loading local properties and profile.");
        mainLoader.AddTask(PROPERTIES, new GameLocalPropertiesLoadingTask());
        // Dependencies order the tasks: properties first, then profile, then the log config and
        // the permissions check, which both need only the profile.
        mainLoader.AddTask(PROFILE, new GameProfileLoadingTask()).AddDependencies(PROPERTIES);
        mainLoader.AddTask(CONFIG_LOG, new GameConfigLogLoadingTask()).AddDependencies(PROFILE);
        // The controller passes itself as IPopupController, so the permissions task shows its
        // popups on this screen's messsagePopup.
        mainLoader.AddTask(CHECK_BASIC_PERMISSIONS, new CheckPermissionsLoadingTask(this, 0.05f)).AddDependencies(PROFILE);

        mainLoader.Start();

        // Completed is polled once per frame.
        while (!mainLoader.Completed)
        {
            yield return null;
        }

        // Cache expiry is set only after the profile has loaded, because it reads a
        // ProfileSettings value.
        Caching.expirationDelay = GetBundlesExpirationTime();

        log.InfoFormat("Free Space {0} - Used Space {1} - Max Space {2}", Caching.spaceFree, Caching.spaceOccupied, Caching.maximumAvailableDiskSpace);
        
        embeddedBundles = false;

        dataInitialized = true;

        ShowPerformanceWarning();

        // Bundle data is fetched only after the user dismisses the performance warning, if that
        // warning was shown.
        while (waitingPopup)
        { 
            yield return null;
        }

        yield return LoadBundlesData();

        // A forced upgrade stops the flow here, and no bundles are downloaded.
        if (needClientUpgrade)
        {
            ShowUpgradeClientPopup("UpgradeClient");
            yield break;
        }

        InitBundlesDownload();
    }

    private void InitBundlesDownload()
    {
        log.Info("Init bundles download");
        
        // When the alert fires, the flow waits on the connection popup; closing it leads to a
        // delayed retry or GoToMarket.
        if (DownloadConnectionAlert())
        {
            ShowConnectionNotification("WifiAlert");
            return;
        }

        log.Info("Downloading asset bundles.");
        TryDownloadBundles();
    }

    /// <summary>
    /// Returns true only when the connection check fails and at least one listed bundle version is
    /// not cached. For example, offline with every bundle cached returns false, so the download
    /// step still runs.
    /// </summary>
    private bool DownloadConnectionAlert()
    {
        bool hasConnection = HttpUtil.HasInternet() && HttpUtil.ReachableViaLocalAreaNetwork();
        bool hasToDownload = false;

        Dictionary<string, int> bundleUrls = BundlesData.GetBundlesUrl();
        foreach (string bundleUrl in bundleUrls.Keys)
        {
            if (!UnityEngine.Caching.IsVersionCached(bundleUrl, bundleUrls[bundleUrl]))
            {
                hasToDownload = true;
            }
        }
        return hasConnection ? false : hasToDownload;
    }

    /// <summary>
    /// Builds an empty BundlesData stamped with this build's major and minor version, build number,
    /// platform and compression.
    /// </summary>
    private BundlesData GetNewBundleData()
    {
        var major = ProfileSettings.MajorVersion.ToString();
        var minor = ProfileSettings.MinorVersion.ToString();
        var build = ProfileSettings.BuildNumber.ToString();
        var platform = GetPlatformTarget();
        var compression = GetBuildCompression();
        BundlesData bundlesData = new BundlesData(major, minor, build, platform, compression);

        return bundlesData;
    }

    /// <summary>
    /// Leaves BundlesData filled from the server response when possible. It falls back to the local
    /// configuration when the profile is Sandbox, the request fails, or the response yields no
    /// data. It also sets needClientUpgrade from the response.
    /// </summary>
    IEnumerator LoadBundlesData()
    {
        log.Info("Load bundles data from server - START");

        if (ProfileSettings.CurrentProfile == Profile.Sandbox)
        {
            this.BundlesData = null;
            log.Info("Profile Sandbox - using local config");
            yield return null;
        }
        else
        {
            var userId = "0";
            var bundlesData = GetNewBundleData();
            var url = ProfileSettings.BundlesDataUrl;
            log.InfoFormat("Get Bundles data from {0}", url);

            int timeout = 10 * 1000; //10s

            var form = new Dictionary<string, string>();
            // Version is sent as major.minor; for example, major 2 and minor 5 give 2.5.
            form["version"] = bundlesData.major + "." + bundlesData.minor;
            form["build"] = bundlesData.build;
            form["platform"] = bundlesData.platform;
            form["compression"] = bundlesData.compression;

            if (!string.IsNullOrEmpty(userId) && userId != "0")
            {
                form["uid"] = userId;
            }
            
            IHttp http = HttpFactory.CreateGet(url, form, timeout);
            http.Send();
            while (!http.isDone)
            {
                yield return null;
            }
            if (string.IsNullOrEmpty(http.error))
            {
                log.InfoFormat("Bundles data response-> {0}", http.text);

                JSONObject json = JSONObject.Parse(http.text);
                // The response's version, build, platform and compression are passed to
                // SanityCheck alongside the values this client sent.
                bundlesData.SanityCheck(json.GetString("version"), json.GetString("build"), json.GetString("platform"), json.GetString("compression"));

                // The bundles object maps each bundle URL to its integer version.
                JSONObject bundlesObject = json.GetObject("bundles");
                IEnumerable<string> urls = bundlesObject.Keys;

                var bundleVersion = 0;
                foreach (string bundleUrl in urls)
                {
                    bundleVersion = bundlesObject.GetInteger(bundleUrl);
                    log.InfoFormat("Adding bundle from server {0} - version {1}", bundleUrl, bundleVersion);
                    bundlesData.AddBundle(bundleUrl, bundleVersion);
                }

                var gameConfig = json.GetObject("game_config");
                // An upgrade is forced only when the server reports both a newer version and
                // force; a newer version alone does not block the download.
                needClientUpgrade = gameConfig.GetBoolean("newerVersion") && gameConfig.GetBoolean("force");
            }
            else
            {
                log.Info("Getting Bundles data error - using local config");
                bundlesData = null;
            }
            this.BundlesData = bundlesData;
        }

        log.Info("Load bundles data from server - END");
        // HasData returning false covers a successful response that lists no bundles.
        if (this.BundlesData == null || !this.BundlesData.HasData())
        {
            log.Info("BundlesData empty - Using local bundle configuration");
            this.BundlesData = GetBundlesDataFromLocalConfig();
        }
    }

    /// <summary>
    /// Builds the list from ProfileSettings.BundleNames with one version for all bundles. In
    /// Sandbox that version is the game.version.bundle local property, or 1 when it is missing;
    /// otherwise it is ProfileSettings.BundlesVersion.
    /// </summary>
    private BundlesData GetBundlesDataFromLocalConfig()
    {
        var bundlesData = GetNewBundleData();
        var bundleNames = ProfileSettings.BundleNames;
        var bundlesVersion = LocalProperties.GetIntProperty("game.version.bundle") ?? 1;

        if (ProfileSettings.CurrentProfile != Profile.Sandbox)
        {
            bundlesVersion = ProfileSettings.BundlesVersion;
        }

        foreach (string bundleName in bundleNames)
        {
            string bundleUrl = GetBundleUrl(bundleName, bundlesVersion);

            log.InfoFormat("Adding bundle from local {0} - version {1}", bundleUrl, bundlesVersion);
            bundlesData.AddBundle(bundleUrl, bundlesVersion);
        }

        return bundlesData;
    }

    protected void OnConfigLoadingComplete()
    {
        if (ProfileSettings.CurrentProfile == Profile.Sandbox || 
            ProfileSettings.CurrentProfile == Profile.Test)
            isDebug = true;

        SetDebugInfoState(isDebug);
    }

    /// <summary>
    /// Waits for Unity's cache to be ready, then downloads the bundles one after another, each
    /// finishing before the next starts.
    /// </summary>
    IEnumerator DownloadAndCache(BundlesData bundlesData)
    {
        while (!Caching.ready)
            yield return null;

        // The main menu's clear-bundles button asks for the cached bundles to go first.
        if (CleanCache)
        {
            CleanCache = false;
            log.InfoFormat("Clean cache: {0}", Caching.CleanCache());
        }

        Dictionary<string, int> bundles = bundlesData.GetBundlesUrl();
        log.InfoFormat("{0} bundles to download ", bundles.Keys.Count);

        foreach (var bundleUrl in bundles.Keys)
        {
            int bundleVersion = bundles[bundleUrl];

            // MarkAsUsed refreshes the cached entry's last-used time, so the expirationDelay set
            // earlier counts from this run.
            Caching.MarkAsUsed(bundleUrl, bundleVersion);

            if (!Caching.IsVersionCached(bundleUrl, bundleVersion))
            {
                log.InfoFormat("Bundle '{0}' - version {1} is NOT cached.", bundleUrl, bundleVersion);
                // MainMenu is activated only when some bundle has to be fetched; with every bundle
                // cached it is left as it was.
                TurnOnUI();
            }
            else
            {
                log.InfoFormat("Bundle '{0}' - version {1} is cached.", bundleUrl, bundleVersion);
            }

            log.InfoFormat("Start Download bundle {0} - version  {1} ", bundleUrl, bundleVersion);

            // currentBundle is what UpdateGUI reads for per-bundle progress; it is set back to
            // null after each bundle.
            currentBundle = new BundleLoader(bundleUrl, bundleVersion);
            yield return StartCoroutine(currentBundle.Download());

            // An error mentioning "already loaded" is treated as success, and the bundle is
            // registered like any other.
            if (currentBundle.Error != null && currentBundle.Error.IndexOf("already loaded") < 0)
            {
                log.InfoFormat("Bundle {0} ERROR", currentBundle.Error);
                OnLoadingError(currentBundle);
                currentBundle = null;

                hasError = true;
                // Stops at the first failing bundle. OnLoadingError has already shown the popup,
                // and a retry starts the whole list again.
                yield break;
            }
            else
            {

                OnBundleDownloaded(currentBundle);
                currentBundle = null;
                // Counting only after success keeps the total progress from skipping ahead over a
                // failed bundle.
                bundleCurrentCount++;      
            }
        }

        log.InfoFormat("Download and Cache completed - hasError: {0}", hasError);
        log.InfoFormat("Free Space {0} - Used Space {1} - Max Space {2}", Caching.spaceFree, Caching.spaceOccupied, Caching.maximumAvailableDiskSpace);

        if (!hasError)
        {
            OnLoadingCompleted();
        }
        else
        {
            ShowErrorPopup("Error");
        }
    }

    /// <summary>
    /// Resets the bundle total, counter, error flag and loaded bundles before each attempt, so a
    /// retry begins again from the first bundle.
    /// </summary>
    void TryDownloadBundles()
    {
        totalBundles = this.BundlesData.GetBundlesUrl().Keys.Count;
        bundleCurrentCount = 1;
        AssetsManager.ClearBundles();
        log.Info("Try download bundles");
        hasError = false;
        StartCoroutine(DownloadAndCache(this.BundlesData));
    }
        
    /// <summary>
    /// Implements IPopupController. Texts are looked up as UI.Popup.&lt;locId&gt;.Title and
    /// .Message; for example, PreVideoAds reads UI.Popup.PreVideoAds.Title. Setting OnClose
    /// replaces any earlier callback, so only the latest popup's handler runs.
    /// </summary>
    public void ShowPopup(string locId, System.Action<bool> onClose, bool canCancel = false)
    {
        var title = GetText(string.Format("UI.Popup.{0}.Title", locId));
        var txt = GetText(string.Format("UI.Popup.{0}.Message", locId));

        messsagePopup.ShowPopup(title, txt, canCancel);
        messsagePopup.OnClose = onClose;
    }


    /// <summary>
    /// The preference is set before the popup opens, so once it is stored later runs skip the
    /// warning. A reported memory size of 0 never triggers it.
    /// </summary>
    private void ShowPerformanceWarning()
    {
        var mem = SystemInfo.systemMemorySize;
        var shown = AppPrefs.PerformanceWarningShown;
        log.InfoFormat("System memmory: {0}/{1}", mem, ProfileSettings.MinimumMemmorySize);
        if (!shown && mem != 0 && mem < ProfileSettings.MinimumMemmorySize)
        {
            AppPrefs.PerformanceWarningShown = true;
            log.InfoFormat("Show Performance Warning Popup {0}", mem);
            var locId = "PerformanceWarning";

            var title = GetText(string.Format("UI.Popup.{0}.Title", locId));
            var txt = GetText(string.Format("UI.Popup.{0}.Message", locId));

            waitingPopup = true;
            messsagePopup.ShowPopup(title, txt);
            messsagePopup.OnClose = OnPopupClose;
            return;
        }
    }

    private void OnPopupClose(bool res)
    {
        waitingPopup = false;
    }

    private string GetPlatformTarget()
    {
        return "android";
    }

    /// <summary>
    /// Reads game.buildCompression and falls back to ETC when it is missing or empty; the same
    /// value goes into the request form and the bundle URLs.
    /// </summary>
    private string GetBuildCompression()
    {
        var buildCompression = LocalProperties.GetStringProperty("game.buildCompression");
        return !string.IsNullOrEmpty(buildCompression) ? buildCompression : "ETC";
    }

    /// <summary>
    /// Fills the placeholders in the ProfileSettings.BundlesUrl template; for example,
    /// b/{target}/{version}/{bundleName} with version 3 and bundle ui becomes b/android/3/ui.
    /// </summary>
    private string GetBundleUrl(string bundleName, int bundleVersion)
    {
        var releaseUrl = ProfileSettings.BundlesUrl;
        releaseUrl = releaseUrl.Replace("{version}", bundleVersion.ToString());
        releaseUrl = releaseUrl.Replace("{target}", GetPlatformTarget());
        releaseUrl = releaseUrl.Replace("{bundleName}", bundleName);
        releaseUrl = releaseUrl.Replace("{compression}", GetBuildCompression());
        releaseUrl = releaseUrl.Replace("{backend}", ProfileSettings.BackendBaseUrl);
        return releaseUrl;
    }

    /// <summary>
    /// Falls back to 2,592,000 seconds (60*60*24*30) when the profile value does not parse as an
    /// integer.
    /// </summary>
    private int GetBundlesExpirationTime()
    {
        var bundlesExpirationTime = ProfileSettings.BundlesExpirationTime;
        var time = (60 * 60) * 24 * 30; //30 days if null.
        int parsedTime;
        if (int.TryParse(bundlesExpirationTime, out parsedTime))
        {
            time = parsedTime;
        }
        log.InfoFormat("Bundles expiration time: {0}", time);
        return time;
    }

    /// <summary>
    /// Registers the loaded bundle under its URL with AssetsManager; the log records whether the
    /// bundle object is null.
    /// </summary>
    private void OnBundleDownloaded(IBundleLoader bundleLoader)
    {
        log.InfoFormat("Register bundle {0} - bundleNull: {1}", bundleLoader.Url, bundleLoader.Bundle == null);
        AssetsManager.RegisterBundle(bundleLoader.Url, bundleLoader.Bundle);
    }

    private void OnLoadingCompleted()
    {
        log.Info("OnLoadingCompleted");
        // Reached only after every listed bundle has been registered.
        SceneManager.LoadScene("Resources/Scenes/MainLoading");
    }

    private void TurnOnUI()
    {
        MainMenu.SetActive(true);
    }

    /// <summary>
    /// An error text containing 404 or 503 shows the Error popup, and any other error offers
    /// RetryConnection. Both popups close into OnRetryPopupClosed.
    /// </summary>
    private void OnLoadingError(IBundleLoader bundleLoader)
    {
        log.Info("OnLoadingError");
        log.InfoFormat("Bundle {0} has error: {1}.", bundleLoader.Url, bundleLoader.Error);
        
        if (bundleLoader.Error.Contains("404"))
        {
            log.Info("Not found error - 404");
            ShowErrorPopup("Error");
        }
        else if (bundleLoader.Error.Contains(@"503"))
        {
            log.Info("Error - 503");
            ShowErrorPopup("Error");
        } else
        {
            ShowRetryDownloadPopup("RetryConnection");
        }
    }

    private string GetText(string locKey)
    {
        return i18n.GetText(locKey);
    }

    private void ShowConnectionNotification(string locId)
    {
        log.Info("Show Retry Popup");

        var title = GetText(string.Format("UI.Popup.{0}.Title", locId));
        var txt = GetText(string.Format("UI.Popup.{0}.Message", locId));

        messsagePopup.ShowPopup(title, txt, true);
        messsagePopup.OnClose = OnRetryPopupClosed;
    }

    private void ShowUpgradeClientPopup(string locId)
    {
        log.Info("Show Retry Popup");

        var title = GetText(string.Format("UI.Popup.{0}.Title", locId));
        var txt = GetText(string.Format("UI.Popup.{0}.Message", locId));

        messsagePopup.ShowPopup(title, txt);
        messsagePopup.OnClose = OnRetryPopupClosed;
    }

    private void ShowRetryDownloadPopup(string locId)
    {
        log.Info("Show Retry Popup");

        var title = GetText(string.Format("UI.Popup.{0}.Title", locId));
        var txt = GetText(string.Format("UI.Popup.{0}.Message", locId));

        messsagePopup.ShowPopup(title, txt);
        messsagePopup.OnClose = OnRetryPopupClosed;
    }

    private void ShowErrorPopup(string locId)
    {
        log.Info("Show error popup");
        
        var title = GetText(string.Format("UI.Popup.{0}.Title", locId));
        var txt = GetText(string.Format("UI.Popup.{0}.Message", locId));

        messsagePopup.ShowPopup(title, txt);
        messsagePopup.OnClose = OnRetryPopupClosed;
    }

    /// <summary>
    /// A true result retries the whole download after 2 seconds, and false calls GoToMarket. The
    /// same handler serves the upgrade, connection, retry and error popups.
    /// </summary>
    private void OnRetryPopupClosed(bool result)
    {
        if (result)
        {
            StartCoroutine(WaitAndRetryDownloadBundles(2));
        }
        else
        {
            GoToMarket();
        }
    }

    private IEnumerator WaitAndRetryDownloadBundles(int delay)
    {
        yield return new WaitForSeconds(delay);
        TryDownloadBundles();
    }

    private void GoToMarket()
    {
        log.Info("Go to market");
    }

    protected void Update()
    {
        UpdateGUI();
    }

    private void UpdateGUI()
    {
        if (!dataInitialized)
        {
            return;
        }

        if (currentBundle != null)
        {
            var countText = GetText("Text.Bundles.Downloading")
                .Replace("{Current}", bundleCurrentCount.ToString())
                .Replace("{Total}", totalBundles.ToString());
            var nameText = GetText(string.Format("Text.Bundles.{0}", currentBundle.Name));

            countTxt.text = countText;
            bundleNameTxt.text = string.Format("{0} {1}", GetText("Text.Bundles.Bundle"), nameText);

            progressBarCurrent.fillAmount = currentBundle.Progress;

            percentageTxt.text = string.Format("{0}%", Mathf.RoundToInt(currentBundle.Progress * 100).ToString());

            // Completed bundles count in full, plus the current bundle's fraction. For example,
            // with 4 bundles and the third at 40%: 0.25*2 + 0.25*0.4 = 0.6, shown as 60%.
            float totalProgress = (1f / totalBundles) * (bundleCurrentCount - 1) + (1f / totalBundles) * currentBundle.Progress;
            progressBarTotal.fillAmount = totalProgress;
            percentageTotalTxt.text = string.Format("{0}%", Mathf.RoundToInt(totalProgress * 100).ToString());
        }
        else
        {
            // With no bundle in progress, the labels show the preparing text or are blanked.
            progressTxt.text = GetText("Text.Bundles.Preparing");
            percentageTxt.text = string.Empty;
            countTxt.text = string.Empty;
            bundleNameTxt.text = string.Empty;
        }

        if (isDebug && currentBundle != null)
        {
            // Occupied space is divided by 1000*1000, so the MB shown here are decimal megabytes.
            occupiedSpaceTxt.text = string.Format("Occupied Space {0}MB", (Caching.spaceOccupied / 1000 / 1000).ToString());
            description.text = currentBundle.Url;
        }
    }
}

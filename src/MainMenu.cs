/*
 * Runs the main menu scene. Awake shows the version, keeps the screen awake, starts loading an
 * interstitial ad, and shows the resume button only when a saved game is cached. Button handlers
 * open the "Table" scene for a new or resumed game. Static getters supply game tuning values, some
 * as literals and some parsed from PlayerPrefs strings with defaults. The AdMob region keeps one
 * static interstitial and one static banner, each created lazily by its getter, and builds every
 * ad request from optional keyword, gender and extra settings held in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;
using GoogleMobileAds;

using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using System.Globalization;
public class MainMenu : MonoBehaviour
{

    /// <summary>
    /// The time getters further down read these TIME_ keys from PlayerPrefs, where the values are
    /// stored as strings and parsed on each call.
    /// </summary>
    private const string TIME_GAME_OVER = "TIME_GAME_OVER";
    private const string TIME_FAULT = "TIME_FAULT";
    private const string TIME_WIN = "TIME_WIN";
    private const string TIME_RESET_CYCLE = "TIME_RESET_CYCLE";
    private const string TIME_BONUS = "TIME_BONUS";
    private const string TIME_SHOW_BANNER = "TIME_SHOW_BANNER";
    private const string DEAL_CARD_TYPE = "DEAL_CARD_TYPE";
    private const string TIME_HIDE_BANNER = "TIME_HIDE_BANNER";

    public const string YOUR_AD_UNIT_ID = "YOUR_AD_UNIT_ID";

    private const string MORE_GAME = "MORE_GAME";
    private const string MORE_TEXT_GAME = "MORE_TEXT_GAME";

    public const string YOUR_AD_INTERSTITIAL_ID = "YOUR_AD_INTERSTITIAL_ID";

    private const string TOTAL_INTER_ADS = "TOTAL_INTER_ADS";
    private const string TOTAL_LOSE_TO_FAKE = "TOTAL_LOSE_TO_FAKE";
    private const string CARD_PUSH_DISTANCE = "CARD_PUSH_DISTANCE";
    private const string POT_SCALE = "POT_SCALE";
    private const string PLAYER_GRID_SCALE = "PLAYER_GRID_SCALE";
    private const string USE_GET_CARD_SERVER = "USE_GET_CARD_SERVER";
    private const string VERSION_WIN8 = "VERSION_WIN8";
    private const string VERSION_IOS = "VERSION_IOS";
    private const string VERSION_ANDROID = "VERSION_ANDROID";
    private const string URL_WIN8 = "URL_WIN8";
    private const string URL_ANDROID = "URL_ANDROID";
    private const string URL_IOS = "URL_IOS";
    private const string TIME_TO_QUIT = "TIME_TO_QUIT";
    private const string PACKAGE_NAME_ANDROID = "PACKAGE_NAME_ANDROID";
    private const string PACKAGE_NAME_IOS = "PACKAGE_NAME_IOS";
    private const string PACKAGE_NAME_WIN8 = "PACKAGE_NAME_WIN8";
    private const string HIDDEN_ADS_LINK = "HIDDEN_ADS_LINK";
    /// <summary>
    /// This id is returned by both the Android and iOS package getters and is passed to
    /// GooglePlus2x.showGooglePlus.
    /// </summary>
    public const string PACKAGE_NAME = "tien.len.tlmn";
    private const string KEYWORD_ADS = "KEYWORD_ADS";
    private const string SEX_ADS = "SEX_ADS";
    private const string EXTRA_ADS = "EXTRA_ADS";

    public static string ADMOB_LOCATION = "ADMOB_LOCATION";
    public static string GOOGLE_PLUS_LOCATION = "GOOGLE_PLUS_LOCATION";
    /*google+ id*/
    public static string GOOGLE_PLUS_ID = "GOOGLE_PLUS_ID";

    public static string SCORE_WIN = "SCORE_WIN";
    public static String  TOTAL_FAIL_DEUCE = "TOTAL_FAIL_DEUCE";
    public static String  TOTAL_AK_DEUCE = "TOTAL_AK_DEUCE";
    public static String  TOTAL_AK_PAIR_DEUCE = "TOTAL_AK_PAIR_DEUCE";
    public static String  TOTAL_AK_FOUR = "TOTAL_AK_FOUR";
    public static String  TOTAL_STRAIGH_PAIR = "TOTAL_STRAIGH_PAIR";
  

    [SerializeField]
    private UILabel label_Version;

    [SerializeField]
    private GameObject resumeButton;
    [SerializeField]
    private GameObject poup;

    [SerializeField]
    private GameObject guideButton;
    [SerializeField]
    private GameObject newGameButton;
  
    /// <summary>
    /// Static, so every MainMenu instance shares one ad object; the getters below create it on
    /// first use.
    /// </summary>
    static InterstitialAd interstitial;
    static BannerView bannerView;
    private bool isShowAds = false;

    /// <summary>
    /// loadInterAds runs here so that an interstitial is already loading before any
    /// showInterstitialAd call needs it.
    /// </summary>
    void Awake()
    {
        label_Version.text = "Version " + SPConstant.Version;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        loadInterAds();
        // With no cached game there is no resume button, so the guide and new game buttons are
        // given fixed local positions in its place.
        if (CacheUtils.hasCache())
        {
            resumeButton.SetActive(true);
        }
        else
        {
            resumeButton.SetActive(false);
            guideButton.transform.localPosition = new Vector3(168f, -253f, 0f);
            newGameButton.transform.localPosition = new Vector3(-168f, -253f, 0f);
        }
    }

    void Start()
    {

    }

    public void hideGuideClick()
    {
        poup.SetActive(false);
    }

    public void guideClick()
    {
        poup.SetActive(true);
    }
    public void rankingClick()
    {
        GooglePlus2x.showGooglePlus(PACKAGE_NAME);
    }


    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
       
    }

    /// <summary>
    /// Escape closes the guide popup if it is open and quits only when it is already hidden.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!poup.activeSelf)
            {
                QuitGame();
            }
            else
            {
                poup.SetActive(false);
            }
        }
    }

    public void ClickUpdate()
    {
        Application.OpenURL(MainMenu.getUrlUpdate());
    }
    private static bool firstShowInterstitialAd = false;
    /// <summary>
    /// Counts showInterstitialAd calls since the last shown ad; it is reset to zero only after an
    /// ad is actually shown.
    /// </summary>
    private static int countToShowInterstitialAd = 0;
    public void closeUpdate()
    {

    }

    public static void actionUtils(string location)
    {
        showInterstitialAd(location);
    }

    /// <summary>
    /// Returns true only for a non-empty location that is a substring of "back over", so "back" and
    /// "over" pass while "quit" fails.
    /// </summary>
    public static bool allowAdmob(string location)
    {
        if (location == null || location.Length == 0)
        {
            return false;
        }

        return "back over".Contains(location);

    }
    private bool ALWAYS_SHOW_BANNER = false;
    public static string getPackageNameAndroid()
    {
        return PACKAGE_NAME;
    }
    public static string getPackageNameIOS()
    {
        return PACKAGE_NAME;
    }
    public static string getPackageNameWin8()
    {
        return "YOUR_WIN8_PACKAGE_ID";
    }
    /// <summary>
    /// These getters return literal values and read no stored setting.
    /// </summary>
    public static bool isUseFakeCard()
    {
        return true;
    }
    public static bool isWP8SmartBanner()
    {
        return false;
    }

    public static bool isDealCardNormal()
    {
        return true;
    }
    public static int totalLoseToFake()
    {
        return 0;
    }
    public static float timeToQuit()
    {
        return 0.1f;
    }
    public static int cardPushDistance()
    {
        return 25;
    }
    public static int scoreWinWhite() {
        return 6;
    }
    public static int total_ak_deuce_black() {
        return 2;
    }
    public static int total_ak_deuce() {
        return 3;
    }
    public static int total_ak_pair_deuce() {
        return 5;
    }
    public static int total_ak_four()
    {
        return 7;
    }
    public static int total_StraightPair() {
        return 7;
    }
    public static int totalFailDeuce() {
        return 3;
    }
    public static float potScale()
    {
        return 2.2f;
    }
    /// <summary>
    /// int.Parse throws if the stored string, or SPConstant.Version as text when nothing is stored,
    /// is not a whole number.
    /// </summary>
    public static int getVersion()
    {
        return int.Parse(PlayerPrefs.GetString(VERSION_ANDROID, SPConstant.Version + ""));
      
    }



    public static int getDeviceType()
    {
        return 0;
    }

    /// <summary>
    /// A stored value starting with "http" is used as a full URL; any other value is treated as a
    /// package id and appended to the Play Store details address, so the default gives the store
    /// page for tien.len.tlmn.
    /// </summary>
    public static string getUrlUpdate()
    {
        string url = PlayerPrefs.GetString(URL_ANDROID, getPackageNameAndroid());
        if (url.StartsWith("http")) {
            return url;
        }
        return "https://play.google.com/store/apps/details?id=" + url;
    }

    public static float timeShowBanner()
    {
        // float.Parse throws on a non-numeric stored value and reads the string with a dot as the
        // decimal separator, whatever the device's locale. Among these getters, only
        // timeResetCycle trims whitespace first.
        return float.Parse(PlayerPrefs.GetString(TIME_SHOW_BANNER, "70"), CultureInfo.InvariantCulture);
    }
    public static float timeGameOver()
    {
        return float.Parse(PlayerPrefs.GetString(TIME_GAME_OVER, "3.1"), CultureInfo.InvariantCulture);
    }
    public static float timeFault()
    {
        return float.Parse(PlayerPrefs.GetString(TIME_FAULT, "2.1"), CultureInfo.InvariantCulture);
    }

    public static float timeResetCycle()
    {

        return float.Parse(PlayerPrefs.GetString(TIME_RESET_CYCLE, "1.1").Trim(), CultureInfo.InvariantCulture);
    }

    public static float timeWin()
    {
        return float.Parse(PlayerPrefs.GetString(TIME_WIN, "2.1"), CultureInfo.InvariantCulture);
    }

    public static float timeBonus()
    {
        return float.Parse(PlayerPrefs.GetString(TIME_BONUS, "2.1"), CultureInfo.InvariantCulture);
    }

    public static float timeHideBanner()
    {
        return float.Parse(PlayerPrefs.GetString(TIME_HIDE_BANNER, "10"), CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// The RESUME flag is set before the scene loads so it is already in place when "Table" starts.
    /// </summary>
    public void resume()
    {
        SPConstant.RESUME = true;
        Application.LoadLevel("Table");
    }

    /// <summary>
    /// The cache is deleted first, so a later visit to this menu finds no saved game and hides the
    /// resume button.
    /// </summary>
    public void NewGameClick()
    {
        CacheUtils.Delete();
        SPConstant.RESUME = false;
        Application.LoadLevel("Table");
    }


    /// <summary>
    /// The wait gives a shown interstitial timeToQuit seconds (0.1) before the application exits;
    /// if the ad branch is not taken, it quits at once.
    /// </summary>
    IEnumerator smQuit()
    {
        if (allowAdmob("quit") && getInterstitialAd() != null)
        {
     
            // A new request is loaded right before Show on the same object.
            getInterstitialAd().LoadAd(getAdRequest());
            getInterstitialAd().Show();
            yield return new WaitForSeconds(timeToQuit());
        }
        Application.Quit();
    }

    /// <summary>
    /// timeToQuit currently returns 0.1, so the coroutine path is the one taken.
    /// </summary>
    public void QuitGame()
    {

        if (timeToQuit() > 0)
        {
            StartCoroutine(smQuit());
        }
        else
        {
            Application.Quit();
        }
    }

    #region AdMob

    public static void HandleInterAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("----------HandleInterAdLoaded event loaded------.");
    }

    public static void HandleInterAdFailLoaded(object sender , EventArgs args)
    {
        MonoBehaviour.print("----------HandleInterAdFailLoaded event failll------.");
    }


    /// <summary>
    /// Shows an interstitial only for an allowed location, and then only on a randomly spaced call.
    /// </summary>
    public static void showInterstitialAd(string location)
    {
        if (!allowAdmob(location))
            return;

        if (getInterstitialAd() != null)
        {
            countToShowInterstitialAd++;
            // Random.Range with int bounds returns 3 to 7, drawn afresh on each call; for example,
            // with the counter at 4 a draw of 5 returns early, while a draw of 3 goes on.
            if (countToShowInterstitialAd < UnityEngine.Random.Range(3, 8))
            {
                return;
            }

            // If no ad is ready, the counter keeps its value, so the next allowed call passes the
            // threshold check again and retries.
            if (getInterstitialAd().IsLoaded())
            {
          
                getInterstitialAd().Show();
                countToShowInterstitialAd = 0;
                // A fresh interstitial starts loading at once so the next show has one ready.
                loadInterAds();
            } else
            {
                loadInterAds();
            }

        }
      
    }

    public static void showBannerAd()
    {
        if (getBannerView() != null)
        {
            getBannerView().Show();
        }
    }

    public static void hideBannerView()
    {
        if (getBannerView() != null)
        {
            getBannerView().Hide();
        }
    }

    /// <summary>
    /// Creates the banner on first call only; later calls return the same instance, so a change in
    /// SPConstant.isAdsTop after that has no effect.
    /// </summary>
    public static BannerView getBannerView()
    {

        string adId = SPConstant.BANNER_NHO;
        if (bannerView == null)
        {
            bannerView = new BannerView(adId, AdSize.SmartBanner, SPConstant.isAdsTop ? AdPosition.Top : AdPosition.Bottom);
        }
        return bannerView;
    }

    public static string keywordAds()
    {
        return PlayerPrefs.GetString(KEYWORD_ADS, "disable");
    }

    public static string sexAds()
    {
        return PlayerPrefs.GetString(SEX_ADS, "disable");
    }

    public static string extraAds()
    {
        return PlayerPrefs.GetString(EXTRA_ADS, "disable");
    }
    /// <summary>
    /// Each PlayerPrefs setting is applied only when it holds something other than "disable", its
    /// default.
    /// </summary>
    public static AdRequest getAdRequest()
    {
        AdRequest.Builder builder = new AdRequest.Builder();
        // Any exception while reading or parsing the settings is logged, and the builder is still
        // built with whatever was added before the failure.
        try
        {
            if (!sexAds().Equals("disable"))
            {
                // Any value other than "disable" or "female" gives Male.
                builder.SetGender(sexAds().Equals("female") ? Gender.Female : Gender.Male);
            }

            if (!keywordAds().Equals("disable"))
            {
                builder.AddKeyword(keywordAds());
            }
            if (!extraAds().Equals("disable"))
            {

                // Extras are space-separated "key,value" pairs; for example, "a,1 b,2" adds a=1
                // and b=2, and empty items from double spaces are skipped.
                String[] lstExtra = extraAds().Trim().Split(' ');
                foreach (var item in lstExtra)
                {
                    if (string.IsNullOrEmpty(item))
                    {
                        continue;
                    }
                    String[] pair = item.Trim().Split(',');
                    // Items that do not split into exactly two parts, such as "a" or "a,1,2", are
                    // ignored.
                    if (pair.Length == 2)
                    {
                        builder.AddExtra(pair[0].Trim(), pair[1].Trim());
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }

        return builder.Build();
    }

    public static void loadInterAds()
    {
        print("first load");
        // Clearing the field makes getInterstitialAd build a new InterstitialAd, so each call
        // loads a fresh object and attaches the handlers to it.
        interstitial = null;
        getInterstitialAd().LoadAd(getAdRequest());
        getInterstitialAd().AdLoaded += HandleInterAdLoaded;
        getInterstitialAd().AdFailedToLoad += HandleInterAdFailLoaded;
    }

    /// <summary>
    /// Creates the interstitial from SPConstant.BANNER_TO only when the field is null and otherwise
    /// returns the cached one.
    /// </summary>
    public static InterstitialAd getInterstitialAd()
    {

        string adId = SPConstant.BANNER_TO;
        if (interstitial == null)
        {
            interstitial = new InterstitialAd(adId);
        }
        return interstitial;
    }

    #endregion



}

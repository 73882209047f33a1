/*
 * Reports game events to Flurry analytics, keeping one FlurryLogic as the singleton that starts
 * the session. Each public Log method packs its arguments into a string dictionary whose keys are
 * the event name plus a suffix, then hands it to LogEvent. LogEvent echoes the event to the Unity
 * console and forwards it to Flurry.Instance. LogInAppPurchase is the one exception: it builds its
 * own keys and calls Flurry directly. Numbers become strings with ToString, enums become their
 * member names, and booleans become YES or NO.
 */
using System.Collections.Generic;
using Analytics;
using UnityEngine;

public class FlurryLogic : MonoBehaviourSingleton<FlurryLogic> {

    /// <summary>
    /// Set once by Init and used as the marker that the session has started. Event logging calls
    /// Flurry.Instance rather than this field.
    /// </summary>
    private IAnalytics Service;
    
    [Header("Flurry Settings")]
    // Flurry has a different API key per OS platform, so be sure to swap the following API keys out
    // for your configuration prior to build.
    private string _iosApiKey = "YOUR_IOS_FLURRY_API_KEY";
    private string _androidApiKey = "YOUR_ANDROID_FLURRY_API_KEY";

    /// <summary>
    /// Only the object that the singleton's Instance returns starts the session, so another
    /// FlurryLogic waking in a scene does not call Init from here.
    /// </summary>
    private void Awake() {
        if (MonoBehaviourSingleton<FlurryLogic>.Instance == this) {
            Init();
        }
    }

    /// <summary>
    /// Can be called more than once: after the first call Service is non-null, so a repeat call
    /// neither resets the log level nor starts a second session. Both keys are passed in every
    /// call.
    /// </summary>
    public void Init() {
        if (Service == null) {
            Service = Flurry.Instance;
            Service.SetLogLevel(LogLevel.None);
            Service.StartSession(_iosApiKey, _androidApiKey);
            Debug.Log("Init Flurry");
        }
    }

    /// <summary>
    /// For example, ("intro", 3) sends TUTORIAL with TUTORIAL_NAME = intro and TUTORIAL_STEP = 3.
    /// </summary>
    public void LogTutorialStep(string tutorialString, int tutorialStep) {
        string eventName = "TUTORIAL";
        Dictionary<string, string> parameters = new Dictionary<string, string> {
            {eventName + "_NAME", tutorialString},
            {eventName + "_STEP", tutorialStep.ToString()}
        };
        LogEvent(eventName, parameters);
    }

    /// <summary>
    /// Sends seven pairs. isVip becomes YES or NO, so the value stays a string like the others.
    /// </summary>
    public void LogCarBuy(int carCount, int parkingSize, int money, int gold, int toolsLevel, int inapsCount,
        bool isVip) {
        string eventName = "CAR_BUY";
        Dictionary<string, string> parameters = new Dictionary<string, string> {
            {eventName + "_COUNT", carCount.ToString()},
            {eventName + "_PARKING", parkingSize.ToString()},
            {eventName + "_MONEY", money.ToString()},
            {eventName + "_GOLD", gold.ToString()},
            {eventName + "_TOOLS", toolsLevel.ToString()},
            {eventName + "_INAPS", inapsCount.ToString()},
            {eventName + "_ISVIP", isVip ? "YES" : "NO"}
        };
        LogEvent(eventName, parameters);
    }

    /// <summary>
    /// Same fields as CAR_BUY plus CAR_SELL_TYPE, which holds the sell type's enum member name.
    /// </summary>
    public void LogCarSell(int carCount, SellCarType sellType, int parkingSize, int money, int gold, int toolsLevel,
        int inapsCount, bool isVip) {
        string eventName = "CAR_SELL";
        Dictionary<string, string> parameters = new Dictionary<string, string> {
            {eventName + "_COUNT", carCount.ToString()},
            {eventName + "_TYPE", sellType.ToString()},
            {eventName + "_PARKING", parkingSize.ToString()},
            {eventName + "_MONEY", money.ToString()},
            {eventName + "_GOLD", gold.ToString()},
            {eventName + "_TOOLS", toolsLevel.ToString()},
            {eventName + "_INAPS", inapsCount.ToString()},
            {eventName + "_ISVIP", isVip ? "YES" : "NO"}
        };
        LogEvent(eventName, parameters);
    }

    /// <summary>
    /// BUY_VIP_COUNT carries inapsCount, and BUY_VIP_PROMO carries the purchase type's name. This
    /// event has no VIP flag.
    /// </summary>
    public void LogBuyVip(int inapsCount, IAPurchase.IAP_TYPE iapType, int carCount, int money, int gold,
        int toolsLevel) {
        string eventName = "BUY_VIP";
        Dictionary<string, string> parameters = new Dictionary<string, string> {
            {eventName + "_COUNT", inapsCount.ToString()},
            {eventName + "_PROMO", iapType.ToString()},
            {eventName + "_CARS_COUNT", carCount.ToString()},
            {eventName + "_MONEY", money.ToString()},
            {eventName + "_GOLD", gold.ToString()},
            {eventName + "_TOOLS", toolsLevel.ToString()}
        };
        LogEvent(eventName, parameters);
    }

    public void LogBuyInApp(IAPurchase.IAP_TYPE buyInAppType, int inapsCount, int carCount, int money, int gold,
        int toolsLevel, bool isVip) {
        string eventName = "INAPP";
        Dictionary<string, string> parameters = new Dictionary<string, string> {
            {eventName + "_TYPE", buyInAppType.ToString()},
            {eventName + "_COUNT", inapsCount.ToString()},
            {eventName + "_CARS_COUNT", carCount.ToString()},
            {eventName + "_MONEY", money.ToString()},
            {eventName + "_GOLD", gold.ToString()},
            {eventName + "_TOOLS", toolsLevel.ToString()},
            {eventName + "_ISVIP", isVip ? "YES" : "NO"}
        };
        LogEvent(eventName, parameters);
    }

    /// <summary>
    /// Gold and money spend and get events share one shape, where _CURRENT_VALUE holds whatever
    /// total the caller passes.
    /// </summary>
    public void LogGoldSpend(GoldSpendPlaceType spendPlace, int spendCount, int spendTotal) {
        string eventName = "GOLD_SPEND";
        Dictionary<string, string> parameters = new Dictionary<string, string> {
            {eventName + "_PLACE", spendPlace.ToString()},
            {eventName + "_COUNT", spendCount.ToString()},
            {eventName + "_CURRENT_VALUE", spendTotal.ToString()}
        };
        LogEvent(eventName, parameters);
    }

    public void LogGoldGet(GoldGetPlaceType getPlace, int getCount, int getTotal) {
        string eventName = "GOLD_GET";
        Dictionary<string, string> parameters = new Dictionary<string, string> {
            {eventName + "_PLACE", getPlace.ToString()},
            {eventName + "_COUNT", getCount.ToString()},
            {eventName + "_CURRENT_VALUE", getTotal.ToString()}
        };
        LogEvent(eventName, parameters);
    }

    public void LogMoneySpend(MoneySpendPlaceType spendPlace, int spendCount, int spendTotal) {
        string eventName = "MONEY_SPEND";
        Dictionary<string, string> parameters = new Dictionary<string, string> {
            {eventName + "_PLACE", spendPlace.ToString()},
            {eventName + "_COUNT", spendCount.ToString()},
            {eventName + "_CURRENT_VALUE", spendTotal.ToString()}
        };
        LogEvent(eventName, parameters);
    }

    /// <summary>
    /// Overloads LogGoldGet by its MoneyGetPlaceType parameter, and it sends the MONEY_GET event.
    /// </summary>
    public void LogGoldGet(MoneyGetPlaceType getPlace, int getCount, int getTotal) {
        string eventName = "MONEY_GET";
        Dictionary<string, string> parameters = new Dictionary<string, string> {
            {eventName + "_PLACE", getPlace.ToString()},
            {eventName + "_COUNT", getCount.ToString()},
            {eventName + "_CURRENT_VALUE", getTotal.ToString()}
        };
        LogEvent(eventName, parameters);
    }

    /// <summary>
    /// Keys are written out in full rather than built from eventName. watchPlace is sent unchanged.
    /// </summary>
    public void LogWatchAds(AdsManager.ADS_TYPE adType, string watchPlace, int watchCountPerSession) {
        string eventName = "WATCH_ADS";
        Dictionary<string, string> parameters = new Dictionary<string, string> {
            {"WATCH_ADS_TYPE", adType.ToString()},
            {"WATCH_ADS_PLACE", watchPlace},
            {"WATCH_ADS_COUNT_SESSION", watchCountPerSession.ToString()}
        };
        LogEvent(eventName, parameters);
    }

    /// <summary>
    /// Builds one console line per pair after the event name. For example, TUTORIAL, then a line
    /// "TUTORIAL_STEP 3". A null dictionary logs only the name and is still forwarded.
    /// </summary>
    private void LogEvent(string eventName, Dictionary<string, string> parameters) {
        string dicKeysValues = string.Empty;
        if (parameters != null) {
            foreach (KeyValuePair<string, string> parametr in parameters) {
                dicKeysValues += "\n" + parametr.Key + " " + parametr.Value;
            }
        }

        Debug.Log(eventName + dicKeysValues);
        Flurry.Instance.LogEvent(eventName, parameters);
    }

    /// <summary>
    /// Skips LogEvent: it prints the four values on one space-separated line and sends them under
    /// the keys IAP_ID, Type, Count and Price.
    /// </summary>
    public void LogInAppPurchase(string productId, string productName, string productCount, string productPrice) {
        Debug.Log("InApp_Purchase " + productId + " " + productName + " " + productCount + " " + productPrice);

        Flurry.Instance.LogEvent("InApp_Purchase",
            new Dictionary<string, string> {
                {"IAP_ID", productId},
                {"Type", productName},
                {"Count", productCount},
                {"Price", productPrice}
            }
        );
    }
}

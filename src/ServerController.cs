/*
 * Loads three JSON configuration payloads (admin, promo and game data) through coroutines and
 * copies their fields into the GlobalVars singleton and the store's product dictionary. The admin
 * payload must be parsed first: it supplies the promo file name, the game-data base URL and the
 * server versions. The other two loaders use those values to build their URLs and to choose
 * between downloading and reading a file cached under Application.persistentDataPath. Each loader
 * ends by parsing whatever its string field holds, which falls back to the embedded default text,
 * and then invokes the callback stored by its Get method. Failures set
 * GlobalVars.Instance.ServerError.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.Networking;
using SimpleJSON;

public class ServerController : MonoBehaviour {

    /// <summary>
    /// The three callback types share one signature. Every coroutine below passes true as the first
    /// argument, so a failure shows up only in the error text and in
    /// GlobalVars.Instance.ServerError.
    /// </summary>
    public delegate void AdminDataFinishedCallback(bool success, string error);
    public delegate void GameDataFinishedCallback(bool success, string error);
    public delegate void PromoDataFinishedCallback(bool success, string error);

    /// <summary>
    /// Inspector switches. ADMINBYPASS skips the admin download and uses the embedded jsonAdmin.
    /// PROMOBYPASS and DATABYPASS skip their downloads and read the cached file instead.
    /// </summary>
    public bool ADMINBYPASS;
    public bool PROMOBYPASS;
    public bool DATABYPASS;

	/// <summary>
	/// Static, so it spans scene loads and only the first ServerController to wake survives.
	/// Nothing here sets it back to false, so every later instance is destroyed.
	/// </summary>
	private static bool created = false;
    /// <summary>
    /// Holds only the most recently started loader coroutine; each Get method overwrites it.
    /// </summary>
    Coroutine Loading;

    /// <summary>
    /// Static, one slot per loader. A second call to the same Get method before the first coroutine
    /// finishes replaces the callback, and both coroutines then invoke the newer one.
    /// </summary>
    static AdminDataFinishedCallback OnAdminDataFinished;
    static PromoDataFinishedCallback OnPromoDataFinished;
    static GameDataFinishedCallback OnGameDataFinished;

    /// <summary>
    /// Keeps one persistent instance: the first marks itself DontDestroyOnLoad and any later copy
    /// destroys its own GameObject.
    /// </summary>
    void Awake() {
        if(!created) {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        } 
        else {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Stores the callback before starting the coroutine because getAdminJSON invokes the static
    /// field when it finishes. Let this complete before calling GetPromoData or GetGameData, whose
    /// URLs and version checks use values set by parseAdminJSON.
    /// </summary>
    public void GetAdminData(AdminDataFinishedCallback callback) {
        OnAdminDataFinished = callback;
        Loading = StartCoroutine(getAdminJSON());
    }

    /// <summary>
    /// Same pattern as GetAdminData. The promo file name and the server promo version come from the
    /// admin parse.
    /// </summary>
    public void GetPromoData(PromoDataFinishedCallback callback) {
        OnPromoDataFinished = callback;
        Loading = StartCoroutine(getPromoJSON());
    }

    /// <summary>
    /// Same pattern. The game-data URL and the version check both depend on the admin parse having
    /// run.
    /// </summary>
    public void GetGameData(GameDataFinishedCallback callback) {
        OnGameDataFinished = callback;
        Loading = StartCoroutine(getGameDataJSON());
    }

    /// <summary>
    /// Built only from GlobalVars constants, so this is the one URL that does not depend on earlier
    /// server data.
    /// </summary>
    public string GetAdminURL() {
        return GlobalVars.ADMIN_FILE_URL_BASE + GlobalVars.SERVERFOLDER + "/" + GlobalVars.ADMIN_FILENAME;
    }

    /// <summary>
    /// Appends the file name stored by parseAdminJSON to the promo base URL.
    /// </summary>
    public string GetPromoURL() {
        return GlobalVars.Instance.PromoDataURLBase + GlobalVars.Instance.Promo.PromoFileName;
    }

    /// <summary>
    /// Example: with an admin DataFileVersion of "N" this yields base + SERVERFOLDER + "/N.txt",
    /// the same file name used for the cached copy in persistentDataPath.
    /// </summary>
    public string GetGameDataURL() {
        return GlobalVars.Instance.GameDataURLBase + GlobalVars.SERVERFOLDER + "/" + GlobalVars.Instance.ServerGameDataVersion + ".txt";
    }

    /// <summary>
    /// Downloads the admin file unless ADMINBYPASS is set. It then parses jsonAdmin on every path,
    /// whether the field now holds the downloaded text or the embedded default.
    /// </summary>
    IEnumerator getAdminJSON() {
        bool success = true;
        string error = "All Good";
        // With the bypass on there is no yield, so Unity runs the whole coroutine, callback
        // included, inside StartCoroutine.
        if(!ADMINBYPASS) {
            WWW www = new WWW(GetAdminURL());
            yield return www;
            if(www.error == null) {
                jsonAdmin = www.text;
            } else {
                success = false;
                error = www.error;
            }
        }

        if(success) {
            parseAdminJSON();
            OnAdminDataFinished(true, "All Good");
        } else {
            // After a failed download jsonAdmin is unchanged, so the parse below reads the
            // embedded default or an earlier download, and the error text goes to the callback.
            GlobalVars.Instance.ServerError = true;
            parseAdminJSON();
            OnAdminDataFinished(true, error);
        }
        
    }

    /// <summary>
    /// Copies the five admin keys into GlobalVars, with SimpleJSON nodes converting implicitly to
    /// string. Every later URL and version comparison depends on these values.
    /// </summary>
    void parseAdminJSON() {
        JSONNode data = JSON.Parse(jsonAdmin);

        GlobalVars.Instance.ServerAdminVersion = data["AdminFileVersion"];
        GlobalVars.Instance.ServerGameDataVersion = data["DataFileVersion"];
        GlobalVars.Instance.GameDataURLBase = data["DataFileURL"];

        GlobalVars.Instance.ServerPromoVersion = data["PromoVersion"];
        GlobalVars.Instance.Promo.PromoFileName = data["PromoFileName"];
    }

    /// <summary>
    /// Downloads the promo file only when its version differs from the stored one and saves it for
    /// later runs; otherwise it loads the cached copy. It then parses, calls back, starts image
    /// saves and records the version.
    /// </summary>
    IEnumerator getPromoJSON() {
        bool success = true;
        string error = "All Good";
        // Example: a server PromoVersion of "72" against a stored Promo.PromoVersion of "71"
        // downloads. Equal versions, or PROMOBYPASS, take the cached-file branch.
        if(!PROMOBYPASS && GlobalVars.Instance.ServerPromoVersion != GlobalVars.Instance.Promo.PromoVersion) {
            WWW www = new WWW(GetPromoURL());
            yield return www;
            if(www.error == null) {
                jsonPromo = www.text;
                // FileMode.Create truncates any earlier file with this name, so the cache holds
                // the last successful download.
                using (FileStream file = new FileStream(Application.persistentDataPath + "/" + GlobalVars.Instance.Promo.PromoFileName, FileMode.Create)) {
                    using (StreamWriter sw = new StreamWriter(file)) {
                        sw.Write(www.text);
                        sw.Close();
                        sw.Dispose();
                    }
                    file.Close();
                    file.Dispose();
                }
            } else {
                success = false;
                error = www.error;
            }
        } else {
            // Reads the cached copy through WWW with a file URL. If that fails, jsonPromo keeps
            // its previous text and no error is recorded.
            WWW www = new WWW("file:///" + Application.persistentDataPath + "/" + GlobalVars.Instance.Promo.PromoFileName);
            yield return www;
            if(www.error == null) {
                jsonPromo = www.text;
            }
        }

        if(success) {
            parsePromoJSON();
            OnPromoDataFinished(true, "All Good");
        } else {
            // ServerError is set before parsing, so later checks, including the one below, see the
            // failure.
            GlobalVars.Instance.ServerError = true;
            parsePromoJSON();
            OnPromoDataFinished(true, error);
        }
        // Nothing in this file clears ServerError, so an earlier admin or game-data failure also
        // skips all of the image work here.
        if(!GlobalVars.Instance.ServerError) {
            StartCoroutine(GlobalVars.Instance.LoadPopupNoticeImage());
            // Computed before the version is stored at the end of the coroutine. After that
            // assignment the two values match and newImages would be false.
            bool newImages = GlobalVars.Instance.ServerPromoVersion != GlobalVars.Instance.Promo.PromoVersion;
            StartCoroutine(GlobalVars.Instance.Promo.SavePromoImageToFile(newImages, "A"));
            StartCoroutine(GlobalVars.Instance.PromoB.SavePromoImageToFile(newImages, "B"));
            StartCoroutine(GlobalVars.Instance.PromoOOC.SavePromoImageToFile(newImages, "OOC"));
            StartCoroutine(GlobalVars.Instance.PromoMachine.SavePromoImageToFile(newImages, "Machine"));
            // Each thanks promo gets its own suffix; two entries become Thanks0 and Thanks1.
            for(int i = 0; i < GlobalVars.Instance.PromoThanks.Count; i++) {
                StartCoroutine(GlobalVars.Instance.PromoThanks[i].SavePromoImageToFile(newImages, "Thanks" + i));
            }
        }

        // Runs on every path, so a later call with an unchanged server version takes the
        // cached-file branch.
        GlobalVars.Instance.Promo.PromoVersion = GlobalVars.Instance.ServerPromoVersion;
    }

    /// <summary>
    /// Maps a fixed layout: Promos[0] to Promo, [1] to PromoB, [2] to PromoOOC, [3] to
    /// PromoMachine, each ThanksPromos entry to a new object, and Popups[0] to the popup notice
    /// fields.
    /// </summary>
    void parsePromoJSON() {
        JSONNode data = JSON.Parse(jsonPromo);

        //Promo A
        GlobalVars.Instance.Promo.PromoClaimed = false;
        // The line above resets the claimed flag for promo A only; the other promos keep theirs.
        GlobalVars.Instance.Promo.PromoImageURL = data["Promos"][0]["PromoImageURL"];
        GlobalVars.Instance.Promo.PromoAction = data["Promos"][0]["PromoAction"];
        GlobalVars.Instance.Promo.PromoButtonText = data["Promos"][0]["PromoButtonText"];
        GlobalVars.Instance.Promo.PromoSKU = data["Promos"][0]["PromoSKU"];
        // Numeric fields arrive as JSON strings such as "1000000", which AsInt parses to int.
        GlobalVars.Instance.Promo.PromoAmount = data["Promos"][0]["PromoAmount"].AsInt;
        GlobalVars.Instance.Promo.PromoButtonX = data["Promos"][0]["PromoButtonX"].AsInt;
        GlobalVars.Instance.Promo.PromoButtonY = data["Promos"][0]["PromoButtonY"].AsInt;
        GlobalVars.Instance.Promo.PromoButtonWidth = data["Promos"][0]["PromoButtonWidth"].AsInt;
        GlobalVars.Instance.Promo.PromoButtonHeight = data["Promos"][0]["PromoButtonHeight"].AsInt;
        GlobalVars.Instance.Promo.PromoOn = data["Promos"][0]["PromoOn"].AsInt;

        //Promo B
        GlobalVars.Instance.PromoB.PromoImageURL = data["Promos"][1]["PromoImageURL"];
        GlobalVars.Instance.PromoB.PromoAction = data["Promos"][1]["PromoAction"];
        GlobalVars.Instance.PromoB.PromoButtonText = data["Promos"][1]["PromoButtonText"];
        GlobalVars.Instance.PromoB.PromoSKU = data["Promos"][1]["PromoSKU"];
        GlobalVars.Instance.PromoB.PromoAmount = data["Promos"][1]["PromoAmount"].AsInt;
        GlobalVars.Instance.PromoB.PromoButtonX = data["Promos"][1]["PromoButtonX"].AsInt;
        GlobalVars.Instance.PromoB.PromoButtonY = data["Promos"][1]["PromoButtonY"].AsInt;
        GlobalVars.Instance.PromoB.PromoButtonWidth = data["Promos"][1]["PromoButtonWidth"].AsInt;
        GlobalVars.Instance.PromoB.PromoButtonHeight = data["Promos"][1]["PromoButtonHeight"].AsInt;
        // EveryOtherAd is read only for promo B.
        GlobalVars.Instance.PromoB.EveryOtherAd = data["Promos"][1]["EveryOtherAd"].AsInt;
        GlobalVars.Instance.PromoB.PromoOn = data["Promos"][1]["PromoOn"].AsInt;

        //Promo OOC
        GlobalVars.Instance.PromoOOC.PromoImageURL = data["Promos"][2]["PromoImageURL"];
        GlobalVars.Instance.PromoOOC.PromoAction = data["Promos"][2]["PromoAction"];
        GlobalVars.Instance.PromoOOC.PromoButtonText = data["Promos"][2]["PromoButtonText"];
        GlobalVars.Instance.PromoOOC.PromoSKU = data["Promos"][2]["PromoSKU"];
        GlobalVars.Instance.PromoOOC.PromoAmount = data["Promos"][2]["PromoAmount"].AsInt;
        GlobalVars.Instance.PromoOOC.PromoButtonX = data["Promos"][2]["PromoButtonX"].AsInt;
        GlobalVars.Instance.PromoOOC.PromoButtonY = data["Promos"][2]["PromoButtonY"].AsInt;
        GlobalVars.Instance.PromoOOC.PromoButtonWidth = data["Promos"][2]["PromoButtonWidth"].AsInt;
        GlobalVars.Instance.PromoOOC.PromoButtonHeight = data["Promos"][2]["PromoButtonHeight"].AsInt;
        GlobalVars.Instance.PromoOOC.PromoOn = data["Promos"][2]["PromoOn"].AsInt;

        //Thanks Promo
        JSONArray thanksArray = data["ThanksPromos"].AsArray;
        // The loop bound is the array's count, so an empty ThanksPromos array adds nothing.
        for(int i = 0; i < thanksArray.Count; i++) {
            GlobalVars.SlotsPromo ttPromo = new GlobalVars.SlotsPromo();
            ttPromo.PromoImageURL = data["ThanksPromos"][i]["PromoImageURL"];
            // Only thanks promos carry a click target; the JSON key PromoClickURL is stored in
            // PromoTargetURL.
            ttPromo.PromoTargetURL = data["ThanksPromos"][i]["PromoClickURL"];
            ttPromo.PromoAction = data["ThanksPromos"][i]["PromoAction"];
            ttPromo.PromoButtonText = data["ThanksPromos"][i]["PromoButtonText"];
            ttPromo.PromoSKU = data["ThanksPromos"][i]["PromoSKU"];
            ttPromo.PromoAmount = data["ThanksPromos"][i]["PromoAmount"].AsInt;
            ttPromo.PromoButtonX = data["ThanksPromos"][i]["PromoButtonX"].AsInt;
            ttPromo.PromoButtonY = data["ThanksPromos"][i]["PromoButtonY"].AsInt;
            ttPromo.PromoButtonWidth = data["ThanksPromos"][i]["PromoButtonWidth"].AsInt;
            ttPromo.PromoButtonHeight = data["ThanksPromos"][i]["PromoButtonHeight"].AsInt;
            // Each entry is appended to PromoThanks, and getPromoJSON later starts one image save
            // per entry.
            GlobalVars.Instance.PromoThanks.Add(ttPromo);
        }

        //Promo Machine
        GlobalVars.Instance.PromoMachine.PromoImageURL = data["Promos"][3]["PromoImageURL"];
        // Index 3 is the fourth Promos entry; the embedded default has exactly four.
        GlobalVars.Instance.PromoMachine.PromoAction = data["Promos"][3]["PromoAction"];
        GlobalVars.Instance.PromoMachine.PromoButtonText = data["Promos"][3]["PromoButtonText"];
        GlobalVars.Instance.PromoMachine.PromoSKU = data["Promos"][3]["PromoSKU"];
        GlobalVars.Instance.PromoMachine.PromoAmount = data["Promos"][3]["PromoAmount"].AsInt;
        GlobalVars.Instance.PromoMachine.PromoButtonX = data["Promos"][3]["PromoButtonX"].AsInt;
        GlobalVars.Instance.PromoMachine.PromoButtonY = data["Promos"][3]["PromoButtonY"].AsInt;
        GlobalVars.Instance.PromoMachine.PromoButtonWidth = data["Promos"][3]["PromoButtonWidth"].AsInt;
        GlobalVars.Instance.PromoMachine.PromoButtonHeight = data["Promos"][3]["PromoButtonHeight"].AsInt;
        GlobalVars.Instance.PromoMachine.PromoOn = data["Promos"][3]["PromoOn"].AsInt;


        // Only the first popup is used, and its id goes into PopUpServerVersion.
        GlobalVars.Instance.PopupNoticeImageURL = data["Popups"][0]["PromoImageURL"];
        GlobalVars.Instance.PopUpServerVersion = data["Popups"][0]["id"];
    }

    /// <summary>
    /// Mirrors getPromoJSON. It downloads and caches the game-data file only when the stored
    /// GameData.VersionNumber differs from the admin's DataFileVersion; otherwise it reads
    /// &lt;version&gt;.txt from persistentDataPath.
    /// </summary>
    IEnumerator getGameDataJSON() {
        bool success = true;
        string error = "All Good";
        // parseGameDataJSON sets VersionNumber to the server version at its end, so a repeat call
        // with an unchanged server version takes the cached branch.
        if (!DATABYPASS && GlobalVars.Instance.GameData.VersionNumber != GlobalVars.Instance.ServerGameDataVersion) {
            WWW www = new WWW(GetGameDataURL());
            yield return www;
            if(www.error == null) {
                jsonData = www.text;
                // The cache file is named after the server version, so each data version gets its
                // own file; nothing here deletes older ones.
                using (FileStream file = new FileStream(Application.persistentDataPath + "/" + GlobalVars.Instance.ServerGameDataVersion + ".txt", FileMode.Create)) {
                    using (StreamWriter sw = new StreamWriter(file)) {
                        sw.Write(jsonData);
                        sw.Close();
                        sw.Dispose();
                    }
                    file.Close();
                    file.Dispose();
                }
            } else {
                success = false;
                error = www.error;
            }
        } else {
            // If the cached file is missing or unreadable, jsonData keeps its current text,
            // initially the embedded default, and no error is recorded.
            WWW www = new WWW("file:///" + Application.persistentDataPath + "/" + GlobalVars.Instance.ServerGameDataVersion + ".txt");
            yield return www;
            if(www.error == null) {
                jsonData = www.text;
            }
        }

        if(success) {
            parseGameDataJSON();
            OnGameDataFinished(true, "All Good");
        } else {
            // As in the other loaders, parsing still runs after a failure, using the unchanged
            // jsonData.
            GlobalVars.Instance.ServerError = true;
            parseGameDataJSON();
            OnGameDataFinished(true, error);
        }
    }

    /// <summary>
    /// Copies settings, banners, store products and codes into GlobalVars, then starts the banner
    /// image loads. The lists and the product dictionary are replaced, not merged.
    /// </summary>
    void parseGameDataJSON() {
        JSONNode data = JSON.Parse(jsonData);
        
        // AsInt limits the value to int range before the cast. Under the default unchecked
        // conversion a negative number would become a very large ulong.
        GlobalVars.Instance.GameData.StartingChips = (ulong)data["StartingChips"].AsInt;
        GlobalVars.Instance.NotificationDays2 = data["NotificationDays2"].AsInt;
        GlobalVars.Instance.NotificationDays3 = data["NotificationDays3"].AsInt;
        GlobalVars.Instance.BannersToShow = data["Ads"]["BannersToShow"].AsInt;
        GlobalVars.Instance.DailyBonusCoins = data["DailyBonusCoins"].AsInt;
        GlobalVars.Instance.DailyBonusMinutes = data["DailyBonusMinutes"].AsInt;
        GlobalVars.Instance.Banners = new List<GlobalVars.Banner>();
        JSONArray bannerArray = data["Ads"]["Banners"].AsArray;
        // The count comes from BannersToShow, not from the array length. In the embedded default
        // both are 4; a smaller BannersToShow reads only the first entries.
        for(int i = 0; i < GlobalVars.Instance.BannersToShow; i++) {
            GlobalVars.Banner bannerTemp = new GlobalVars.Banner();
            bannerTemp.BannerURL = bannerArray[i]["bannerurl"];
            bannerTemp.BannerTVURL = bannerArray[i]["bannerTVurl"];
            bannerTemp.ImageURL = bannerArray[i]["imageurl"];
            GlobalVars.Instance.Banners.Add(bannerTemp);
        }

        GlobalVars.Instance.AmazonSkus = new List<string>();
        JSONArray iapArray = data["IAP"].AsArray;
        // The store's product dictionary is replaced here, so products from an earlier parse
        // disappear.
        BraneDexIAPStore.Instance.BraneDexProducts = new Dictionary<string, BraneDexIAPStore.BraneDexProduct>();
        for(int i = 0; i < iapArray.Count; i++) {
            BraneDexIAPStore.BraneDexProduct goTemp = new BraneDexIAPStore.BraneDexProduct();
            goTemp.name = data["IAP"][i]["name"];
            goTemp.description = data["IAP"][i]["description"];
            goTemp.sku = data["IAP"][i]["sku"];
            goTemp.amount = data["IAP"][i]["amount"];
            goTemp.price = data["IAP"][i]["price"];
            goTemp.OnSale = data["IAP"][i]["OnSale"] == 1 ? true : false;
            goTemp.PercentMore = data["IAP"][i]["PercentMore"];
            // ProductType is a plain int cast to the enum, so a number with no matching member is
            // kept as an unnamed value.
            goTemp.ItemType = (BraneDexIAPStore.BraneDexProduct.ProductType)data["IAP"][i]["ProductType"].AsInt;
            // If several products have this type, the last one in the array wins.
            if(goTemp.ItemType == BraneDexIAPStore.BraneDexProduct.ProductType.OutOfChipsSale) {
                GlobalVars.Instance.OutOfChipssku = goTemp.sku;
            }
            // Dictionary.Add throws on a repeated sku. That would end the parse before the codes,
            // the banner loads, the version update and the callback run.
            BraneDexIAPStore.Instance.BraneDexProducts.Add(goTemp.sku, goTemp);
            // Skips empty skus and repeats, so the list holds each distinct non-empty sku once.
            if (goTemp.sku != "" && !GlobalVars.Instance.AmazonSkus.Contains(goTemp.sku)) {
                GlobalVars.Instance.AmazonSkus.Add(goTemp.sku);
            }
        }

        // Each code entry pairs a code string with a chip amount.
        GlobalVars.Instance.CodeList = new List<GlobalVars.Codes>();
        JSONArray codeArray = data["Codes"].AsArray;
        for(int i = 0; i < codeArray.Count; i++) {
            GlobalVars.Codes ttm = new GlobalVars.Codes();
            ttm.code = data["Codes"][i]["code"];
            ttm.chips = data["Codes"][i]["chips"].AsInt;
            GlobalVars.Instance.CodeList.Add(ttm);
        }
        
        // Must run before the next line, because GetBannersFromServer compares the old
        // VersionNumber with the server version to decide whether the images are new.
        GetBannersFromServer();
        // Recorded last, after everything above has parsed; getGameDataJSON compares against it on
        // the next call.
        GlobalVars.Instance.GameData.VersionNumber = GlobalVars.Instance.ServerGameDataVersion;
}

    /// <summary>
    /// Starts one download-and-save coroutine per parsed banner, passing its index and whether the
    /// game-data version changed.
    /// </summary>
    public void GetBannersFromServer() {
        bool newImages = true;
        // Example: a stored version of "5" and a server version of "6" give newImages true. After
        // the last line of parseGameDataJSON the two match, and a later call passes false.
        if(GlobalVars.Instance.GameData.VersionNumber == GlobalVars.Instance.ServerGameDataVersion) {
            newImages = false;
        }
        
         for (int i = 0; i < GlobalVars.Instance.Banners.Count; i++) {
            StartCoroutine(GlobalVars.Instance.Banners[i].GetBannerImageFromServerAndSave(i, newImages));
        }
    }

    public bool BannersAreLoaded() {
        bool isCompleted = true;
        return isCompleted;
    }

    /// <summary>
    /// Default admin payload used when the download is bypassed or fails. It holds exactly the five
    /// keys that parseAdminJSON reads.
    /// </summary>
    string jsonAdmin = "{\r\n    \"AdminFileVersion\": \"2\",\r\n    \"DataFileVersion\": \"777065\",\r\n    \"DataFileURL\": \"http://content.example/android/datafiles/amazon/los/\",\r\n\t\"PromoVersion\": \"72\",\r\n\t\"PromoFileName\": \"promo1b.txt\"\r\n}";

    /// <summary>
    /// Default promo payload: four Promos entries in the order parsePromoJSON expects, one
    /// ThanksPromos entry and one Popups entry. A successful download or cache read replaces it.
    /// </summary>
    string jsonPromo = "{ \r\n\t\"Promos\":[ \r\n{\r\n\t\"PromoImageURL\": \"http://content.example/android/adfiles/amazon/los/lospromo20190103.png\", \r\n\t\"PromoAction\": \"BuyCoins\", \r\n\t\"PromoButtonText\": \"Buy Now!\",\r\n\t\"PromoAmount\": \"1000000\",\r\n\t\"PromoSKU\": \"los2017tvspecial28\", \r\n\t\"PromoButtonX\": \"0\",\r\n\t\"PromoButtonY\": \"-220\",\r\n\t\"PromoButtonWidth\": \"300\",\r\n\t\"PromoButtonHeight\": \"100\",\r\n\t\"PromoOn\": \"0\"\r\n},\r\n{\r\n\t\"PromoImageURL\": \"http://content.example/android/adfiles/amazon/los/lospromo20190103.png\",\r\n\t\"PromoAction\": \"BuyCoins\",\r\n\t\"PromoButtonText\": \"Buy Now!\",\r\n\t\"PromoAmount\": \"1000000\",\r\n\t\"PromoSKU\": \"los2017tvspecial27\",\r\n\t\"PromoButtonX\": \"0\",\r\n\t\"PromoButtonY\": \"-220\", \r\n\t\"PromoButtonWidth\": \"300\",\r\n\t\"PromoButtonHeight\": \"100\",\r\n\t\"EveryOtherAd\": \"6\",\r\n\t\"PromoOn\": \"0\" \r\n},\r\n{\r\n\t\"PromoImageURL\": \"http://content.example/android/adfiles/amazon/los/lospromoooc20181228.png\",\r\n\t\"PromoAction\": \"BuyCoins\", \r\n\t\"PromoButtonText\": \"Buy Now!\",\r\n\t\"PromoAmount\": \"200000\",\r\n\t\"PromoSKU\": \"los2017tvspecial18\",\r\n\t\"PromoButtonX\": \"0\",\r\n\t\"PromoButtonY\": \"-250\",\r\n\t\"PromoButtonWidth\": \"300\",\r\n\t\"PromoButtonHeight\": \"100\", \r\n\t\"PromoOn\": \"0\" \r\n},\r\n{\r\n\t\"PromoImageURL\": \"http://content.example/android/adfiles/amazon/los/lospromo20190103.png\",\r\n\t\"PromoAction\": \"BuyCoins\",\r\n\t\"PromoButtonText\": \"Buy Now!\",\r\n\t\"PromoAmount\": \"1000000\", \r\n\t\"PromoSKU\": \"los2017tvspecial44\",\r\n\t\"PromoButtonX\": \"0\",\r\n\t\"PromoButtonY\": \"-220\", \r\n\t\"PromoButtonWidth\": \"300\",\r\n\t\"PromoButtonHeight\": \"100\",\r\n\t\"PromoOn\": \"0\" \r\n}\r\n], \r\n\t\"ThanksPromos\":[\r\n\t{\r\n\t\"PromoOn\": \"1\", \r\n\t\"PromoImageURL\": \"http://content.example/android/adfiles/amazon/switchyroad/wokcross.png\",\r\n\t\"PromoAction\": \"Ad\", \r\n\t\"PromoClickURL\": \"https://www.amazon.com/gp/mas/dl/android?p=com.gamecomobile.wokrabbitamzfiretv\",\r\n\t\"PromoButtonText\": \"Download Now!\",\r\n\t\"PromoSKU\": \"\",\r\n\t\"PromoPrice\": \"$1.99\", \r\n\t\"PromoButtonX\": \"0\",\r\n\t\"PromoButtonY\": \"-260\",\r\n\t\"PromoButtonWidth\": \"364\",\r\n\t\"PromoButtonHeight\": \"132\"\r\n\t}\r\n\t],\r\n\t\"Popups\":[\r\n{\r\n\t\"id\": \"1\",\r\n\t\"PromoImageURL\": \"http://content.example/android/adfiles/amazon/los/lospopup03302018.png\"\r\n}\r\n]\r\n}";

    /// <summary>
    /// Default game-data payload: BannersToShow of 4 with four banners, nine IAP products with
    /// distinct skus, and four codes. A download or cache read replaces it.
    /// </summary>
    string jsonData = "{\r\n     \"StartingChips\": \"25000\",\r\n\t\"NotificationDays2\": \"3\",\r\n\t\"NotificationDays3\": \"6\",\r\n\t\"DailyBonusCoins\": \"1000\",\r\n\t\"DailyBonusMinutes\": \"240\",\r\n        \"Ads\": \r\n\t\t{\r\n            \"Flag\": \"on\",\r\n\t\t\"BannersToShow\": \"4\",\r\n            \"Banners\": [\r\n\t\t{\r\n                \"id\": \"1\",\r\n                \"bannerurl\": \"https://www.amazon.com/gp/mas/dl/android?p=com.gamecomobile.pandajump\",\r\n                \"bannerTVurl\": \"https://www.amazon.com/gp/mas/dl/android?p=com.gamecomobile.pandajump\",\r\n                \"imageurl\": \"http://content.example/android/adfiles/amazon/adpanda.png\"\r\n            },     \r\n\t\t\t{\r\n                \"id\": \"2\",\r\n                \"bannerurl\": \"https://www.amazon.com/gp/mas/dl/android?p=com.gamecomobile.frostyjumptv\",\r\n                \"bannerTVurl\": \"https://www.amazon.com/gp/mas/dl/android?p=com.gamecomobile.frostyjumptv\",\r\n                \"imageurl\": \"http://content.example/android/adfiles/amazon/adfrosty.png\"\r\n            }, \r\n\t\t\t{\r\n                \"id\": \"3\",\r\n                \"bannerurl\": \"https://www.amazon.com/gp/mas/dl/android?p=com.gamecomobile.wokrabbitamzfiretv\",\r\n                \"bannerTVurl\": \"https://www.amazon.com/gp/mas/dl/android?p=com.gamecomobile.wokrabbitamzfiretv\",\r\n                \"imageurl\": \"http://content.example/android/adfiles/amazon/adwok.png\"\r\n            },\r\n{\r\n                \"id\": \"4\",\r\n                \"bannerurl\": \"https://www.amazon.com/gp/mas/dl/android?p=com.gamecomobile.switchyroad\",\r\n                \"bannerTVurl\": \"https://www.amazon.com/gp/mas/dl/android?p=com.gamecomobile.switchyroad\",\r\n                \"imageurl\": \"http://content.example/android/adfiles/amazon/adswitchy.png\"\r\n            }          \r\n            ]\r\n\t\t},\r\n\t\t\t\"IAP\": [\t\t\r\n\t\t{\r\n\t\t\t\"sku\": \"los2017tvchips01\",\r\n\t\t\t\"name\": \"Mini Stack of Chips\",\r\n\t\t\t\"isInApp\": \"1\",\r\n\t\t\t\"price\": \"1.99\",\r\n\t\t\t\"amount\": \"40000\",\r\n\t\t\t\"description\": \"Purchase Chips Pack 1\",\r\n\t\t\t\"languageTitleMap\": \"Mini Stack of Chips\",\r\n\t\t\t\"languageDescriptionMap\": \"Purchase Chips Pack 1\",\r\n\t\t\t\"PercentMore\": \"\",\r\n\t\t\t\"ProductType\": \"0\"\r\n\t\t},\r\n\t\t{\r\n\t\t\t\"sku\": \"los2017tvchips02\",\r\n\t\t\t\"name\": \"Small Stack of Chips\",\r\n\t\t\t\"isInApp\": \"1\",\r\n\t\t\t\"price\": \"4.99\",\r\n\t\t\t\"amount\": \"100000\",\r\n\t\t\t\"description\": \"Purchase Chips Pack 2\",\r\n\t\t\t\"languageTitleMap\": \"Small Stack of Chips\",\r\n\t\t\t\"languageDescriptionMap\": \"Purchase Chips Pack 2\",\r\n\t\t\t\"PercentMore\": \"\",\r\n\t\t\t\"ProductType\": \"3\"\r\n\t\t},\r\n\t\t{\r\n\t\t\t\"sku\": \"los2017tvchips03\",\r\n\t\t\t\"name\": \"Big Stack of Chips\", \r\n\t\t\t\"isInApp\": \"1\",\r\n\t\t\t\"price\": \"9.99\",\r\n\t\t\t\"amount\": \"200000\",\r\n\t\t\t\"description\": \"Purchase Chips Pack 3\",\r\n\t\t\t\"languageTitleMap\": \"Big Stack of Chips\",\r\n\t\t\t\"languageDescriptionMap\": \"Purchase Chips Pack 3\",\r\n\t\t\t\"PercentMore\": \"\",\r\n\t\t\t\"ProductType\": \"0\"\r\n\t\t},\r\n\t\t{\r\n\t\t\t\"sku\": \"los2017tvchips04\",\r\n\t\t\t\"name\": \"Huge Stack of Chips\", \r\n\t\t\t\"isInApp\": \"1\",\r\n\t\t\t\"price\": \"19.99\",\r\n\t\t\t\"amount\": \"400000\",\r\n\t\t\t\"description\": \"Purchase Chips Pack 4\",\r\n\t\t\t\"languageTitleMap\": \"Huge Stack of Chips\",\r\n\t\t\t\"languageDescriptionMap\": \"Purchase Chips Pack 4\",\r\n\t\t\t\"PercentMore\": \"\", \r\n\t\t\t\"ProductType\": \"0\"\r\n\t\t},\r\n\t\t{\r\n\t\t\t\"sku\": \"los2017tvchips05\",\r\n\t\t\t\"name\": \"Mega Stack of Chips\",\r\n\t\t\t\"price\": \"49.99\",\r\n\t\t\t\"amount\": \"1000000\",\r\n\t\t\t\"description\": \"Purchase Chips Pack 5\",\r\n\t\t\t\"languageTitleMap\": \"Mega Stack of Chips\",\r\n\t\t\t\"languageDescriptionMap\": \"Purchase Chips Pack 5\",\r\n\t\t\t\"PercentMore\": \"\",\r\n\t\t\t\"ProductType\": \"2\"\r\n\t\t},\r\n\t\t{\r\n\t\t\t\"sku\": \"los2017tvspecial28\",\r\n\t\t\t\"name\": \"Promo Sale\",\r\n\t\t\t\"price\": \"24.99\",\r\n\t\t\t\"amount\": \"1000000\",\r\n\t\t\t\"description\": \"Promo Sale\",\r\n\t\t\t\"languageTitleMap\": \"Promo Sale\",\r\n\t\t\t\"languageDescriptionMap\": \"Promo Sale\",\r\n\t\t\t\"PercentMore\": \"0\",\r\n\t\t\t\"ProductType\": \"6\"\r\n\t\t},\r\n\t\t{ \r\n\t\t\t\"sku\": \"los2017tvspecial18\",\r\n\t\t\t\"name\": \"Out Of Chips Sale\",\r\n\t\t\t\"price\": \"4.99\",\r\n\t\t\t\"amount\": \"200000\",\r\n\t\t\t\"description\": \"Out Of Chips Sale\",\r\n\t\t\t\"languageTitleMap\": \"Out Of Chips Sale\",\r\n\t\t\t\"languageDescriptionMap\": \"Out Of Chips Sale\",\r\n\t\t\t\"PercentMore\": \"100\",\r\n\t\t\t\"ProductType\": \"7\"\r\n\t\t},\r\n\t\t{\r\n\t\t\t\"sku\": \"los2017tvspecial27\",\r\n\t\t\t\"name\": \"Promo Sale\",\r\n\t\t\t\"price\": \"24.99\",\r\n\t\t\t\"amount\": \"1000000\", \r\n\t\t\t\"description\": \"Promo Sale\",\r\n\t\t\t\"languageTitleMap\": \"Promo Sale\",\r\n\t\t\t\"languageDescriptionMap\": \"Promo Sale\",\r\n\t\t\t\"PercentMore\": \"0\",\r\n\t\t\t\"ProductType\": \"8\"\r\n\t\t},\r\n\t\t{\r\n\t\t\t\"sku\": \"los2017tvspecial44\",\r\n\t\t\t\"name\": \"Promo Sale\",\r\n\t\t\t\"price\": \"24.99\",\r\n\t\t\t\"amount\": \"1000000\",\r\n\t\t\t\"description\": \"Promo Sale\",\r\n\t\t\t\"languageTitleMap\": \"Promo Sale\",\r\n\t\t\t\"languageDescriptionMap\": \"Promo Sale\",\r\n\t\t\t\"PercentMore\": \"0\",\r\n\t\t\t\"ProductType\": \"9\"\r\n\t\t}  \r\n\t],\r\n\t\"Codes\": [\r\n\t\t\t{\r\n                \"id\": \"1\",\r\n                \"code\": \"branedex\",\r\n                \"chips\": \"10000\"\r\n            }, \r\n\t\t\t{\r\n                \"id\": \"2\",\r\n                \"code\": \"primeday\",\r\n                \"chips\": \"10000\"\r\n            }, \r\n\t\t\t{\r\n                \"id\": \"3\",\r\n                \"code\": \"playslots\",\r\n                \"chips\": \"5000\"\r\n            },\r\n\t\t{\r\n                \"id\": \"4\",\r\n                \"code\": \"summerfun\",\r\n                \"chips\": \"10000\"\r\n            }          \r\n            ]\r\n}";
}

// Stands in for the ads/billing/social SDK (TallaFen.Tools.IAP.IxlatorIAPSDK): billing answers
// unpaid (paid only where a test sets Paid) and restores nothing, banners keep a state, a push ad and
// the app wall are never fetched (so the app-wall buttons never show), a rewarded video is ready once
// fetched, and rate/leaderboard/score/share/e-mail/follow/like/app wall/big ads are recorded and logged.
using System.Collections.Generic;

namespace TallaFen.Tools.IAP
{
    public static class IxlatorIAPSDK
    {
        // The calls made, as "name(arg1, arg2)", in order.
        public static readonly List<string> Calls = new List<string>();

        public static bool BannerShown { get; private set; }

        // Billing's answer: unpaid unless a test sets it.
        public static bool Paid;

        static bool mBannerRemoved, mVideoReady;
        static delfinshRewardedVedioCallBack mVideoFinished;

        public static void Reset()
        {
            Calls.Clear();
            BannerShown = mBannerRemoved = mVideoReady = false;
            mVideoFinished = null;
        }

        static void Record(string name, params object[] args)
        {
            string call = name + "(" + string.Join(", ", args) + ")";
            Calls.Add(call);
            UnityEngine.Debug.Log("IxlatorIAPSDK." + call);
        }

        // Billing
        public static void purchase(string productId, delpurchaseCallBack callBack)
        {
            Record("purchase", productId);
            callBack(productId, Paid ? 1 : 0);
        }

        public static void getProductPrice(string productId, delgetProductPriceCallBack callBack)
        {
            callBack(productId, string.Empty, string.Empty, 0);
        }

        public static void restorePurchase() { Record("restorePurchase"); }

        // Banners and interstitials
        public static void initBannerAndInterstitial(int position) => showBanner();
        public static void showBanner() { BannerShown = !mBannerRemoved; }
        public static void hideBanner() { BannerShown = false; }
        public static void removeBanner() { BannerShown = false; mBannerRemoved = true; }

        // Push ads: never fetched.
        public static bool ifSucFetchPushAd() { return false; }
        public static void showPushAd() { }

        // Rewarded video
        public static void fetchIncentivizedVideo() { mVideoReady = true; }
        public static bool ifSucFetchIncentivizedVideo() { return mVideoReady; }

        public static void showIncentivizedVideo()
        {
            if (!mVideoReady)
                return;
            mVideoReady = false;
            Record("showIncentivizedVideo");
            mVideoFinished?.Invoke("IncentivizedVideo");
        }

        // Callbacks
        public static void setAudioCallBack(string objName, delstartAudioCallBack start, delfinishAudioCallBack finish) { }
        public static void setPushADCallBack(string objName, delpushadcloseCallBack close, delpushadshowCallBack show) { }
        public static void setAppWallCallBack(string objName, delAppWallClickCallBack click, delAppWallCloseCallBack close) { }

        public static void setIncentivizedVedioCallBack(string objName, delfinshRewardedVedioCallBack finished, delnotfinshRewardedVedioCallBack notFinished)
        {
            mVideoFinished = finished;
        }

        // Recorded calls
        public static void showRateApp(string androidId, string appleId) { Record("showRateApp", androidId, appleId); }
        public static void showIRate() { Record("showIRate"); }
        public static void authenticateLocalPlayer() { Record("authenticateLocalPlayer"); }
        public static void showLeaderboard(string leaderboardId) { Record("showLeaderboard", leaderboardId); }
        public static void submitScoreToCatagory(int score, string leaderboardId) { Record("submitScoreToCatagory", score, leaderboardId); }
        public static void shareApp(string text, string imagePath, string appName, string appId) { Record("shareApp", text, imagePath, appName, appId); }
        public static void emailTo(string address, string subject) { Record("emailTo", address, subject); }
        public static void twitterFollow() { Record("twitterFollow"); }
        public static void dianZan() { Record("dianZan"); }
        public static void showAppWall() { Record("showAppWall"); }
        public static bool isSucFetchAppWall() { return false; }
        public static void showBigAd() { Record("showBigAd"); }
        public static void addBigAd() { Record("addBigAd"); }
    }
}

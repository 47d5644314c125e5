// Stand-in for Prime31 Etcetera for Android (global EtceteraAndroid), written from its callers
// in src/ (AppActiveStatus, EtceteraAgent). Device features are not rebuilt: local
// notifications get ids and are not shown, composers, review prompt and the inline web view
// do nothing, and the screen density is the baseline 1.
using System.Collections.Generic;

public static class EtceteraAndroid
{
    static int lastNotificationId;

    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
    {
        return ++lastNotificationId;
    }

    public static void checkForNotifications() { }

    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML) { }

    public static void showSMSComposer(string body) { }

    public static void askForReviewNow(string title, string message, bool isAmazonAppStore) { }

    public static void inlineWebViewShow(string url, int x, int y, int width, int height) { }

    public static void inlineWebViewClose() { }

    public static int getScreenDensity()
    {
        return 1;
    }
}

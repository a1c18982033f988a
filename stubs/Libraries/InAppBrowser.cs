// Stand-in for the InAppBrowser plugin (in-app web view): opening a page hands the URL to
// UnityEngine.Application.OpenURL, which records it; the display options are kept for inspection.
using UnityEngine;

public static class InAppBrowser
{
    public class DisplayOptions
    {
        public bool displayURLAsPageTitle = true;
        public string pageTitle;
        public string textColor;
        public string backButtonText;
        public string barBackgroundColor;
        public bool pinchAndZoomEnabled;
    }

    /// <summary>Stand-in-only: the options of the last page opened.</summary>
    public static DisplayOptions LastDisplayOptions { get; private set; }

    public static void OpenURL(string URL, DisplayOptions displayOptions)
    {
        LastDisplayOptions = displayOptions;
        Application.OpenURL(URL);
    }
}

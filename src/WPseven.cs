// The app's own helpers that the task calls: its stored settings, its device type and the
// comment service's answer.
using Windows.Storage;
using Windows.System.Profile;

namespace WPseven
{
    public static class UserSettings
    {
        public static bool Contains(string key) => ApplicationData.Current.LocalSettings.Values.ContainsKey(key);

        public static object GetValue(string key) => ApplicationData.Current.LocalSettings.Values[key];
    }

    public static class DeviceTypeHelper
    {
        public static string GetDeviceTypeString() => AnalyticsInfo.VersionInfo.DeviceFamily.Replace("Windows.", string.Empty);
    }
}

namespace WPseven.Data
{
    public sealed class CommentResponse
    {
        public int code { get; set; }
    }
}

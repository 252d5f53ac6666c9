// Stand-in for Xamarin.Essentials, the device APIs, which the NuGet registry here does not serve.
// It holds only the members that the app uses; the device is the Android phone that the host stands in for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    // Kept in a small file under LocalApplicationData, so that a later start reads them back
    public static class Preferences
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "preferences");

        static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();
        }

        public static string Get(string key, string defaultValue)
        {
            return Read().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            Dictionary<string, string> preferences = Read();
            preferences[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, preferences.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    // There is no browser: the address is printed
    public static class Browser
    {
        public static Task<bool> OpenAsync(Uri uri)
        {
            Console.WriteLine("browser: " + uri);
            return Task.FromResult(true);
        }
    }

    // One instance a platform, compared with ==
    public class DevicePlatform
    {
        public static readonly DevicePlatform Android = new DevicePlatform();
        public static readonly DevicePlatform iOS = new DevicePlatform();
        public static readonly DevicePlatform UWP = new DevicePlatform();
        public static readonly DevicePlatform Unknown = new DevicePlatform();
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public static class Permissions { }
}

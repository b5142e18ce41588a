// Stand-in for Unity's Application, SystemInfo, WWW and Debug: a plain, headless replacement
// written for this project. Debug prints one line a call; Quit stops the Player and says so;
// OpenURL prints the address; SystemInfo reports this machine, with no graphics device.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void Quit()
        {
            Player.Print("Application.Quit");
            Player.hasQuit = true;
        }

        public static void OpenURL(string url)
        {
            Player.Print("OpenURL: " + url);
        }
    }

    public enum NPOTSupport
    {
        None = 0,
        Restricted = 1,
        Full = 2
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture + " x " + Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
        public static string graphicsDeviceVendor { get { return "Unknown"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int maxTextureSize { get { return 0; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.None; } }
    }

    public static class WWW
    {
        /// <summary>
        /// Escapes a string for a URL, spaces as "+".
        /// </summary>
        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Player.Print(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Player.Print("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Player.Print("Error: " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}

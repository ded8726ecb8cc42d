// Stand-in for the Unity engine: SystemInfo (from this machine) and DeviceType.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public static class SystemInfo
    {
        static string s_DeviceModel;
        static string s_DeviceUniqueIdentifier;

        public static DeviceType deviceType
        {
            // This stub always reports Desktop, whereas Unity reports the kind of device the
            // player runs on.
            get { return DeviceType.Desktop; }
        }

        /// <summary>
        /// The machine's product name where the system tells it, otherwise "PC".
        /// </summary>
        public static string deviceModel
        {
            get {
                if (s_DeviceModel == null) {
                    string product = ReadLine("/sys/class/dmi/id/product_name");
                    string vendor = ReadLine("/sys/class/dmi/id/sys_vendor");
                    if (product.Length == 0)
                        s_DeviceModel = "PC";
                    else
                        s_DeviceModel = vendor.Length == 0 ? product : product + " (" + vendor + ")";
                }
                return s_DeviceModel;
            }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription + (Environment.Is64BitOperatingSystem ? " 64bit" : " 32bit"); }
        }

        /// <summary>
        /// Stable for this machine: a SHA-1 of /etc/machine-id, or of the machine name where that
        /// file is missing.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get {
                if (s_DeviceUniqueIdentifier == null) {
                    string source = ReadLine("/etc/machine-id");
                    if (source.Length == 0)
                        source = Environment.MachineName;
                    byte[] hash;
                    using (SHA1 sha = SHA1.Create())
                        hash = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
                    s_DeviceUniqueIdentifier = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
                }
                return s_DeviceUniqueIdentifier;
            }
        }

        static string ReadLine(string path)
        {
            try {
                return File.Exists(path) ? File.ReadAllText(path).Trim() : "";
            } catch (Exception) {
                return "";
            }
        }
    }
}

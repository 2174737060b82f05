/*
 * Reads values from the local-machine registry hive: the application's own key and the folder of
 * an installed application. GetInstallPath tries four locations in order and stops at the first
 * non-empty result: the Uninstall entries, their WOW6432Node mirror, the App Paths entry for the
 * name plus .exe, then its WOW6432Node mirror.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Tirescan.Core
{
    public static class TsRegistry
    {
        /// <summary>
        /// Built once, when the class is first used, from the WinForms company and product names,
        /// giving Software, then company, then product, joined by backslashes.
        /// </summary>
        private static readonly string REGISTRY_PATH = "Software\\" + Application.CompanyName + "\\" + Application.ProductName;
        /// <summary>
        /// Opens the key read-only and returns null when it does not exist; the caller owns the
        /// returned key and should dispose it.
        /// </summary>
        public static RegistryKey? OpenAppSubKey()
        {
            return Registry.LocalMachine.OpenSubKey(REGISTRY_PATH);
        }

        public static string? GetInstallPath(string applicationName)
        {
            string uninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            string uninstallKeyOn64Bit = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

            string installLocation = GetUninstallPathFromRegistry(Registry.LocalMachine, uninstallKey, applicationName);
            // An empty InstallLocation counts as not found, just like null, and moves the search
            // on to the next location.
            if (string.IsNullOrEmpty(installLocation))
            {
                installLocation = GetUninstallPathFromRegistry(Registry.LocalMachine, uninstallKeyOn64Bit, applicationName);
            }

            if (string.IsNullOrEmpty(installLocation))
            {
                string appPathsKey = @$"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\{applicationName}.exe";
                string appPathsKeyOn64Bit = @$"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\{applicationName}.exe";

                installLocation = GetAppPathFromRegistry(Registry.LocalMachine, appPathsKey, applicationName);
                if (string.IsNullOrEmpty(installLocation))
                {
                    installLocation = GetAppPathFromRegistry(Registry.LocalMachine, appPathsKeyOn64Bit, applicationName);
                }
            }

            // Null or empty when none of the four locations yields a path.
            return installLocation;
        }

        /// <summary>
        /// Walks every subkey and compares its DisplayName to applicationName ordinally, ignoring
        /// case. The first match ends the search and returns its InstallLocation, which is null
        /// when that value is missing or not a string.
        /// </summary>
        private static string? GetUninstallPathFromRegistry(RegistryKey registryRoot, string uninstallKey, string applicationName)
        {
            using (RegistryKey? uninstallKeys = registryRoot.OpenSubKey(uninstallKey))
            {
                if (uninstallKeys != null)
                {
                    foreach (string subKeyName in uninstallKeys.GetSubKeyNames())
                    {
                        using (RegistryKey? subKey = uninstallKeys.OpenSubKey(subKeyName))
                        {
                            if (subKey != null)
                            {
                                string? displayName = subKey.GetValue("DisplayName") as string;
                                if (displayName != null && displayName.Equals(applicationName, StringComparison.OrdinalIgnoreCase))
                                {
                                    return subKey.GetValue("InstallLocation") as string;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        private static string? GetAppPathFromRegistry(RegistryKey registryRoot, string appPathKey, string applicationName)
        {
            string? installLocation = null;

            using (RegistryKey? key = registryRoot.OpenSubKey(appPathKey))
            {
                if (key != null)
                {
                    // Yields null when the key is absent or its Path value is missing or not a
                    // string.
                    installLocation = key.GetValue("Path") as string;
                }
            }

            return installLocation;
        }
    }
}

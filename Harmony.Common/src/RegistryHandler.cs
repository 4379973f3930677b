/*
 * Reads, writes and deletes values and subkeys under HKEY_CURRENT_USER. Every caller path gets
 * GlobalVariables.baseKey in front by plain concatenation, so separators must come from the caller
 * or the constants. Each operation catches its own exceptions, logs them and returns, so callers
 * never see a registry failure: Read falls back to its default and GetSubKeyNames to an empty
 * list. The two "standard" methods first list the subkey names under GlobalVariables.standardsKey,
 * then build a path for each from GlobalVariables.standardsSubKeyPath and act on it through Write
 * or DeleteSubKey.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Harmony.Common
{
    public class RegistryHandler
    {
        public RegistryHandler()
        {
        }
        /// <summary>
        /// Writes the specified value to the specified registry key.
        /// </summary>
        /// <param name="subKey">The subkey to write the value to.</param>
        /// <param name="name">The name of the value to write.</param>
        /// <param name="value">The value to write.</param>
        /// <param name="kind">The registry value kind.</param>
        public void Write(string subKey, string name, object value, RegistryValueKind kind)
        {
            try
            {
                string registryPath = GlobalVariables.baseKey + subKey;
                // CreateSubKey opens the key for writing and creates any missing part of the path,
                // so the first write to a new path needs no setup.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryPath))
                {
                    key?.SetValue(name, value, kind);
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Error writing to registry: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes the specified value to the specified registry key for all standard beings that are supposed to be processed.
        /// </summary>
        /// <param name="subKey">The subkey to write the value to.</param>
        /// <param name="name">The name of the value to write.</param>
        /// <param name="value">The value to write.</param>
        /// <param name="kind">The registry value kind.</param>
        public void WriteToStandardBeingProcessed(string subKey, string name, object value, RegistryValueKind kind)
        {
            var standardKeys = GetSubKeyNames(GlobalVariables.standardsKey);
            foreach (var sub in standardKeys)
            {
                string standardSubKey = GlobalVariables.standardsSubKeyPath + sub;
                // Read is given the value name as its own default, so a missing value reads back
                // as that name; the key is then skipped unless the name equals
                // standardProcessRequestValue.
                if (Read(standardSubKey, GlobalVariables.standardProcessRequestKeyValue,
                    GlobalVariables.standardProcessRequestKeyValue)?.ToString() == GlobalVariables.standardProcessRequestValue)
                {
                    // For a listed name A, the value lands at baseKey + standardsSubKeyPath + A +
                    // updateResultsPath + subKey, because Write adds baseKey itself.
                    string fullSubKey = standardSubKey + GlobalVariables.updateResultsPath + subKey;
                    Write(fullSubKey, name, value, kind);
                }
            }
        }

        /// <summary>
        /// Writes the timestamp specified to the registry key.
        /// </summary>
        /// <param name="subKey">The subKey to write the value to.</param>
        /// <param name="valueName">The name of the value to write.</param>
        /// <param name="timestamp">The timestamp to write.</param>
        public void WriteLocalTimeStamp(string subKey, string valueName, DateTime timestamp)
        {
            // Invariant culture fixes the slashes and the 24-hour digits whatever the machine's
            // culture, giving a 19-character string. The timestamp is written as given, with no
            // conversion between local time and UTC, so readers must parse it with the same
            // pattern.
            string formattedDate = timestamp.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            Write(subKey, valueName, formattedDate, RegistryValueKind.String);
        }

        /// <summary>
        /// Gets the subkey names for the specified subkey.
        /// </summary>
        /// <param name="subKey">The subkey to get the subkey names for.</param>
        /// <returns>A list of subkey names.</returns>
        private List<string> GetSubKeyNames(string subKey)
        {
            string registryPath = GlobalVariables.baseKey + subKey;
            // The names are copied into a new list, so callers may delete those subkeys while
            // iterating without disturbing the enumeration; a missing key or a failure leaves the
            // list empty.
            List<string> subKeyNames = new List<string>();
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath))
                {
                    if (key != null)
                        subKeyNames.AddRange(key.GetSubKeyNames());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error retrieving subkeys: " + ex.Message);
            }
            return subKeyNames;
        }

        /// <summary>
        /// Reads the value from the specified registry key.
        /// </summary>
        /// <param name="subKey">The subkey to read the value from.</param>
        /// <param name="name">The name of the value to read.</param>
        /// <param name="defaultValue">The default value to return if the value is not found.</param>
        /// <returns>The value read from the registry key.</returns>
        public object Read(string subKey, string name, object defaultValue = null)
        {
            string registryPath = GlobalVariables.baseKey + subKey;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath, false))
                {
                    // The key is opened read-only. A missing key gives null and a missing value
                    // gives the default through GetValue, so both cases return defaultValue.
                    return key?.GetValue(name, defaultValue) ?? defaultValue;
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Error reading from registry: " + ex.Message);
            }
            return defaultValue;
        }

        /// <summary>
        /// Deletes a value from the registry.
        /// </summary>
        /// <param name="subKey">The subkey containing the value.</param>
        /// <param name="name">The name of the value.</param>
        public void DeleteValue(string subKey, string name)
        {
            string registryPath = GlobalVariables.baseKey + subKey;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath, true))
                {
                    // Passing false makes a missing value a no-op, and a missing key leaves key
                    // null, so deleting something absent never logs.
                    key?.DeleteValue(name, false);
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Error deleting value from registry: " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes a subkey from the registry.
        /// </summary>
        /// <param name="subKey">The subkey to delete.</param>
        public void DeleteSubKey(string subKey)
        {
            string registryPath = GlobalVariables.baseKey + subKey;
            try
            {
                // Removes the key with all its subkeys and values; false means an absent key is
                // not an error.
                Registry.CurrentUser.DeleteSubKeyTree(registryPath, false);
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Error deleting subkey from registry: " + ex.Message);
            }
        }

        /// <summary>
        /// Clears all standard subkeys from the registry.
        /// </summary>
        public void ClearStandardsSubKeys()
        {
            var standardKeys = GetSubKeyNames(GlobalVariables.standardsKey);
            foreach (var sub in standardKeys)
            {
                string standardSubKey = GlobalVariables.standardsSubKeyPath + sub;
                // Each deletion handles its own failure, so one locked or missing key does not
                // stop the rest.
                DeleteSubKey(standardSubKey);
            }
        }
    }
}

/*
 * Stores module licenses as one encrypted line per license and reads them back into ModuleLicense
 * objects. SaveLicense joins each license's fields with semicolons, encrypts the record and
 * buffers all lines in memory, then hands them to SafeFile.Write together with a ".backup" path.
 * When there are no licenses to write, it deletes the file instead. ReadLicenses first asks
 * SafeFile to restore an available backup, then decrypts each line and parses fields by position,
 * filling defaults for trailing fields a shorter record lacks. Both methods take the same static
 * lock, so a save and a read in one process never interleave.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace LANNELIO.Database
{
    public static class LicenseFile
    {
        /// <summary>
        /// Appended to the license path to form the backup path; SaveLicense and ReadLicenses must
        /// build it the same way.
        /// </summary>
        private const string BACKUP_FILE_EXTENSION = ".backup";

        /// <summary>
        /// Process-wide lock shared by saving and reading.
        /// </summary>
        private static object lock_LicenseFile = new object();

        public static void SaveLicense(ModuleLicense license, string filepath)
        {
            // A null license becomes a null sequence, which leads to deleting the file rather than
            // writing it.
            SaveLicense(license == null ? null : new ModuleLicense[] { license }, filepath);
        }

        public static void SaveLicense(IEnumerable<ModuleLicense> licenses, string filepath)
        {
            // A null or empty path makes the call a no-op: nothing is written or deleted.
            if (string.IsNullOrEmpty(filepath))
            {
                return;
            }

            try
            {
                lock (lock_LicenseFile)
                {
                    //if there are licenses, write them to file
                    if (licenses != null && licenses.Any())
                    {
                        // Every line is built in memory before the file is touched, so one
                        // SafeFile.Write call receives the whole content.
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            foreach (ModuleLicense license in licenses)
                            {
                                // Null entries are skipped, but a sequence holding only nulls
                                // still passes Any(), so an empty stream is written instead of the
                                // file being deleted.
                                if (license == null)
                                {
                                    continue;
                                }

                                // A null module list is written as an empty field; modules {3, 7}
                                // become "3,7".
                                string modules = string.Join(",", license.Modules ?? Array.Empty<int>());
                                // ReadLicenses parses this order by index: 0 key, 1 client, 2
                                // modules, 3 activation, 4 expiry flag, 5 numeric state, 6 OCR
                                // token, 7 fail count, 8 last check, 9 expiry date.
                                List<string> licenseInfoList = new List<string>
                                {
                                    license.LicenseKey,
                                    license.ClientId,
                                    modules,
                                    license.ActivationTime.ToString("dd.MM.yyyy HH:mm:ss"),
                                    (license.HasExpiryDate ? 1 : 0).ToString(),
                                    ((int)license.LicenseState).ToString(),
                                    license.OcrToken,
                                    license.CheckFailCount.ToString(),
                                    license.LastCheckDate.ToString("dd.MM.yyyy HH:mm:ss"),
                                    license.HasExpiryDate ? license.ExpiryDate.ToString("dd.MM.yyyy HH:mm:ss") : string.Empty
                                };

                                // TrimEnd strips trailing empty fields. Without an expiry date the
                                // last field is empty, so the record ends after the last-check
                                // date and has 9 parts when read.
                                string encLine = ServerEncryption.EncryptTwoWay(string.Join(";", licenseInfoList).TrimEnd(';')) + Environment.NewLine;
                                memoryStream.Write(Encoding.UTF8.GetBytes(encLine));
                            }

                            SafeFile.Write(memoryStream, filepath, (filepath) + BACKUP_FILE_EXTENSION);
                            // Returning here skips the delete branch below.
                            return;
                        }
                    }

                    //if there's no license, delete license file, if it exists.
                    if (File.Exists(filepath))
                    {
                        // Reached only when the sequence is null or empty, so saving nothing
                        // removes the stored licenses.
                        File.Delete(filepath);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, ELogType.Error);
                // The original exception is only logged; callers receive a generic exception with
                // no inner exception.
                throw new Exception("Failed to save license.");
            }
        }

        public static IEnumerable<ModuleLicense> ReadLicenses(string licenseFilepath)
        {
            List<ModuleLicense> licenses = new List<ModuleLicense>();

            if (!string.IsNullOrEmpty(licenseFilepath))
            {
                lock (lock_LicenseFile)
                {
                    string backUpFilepath = licenseFilepath + BACKUP_FILE_EXTENSION;
                    SafeFile safeFile = new SafeFile(licenseFilepath, backUpFilepath);
                    // A failed restore is only logged, and reading continues with whatever license
                    // file exists.
                    if (safeFile.IsBackupFileAvailable)
                    {
                        Logger.Log("Backup license file is loaded", ELogType.Info);

                        try
                        {
                            safeFile.RestoreBackupFile();
                        }
                        catch (Exception e)
                        {
                            Logger.Log(e, "Failed to restore backup license file", ELogType.Error);
                        }
                    }

                    if (File.Exists(licenseFilepath))
                    {
                        using (StreamReader streamReader = new StreamReader(licenseFilepath, Encoding.UTF8))
                        {
                            Exception exception = null;
                            while (streamReader.Peek() >= 0)
                            {
                                string encLine = streamReader.ReadLine();
                                if (string.IsNullOrEmpty(encLine))
                                {
                                    continue;
                                }
                                encLine = encLine.Trim();
                                // Lines starting with "#" are treated as comments.
                                if (encLine.StartsWith("#"))
                                {
                                    continue;
                                }

                                // A line that fails to decrypt or parse is remembered and skipped,
                                // so later lines still load. After the loop, the last such
                                // exception is thrown and the licenses collected so far are not
                                // returned.
                                try
                                {
                                    string[] parts = ServerEncryption.Decrypt(encLine).Split(';');
                                    // Six fields, up to the state, is the minimum record; shorter
                                    // records are dropped silently.
                                    if (parts.Length < 6)
                                    {
                                        continue;
                                    }

                                    string licenseKey = parts[0];
                                    string clientId = parts[1];
                                    string modulesRawInfo = parts[2];

                                    List<int> modules = new List<int>();
                                    if (!string.IsNullOrEmpty(modulesRawInfo))
                                    {
                                        var moduleStringIDs = modulesRawInfo.Split(',');
                                        foreach (var moduleStringId in moduleStringIDs)
                                        {
                                            if (int.TryParse(moduleStringId, out int moduleID))
                                            {
                                                modules.Add(moduleID);
                                            }
                                        }
                                    }

                                    DateTime activationTime = DateTime.MinValue;
                                    // A date that does not match the exact format leaves
                                    // DateTime.MinValue.
                                    DateTime.TryParseExact(parts[3], "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out activationTime);

                                    bool hasExpiryTime = parts[4] == "1";
                                    // SaveLicense writes the state as an integer, which
                                    // Enum.TryParse accepts; text it cannot parse falls back to
                                    // Unchecked.
                                    if (!Enum.TryParse(parts[5], out LicenseState licenseState))
                                    {
                                        licenseState = LicenseState.Unchecked;
                                    }

                                    string ocrToken = null;
                                    // Fields 6 to 9 are optional, so shorter records still load
                                    // with null, zero or default values.
                                    if (parts.Length > 6)
                                    {
                                        ocrToken = parts[6];
                                    }

                                    uint checkFailCount = 0;
                                    if (parts.Length > 7)
                                    {
                                        uint.TryParse(parts[7], out checkFailCount);
                                    }

                                    DateTime lastCheckDate = default;
                                    if (parts.Length > 8)
                                    {
                                        DateTime.TryParseExact(parts[8], "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out lastCheckDate);
                                    }

                                    DateTime expiryDate = default;
                                    if (parts.Length > 9 && !string.IsNullOrEmpty(parts[9]))
                                    {
                                        DateTime.TryParseExact(parts[9], "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out expiryDate);
                                    }
                                    else if (hasExpiryTime)
                                    {
                                        expiryDate = DateTime.Today + TimeSpan.FromDays(1);
                                    }

                                    // Activation time, OCR token and expiry date are not
                                    // constructor arguments, so they are assigned afterwards.
                                    var moduleLicense = new ModuleLicense(licenseKey, clientId, licenseState, modules.ToArray(), checkFailCount, lastCheckDate);
                                    moduleLicense.ActivationTime = activationTime;
                                    moduleLicense.OcrToken = ocrToken;
                                    moduleLicense.ExpiryDate = expiryDate;
                                    licenses.Add(moduleLicense);
                                }
                                catch (Exception ex)
                                {
                                    exception = ex;
                                }
                            }

                            if (exception != null)
                            {
                                throw exception;
                            }
                        }
                    }
                }
            }
            // Returns an empty list when the path is empty or no file exists.
            return licenses;
        }
    }
}

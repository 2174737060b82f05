using System.Diagnostics;
using System.Drawing.Printing;

namespace LANNELIO.Print
{
    /// <summary>
    /// Sends printouts to the system's printers: CUPS (lp, lpoptions) on Linux and macOS, the shell
    /// print command on Windows.
    /// </summary>
    public static class PrintController
    {
        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// Prints the PDF on the default printer, or on the one the user picks when
        /// <paramref name="showDialog"/> is set. False when there is no printer, the user cancels or
        /// the print command fails.
        /// </summary>
        public static bool PrintPdfWithDefaultPrinter(string path, CancellationToken cancellation, bool showDialog = false)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The printout does not exist.", path);
            }
            string printer = GetDefaultPrinter();
            if (showDialog)
            {
                using var dialog = new PrintDialog { UseEXDialog = true };
                if (!string.IsNullOrEmpty(printer))
                    dialog.PrinterSettings.PrinterName = printer;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                printer = dialog.PrinterSettings.PrinterName;
            }
            if (string.IsNullOrEmpty(printer))
            {
                Logger.Log("No printer available.", ELogType.Warning);
                return false;
            }
            return IsWindows
                ? Run(new ProcessStartInfo(path) { Verb = "printto", Arguments = $"\"{printer}\"", UseShellExecute = true, CreateNoWindow = true }, cancellation)
                : Run(new ProcessStartInfo("lp", $"-d \"{printer}\" \"{path}\""), cancellation);
        }

        /// <summary>Makes the printer the default one of the user. False when it is not installed.</summary>
        public static bool SetDefaultPrinter(string printerName)
        {
            if (string.IsNullOrEmpty(printerName) || !GetInstalledPrinters().Contains(printerName))
            {
                return false;
            }
            return IsWindows
                ? Run(new ProcessStartInfo("rundll32", $"printui.dll,PrintUIEntry /y /n \"{printerName}\""), CancellationToken.None)
                : Run(new ProcessStartInfo("lpoptions", $"-d \"{printerName}\""), CancellationToken.None);
        }

        /// <summary>Name of the default printer; empty when there is none.</summary>
        public static string GetDefaultPrinter()
        {
            try
            {
                var settings = new PrinterSettings();
                return settings.IsDefaultPrinter && settings.IsValid ? settings.PrinterName : string.Empty;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Failed to read the default printer.", ELogType.Warning);
                return string.Empty;
            }
        }

        private static string[] GetInstalledPrinters()
        {
            try
            {
                return PrinterSettings.InstalledPrinters.Cast<string>().ToArray();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Failed to list the printers.", ELogType.Warning);
                return Array.Empty<string>();
            }
        }

        private static bool Run(ProcessStartInfo startInfo, CancellationToken cancellation)
        {
            if (!startInfo.UseShellExecute)
            {
                startInfo.RedirectStandardError = true;
                startInfo.RedirectStandardOutput = true;
            }
            try
            {
                using var process = Process.Start(startInfo);
                if (process == null)
                    return true;
                while (!process.WaitForExit(100))
                {
                    if (cancellation.IsCancellationRequested)
                    {
                        process.Kill();
                        return false;
                    }
                }
                if (process.ExitCode != 0 && !startInfo.UseShellExecute)
                {
                    Logger.Log($"{startInfo.FileName} failed: {process.StandardError.ReadToEnd()}", ELogType.Warning);
                }
                return process.ExitCode == 0;
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                Logger.Log(ex, $"Failed to run {startInfo.FileName}.", ELogType.Error);
                return false;
            }
        }
    }
}

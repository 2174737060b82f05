/*
 * Starts the tool in one of two ways. With command-line arguments, args[0] is the device address
 * and the optional args[1] and args[2] are user name and password, and it connects without a
 * dialog. Without arguments it shows the login dialog and ends if that leaves no connection. Both
 * ways run an UpdateForm as the main window. ServiceMode is true when a file named "FwService"
 * exists.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace LANNELIO.Devices.FwUpdate
{
    public static class Program
    {
        public static bool ServiceMode { get; set; }

        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The relative path is resolved against the current working directory.
            ServiceMode = File.Exists("FwService");

            Form form;
            string? username = null;
            string? password = null;
            if (args.Length > 0)
            {
                if (args.Length > 1)
                {
                    username = args[1];
                }
                if (args.Length > 2)
                {
                    password = args[2];
                }
                // The UpdateForm opens even when connecting fails, because CreateUpdateForm
                // swallows connection errors.
                form = CreateUpdateForm(args[0], username, password);
            }
            else
            {
                // Returns without running any form when the dialog closes without a connection.
                if (!Controller.Instance.LoginDeviceAsync())
                {
                    return;
                }
                form = CreateUpdateForm();
            }

            Application.Run(form);
        }

        /// <summary>
        /// Creates only the form; the connection must already be set up in Controller, as it is
        /// after a successful login.
        /// </summary>
        internal static Form CreateUpdateForm(string updateFile = "", bool startUpdate = false)
        {
            return new UpdateForm(updateFile) { StartUpdateOnLoad = startUpdate };
        }

        public static Form CreateUpdateForm(string address, System.Security.SecureString username, System.Security.SecureString password, string updateFile = "", bool startUpdate = false)
        {
            Controller.Instance.SetConnectionDetails(address, username, password);
            try
            {
                // Errors are ignored; the form opens either way, and Controller.IsConnected shows
                // the outcome.
                Controller.Instance.Connect();
            }
            catch (Exception)
            {
                // Do nothing
            }

            return CreateUpdateForm(updateFile, startUpdate);
        }

        public static Form CreateUpdateForm(string address, string username, string password, string updateFile = "", bool startUpdate = false)
        {
            // Converts the plain-text credentials to SecureString and passes them to the
            // SecureString overload.
            var user = BsmFwController.GetSecureStringFromString(username);
            var pwd = BsmFwController.GetSecureStringFromString(password);
            return CreateUpdateForm(address, user, pwd, updateFile, startUpdate);
        }
    }
}

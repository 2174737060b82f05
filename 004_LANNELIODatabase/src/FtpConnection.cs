/*
 * Runs file operations against one FTP server through FtpWebRequest, starting from the server Uri
 * given to the constructor. No session is held between calls: each public operation builds a fresh
 * request for its target Uri and applies the shared settings through SetFtpRequestSettings. It
 * then gets the response from GetFtpRequestResponse, which turns login and connect failures into
 * WebExceptions with ErrorStrings messages. Credentials come from the Uri's user info and are
 * cached as one NetworkCredential under a lock. Connect and Disconnect only send listing requests,
 * and IsConnected is constant.
 */
using System.ComponentModel;
using System.Net;
using LANNELIO.Database.Properties;
using Path = System.IO.Path;

namespace LANNELIO.Database
{
    public class FtpConnection : FtpBase, IDisposable
    {
        /// <summary>
        /// Cached credential handed to every request; GetFtpCredential rebuilds it whenever
        /// Username or the password differ from what it holds.
        /// </summary>
        private NetworkCredential? ftpLoginCredential;
        /// <summary>
        /// Only the Password setter writes this and only GetFtpCredential and IsPasswordDefined
        /// read it; null means no password was given.
        /// </summary>
        private string? _password;
        /// <summary>
        /// Guards the check-and-rebuild of ftpLoginCredential.
        /// </summary>
        private object ftpLoginLock = new object();

        /// <summary>
        /// The attribute is metadata only; the initializer gives true. SetFtpRequestSettings copies
        /// the value onto every request.
        /// </summary>
        [DefaultValue(true)]
        public bool UsePassive { get; set; } = true;

        #region -----------------------------------------------------------------
        /*-----------------       Propeties         -------------------*/

        public string Host => Uri.Host;

        /// <summary>
        /// Read from the Uri, so an ftp Uri without an explicit port reports the scheme default of
        /// 21.
        /// </summary>
        public int Port => Uri.Port;

        public string? Username { get; set; }

        /// <summary>
        /// Write-only; there is no getter, so the password can't be read back through this class.
        /// </summary>
        public string? Password { set => _password = value; }

        public bool IsPasswordDefined => _password != null;

        public string AbsolutePath => Uri.LocalPath ?? "";

        public Uri Uri { get; }

        /// <summary>
        /// Constant, since no connection state is kept between requests.
        /// </summary>
        public bool IsConnected => true;
        #endregion -----------------------------------------------------------------

        #region -----------------------------------------------------------------
        /*-----------------    Public Methodes      -------------------*/
        /// <summary>
        /// Initializes a new instance of the <see cref="FtpConnection"/> class.
        /// </summary>
        /// <param name="ftpPath">The FTP path.</param>
        public FtpConnection(Uri ftpPath)
        {
            string? host;
            int port;
            string? username, password, absolutPath;
            // The URL is parsed only for its user info; host, port and path are read from Uri
            // later, so only username and password are used here.
            FtpHelper.GetInfoFromUrl(ftpPath, out host, out port,
                                     out username, out password,
                                     out absolutPath);
            
            this.Uri = ftpPath ?? new Uri("");
            // A missing user name becomes "", while the password stays null so IsPasswordDefined
            // can tell the two cases apart.
            this.Username = username ?? "";
            this.Password = password;
        }

        /// <summary>
        /// Probes the server by listing the Uri and disposing the response at once. Success means
        /// the server answered and accepted the login; any failure propagates as the exception from
        /// GetFtpRequestResponse.
        /// </summary>
        public void Connect()
        {
            /* Create an FTP Request */
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(this.Uri);
            request.Method = WebRequestMethods.Ftp.ListDirectory;
            SetFtpRequestSettings(request);

            // The empty block only disposes the response.
            using (WebResponse response = GetFtpRequestResponse(request))
            {
            }
        }

        /// <summary>
        /// Sends one last listing request that doesn't ask to keep the connection alive. Any
        /// failure is logged and not thrown, so callers can call this during cleanup without a try
        /// block.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(this.Uri);
                /* Log in to the FTP Server with the User Name and Password Provided */
                request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                SetFtpRequestSettings(request);
                // Must follow SetFtpRequestSettings, which sets KeepAlive to true and would
                // otherwise overwrite this.
                request.KeepAlive = false;
                // Same ordering reason: it replaces the 20000 ms timeout set just above with 3000
                // ms.
                request.Timeout = 3000;
                using (WebResponse response = GetFtpRequestResponse(request))
                {
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Failed to disconnect FTP server.");
            }
        }

        /// <summary>
        /// Creates a directory if it not exists.
        /// </summary>
        /// <param name="ftpDirectoryPath">The FTP directory path.</param>
        /// <returns>
        ///     <c>true</c> if the directory has been created.
        /// </returns>
        public bool CreateDirectory(Uri ftpDirectoryPath)
        {
            // A null path counts as success without contacting the server.
            if (ftpDirectoryPath == null)
                return true;

            /* Create an FTP Request */
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpDirectoryPath);
            request.Method = WebRequestMethods.Ftp.MakeDirectory;
            SetFtpRequestSettings(request);

            try
            {
                using (WebResponse response = GetFtpRequestResponse(request))
                { }

                return true;
            }
            catch (WebException ex)
            {
                // Any 550 reply to MKD yields false, whatever its cause. The authentication
                // WebException from GetFtpRequestResponse has no Response, so it is rethrown here.
                if (ex.Response != null && ((FtpWebResponse)ex.Response).StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                    return false;
                throw;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Downloads a remote file from the FTP server to local.
        /// </summary>
        /// <param name="sourceFtpPath">The source FTP path.</param>
        /// <param name="destFilePath">Local destination path.</param>
        /// <returns>
        ///     <c>true</c> if the file could be written. 
        ///     <c>false</c> if the file doesn't exists.
        /// </returns>
        public bool DownloadFile(Uri sourceFtpPath, string destFilePath, CancellationToken cancellation = default)
        {
            // Both arguments are checked before any request is made; an empty destination path
            // also gives ArgumentNullException.
            if (sourceFtpPath == null)
                throw new ArgumentNullException(nameof(sourceFtpPath));

            if (string.IsNullOrEmpty(destFilePath))
                throw new ArgumentNullException(nameof(destFilePath));

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(sourceFtpPath);
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            SetFtpRequestSettings(request);

            try
            {
                // The local file is only opened once the server has answered, and Create truncates
                // an older and longer local file before the download is written.
                using (WebResponse response = GetFtpRequestResponse(request))
                using (Stream ftpStream = response.GetResponseStream())
                using (FileStream fileStream = new FileStream(destFilePath, FileMode.Create, FileAccess.Write))
                using (cancellation.Register(() => { request.Abort(); ftpStream.Close(); }, true))
                {
                    // Copies with a 271360-byte buffer. A cancellation aborts the request and
                    // closes the FTP stream, which makes this copy fail, and the catch blocks
                    // below then turn that failure into OperationCanceledException.
                    ftpStream.CopyTo(fileStream, 271360);
                    return true;
                }
            }
            catch (WebException ex)
            {
                // Checked first so that a failure caused by the abort reports cancellation instead
                // of a WebException.
                cancellation.ThrowIfCancellationRequested();
                FtpWebResponse? response = ex.Response as FtpWebResponse;
                // A 550 is thrown by GetFtpRequestResponse before the local FileStream is opened,
                // so this false return leaves no new local file.
                if (response != null && response.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                    return false; // Remote file doesn't exists

                throw; // Rethrow all other problems
            }
            catch (Exception)
            {
                // Local file errors and stream errors caused by the abort get the same
                // cancellation check.
                cancellation.ThrowIfCancellationRequested();
                throw; // Rethrow all other problems
            }
        }

        /// <summary>
        /// Uploads a local file to the remote FTP server
        /// </summary>
        /// <param name="sourceFile">The source file.</param>
        /// <param name="destFtpPath">The destination FTP path.</param>
        /// <param name="canOverride">
        /// if set to <c>true</c> the FTP file will be overridden if it exists.
        /// </param>
        public void UploadFile(string sourceFile, Uri destFtpPath, bool canOverride, CancellationToken cancellation = default)
        {
            // An empty source or a null target returns silently without an error.
            if (string.IsNullOrEmpty(sourceFile) || destFtpPath == null)
                return;

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(destFtpPath);
            request.Method = WebRequestMethods.Ftp.UploadFile;
            SetFtpRequestSettings(request);

            try
            {
                // The local file is opened before GetRequestStream sends the upload, so a missing
                // local file fails before anything reaches the server.
                using (FileStream fileStream = new FileStream(sourceFile, FileMode.Open, FileAccess.Read))
                using (Stream ftpStream = request.GetRequestStream())
                using (cancellation.Register(() => { request.Abort(); ftpStream.Close(); }, true))
                {
                    { fileStream.CopyTo(ftpStream, 271360); }
                }
            }
            catch (WebException ex)
            {
                cancellation.ThrowIfCancellationRequested();
                /* Directory not exists error */
                if (ex.Response != null && ((FtpWebResponse)ex.Response).StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable
                    && canOverride)
                {
                    // With canOverride, a 550 is taken to mean the remote file blocks the write:
                    // it is deleted and the upload is retried once with canOverride false, so a
                    // second 550 is rethrown and the recursion stops. canOverride only controls
                    // this retry.
                    DeleteFile(destFtpPath);
                    UploadFile(sourceFile, destFtpPath, false, cancellation);
                    return;
                }

                throw;
            }
            catch (Exception)
            {
                cancellation.ThrowIfCancellationRequested();
                throw;
            }
        }

        /// <summary>
        /// Returns true on every normal return; a refused DELE propagates as an exception from
        /// GetFtpRequestResponse. The server's status text goes to the console.
        /// </summary>
        public bool DeleteFile(Uri ftpFilepath)
        {
            // A null path counts as deleted.
            if (ftpFilepath == null)
                return true;

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpFilepath);
            request.Method = WebRequestMethods.Ftp.DeleteFile;
            SetFtpRequestSettings(request);

            using (FtpWebResponse? response = GetFtpRequestResponse(request) as FtpWebResponse)
            {
                Console.WriteLine(response?.StatusDescription);
                return true;
            }
        }

        public bool DeleteDirectory(Uri ftpDirectory)
        {
            if (ftpDirectory == null)
                return true;

            string[] files = ListDirectory(ftpDirectory);
            Uri baseUri = ftpDirectory.AbsoluteUri.EndsWith("/") ? ftpDirectory : new Uri(ftpDirectory.AbsoluteUri + "/");

            foreach (var file in files)
            {
                Uri fullPath = new Uri(baseUri, file);
                try
                {
                    // Each entry is first treated as a directory. If that throws, for example
                    // because RMD refuses a plain file, the error is dropped and the entry is
                    // deleted as a file. Because DeleteDirectory returns true whenever it doesn't
                    // throw, a successful recursion skips the file deletion.
                    if (DeleteDirectory(fullPath))
                        continue;
                }
                catch { }
                DeleteFile(fullPath);
            }

            // RMD is sent only after the contents have been removed.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpDirectory);
            request.Method = WebRequestMethods.Ftp.RemoveDirectory;
            SetFtpRequestSettings(request);

            // The response is fetched outside the try, so a refused RMD propagates, and a
            // recursive caller then falls back to DeleteFile.
            var  response = GetFtpRequestResponse(request) as FtpWebResponse;
            try
            {
                Console.WriteLine(response?.StatusDescription);
                return true;
            }
            finally
            {
                response?.Dispose();
            }
        }

        /// <summary>
        /// Lists the content of a specific remote directory.
        /// </summary>
        /// <param name="ftpPath">The FTP path.</param>
        /// <returns>
        /// List of the directorie's content.
        /// </returns>
        public string[] ListDirectory(Uri ftpPath)
        {
            // A null path yields an empty array instead of an exception.
            if (ftpPath == null)
                return new string[0];
            /* Create an FTP Request */
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpPath.AbsoluteUri);
            request.Method = WebRequestMethods.Ftp.ListDirectory;
            SetFtpRequestSettings(request);

            using (var response = GetFtpRequestResponse(request))
            {
                using (Stream resstream = response.GetResponseStream())
                using (StreamReader reader = new StreamReader(resstream))
                {
                    List<string> files = new List<string>();

                    string? line;
                    // Reads until ReadLine returns null. Blank lines, "." and ".." are skipped;
                    // the entries returned are the raw NLST lines.
                    do
                    {
                        line = reader.ReadLine();
                        if (!string.IsNullOrEmpty(line) && line != "." && line != "..")
                        {
                            Uri checkUri = new Uri(ftpPath, line);
                            if (checkUri == ftpPath)
                                continue;

                            files.Add(line);
                        }
                    }
                    while (line != null);

                    return files.ToArray();
                }
            }
        }

        /// <summary>
        /// Gets the modify date (UTC) of a remote file.
        /// </summary>
        public DateTime GetModifyDate(Uri ftpPath)
        {
            if (ftpPath == null)
                throw new ArgumentException(nameof(ftpPath));

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpPath);
            // MDTM asks for the remote modification time.
            request.Method = WebRequestMethods.Ftp.GetDateTimestamp;
            SetFtpRequestSettings(request);

            // LastModified is converted with ToUniversalTime, so the caller always receives UTC.
            using (FtpWebResponse response = (FtpWebResponse)GetFtpRequestResponse(request))
                return response.LastModified.ToUniversalTime();
        }

        /// <summary>
        /// Gets the size of a remote file; -1 if the file doesn't exist.
        /// </summary>
        public long GetFileSize(Uri ftpPath)
        {
            if (ftpPath == null)
                throw new ArgumentNullException(nameof(ftpPath));

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpPath);
            request.Method = WebRequestMethods.Ftp.GetFileSize;
            SetFtpRequestSettings(request);

            try
            {
                // The size comes from the ContentLength of the SIZE reply.
                using (WebResponse response = GetFtpRequestResponse(request))
                    return response.ContentLength;
            }
            catch (WebException ex) when ((ex.Response as FtpWebResponse)?.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
            {
                // 550 also refuses SIZE in ASCII mode, in which Mono's FtpWebRequest asks it (no "TYPE I"
                // before it): the file is then read in binary mode and counted; -1 if it doesn't exist.
                string copy = Path.GetTempFileName();
                try
                {
                    // GetTempFileName creates an empty local file, and the download overwrites it.
                    // If DownloadFile returns false on its own 550, the result is -1. The finally
                    // block removes the temporary file whether the download succeeded or threw.
                    return DownloadFile(ftpPath, copy) ? new FileInfo(copy).Length : -1;
                }
                finally
                {
                    File.Delete(copy);
                }
            }
        }

        #endregion -------------------------------------------------------------
        #region -----------------------------------------------------------------
        /*-----------------    Protected Methodes      -------------------*/

        protected NetworkCredential GetFtpCredential()
        {
            lock (ftpLoginLock)
            {
                // The credential is built under the lock and rebuilt when Username or Password
                // have changed.
                if (ftpLoginCredential == null
                    || ftpLoginCredential.UserName != (Username ?? "")
                    || ftpLoginCredential.Password != (_password ?? ""))
                    ftpLoginCredential = new NetworkCredential(Username, _password ?? "");
            }
            // The reference is returned after the lock is released; each caller assigns it to a
            // request straight away.
            return ftpLoginCredential;
        }

        /// <summary>
        /// Applied to every request right after it is created; callers that need other values
        /// (Disconnect) set them afterwards. A null request is ignored.
        /// </summary>
        private void SetFtpRequestSettings(FtpWebRequest? request)
        {
            if (request == null)
                return;

            request.Credentials = GetFtpCredential();
            // Lets consecutive requests reuse the control connection; Disconnect is the only
            // caller that turns this off.
            request.KeepAlive = true;
            // 20000 ms, after which the request fails with a timeout WebException.
            request.Timeout = 20000;
            request.UsePassive = UsePassive;
        }

        #endregion -------------------------------------------------------------
        #region -----------------------------------------------------------------
        /*-----------------     Private Methodes      -------------------*/

        public void Dispose()
        {
    
        }



        /// <summary>
        /// Every request's response passes through here, so all operations get the same translation
        /// of two failure kinds into messages from ErrorStrings.
        /// </summary>
        private WebResponse GetFtpRequestResponse(FtpWebRequest request)
        {
            try
            {
                return request.GetResponse();
            }
            catch (WebException ex)
            {
                FtpWebResponse? response = ex.Response as FtpWebResponse;
                if (response != null)
                {
                    // A 530 reply is replaced by a WebException that carries only the message. Its
                    // Response is null, so status checks in the callers no longer see it.
                    if (response.StatusCode == FtpStatusCode.NotLoggedIn)
                        throw new WebException(ErrorStrings.FTP_AUTHENTIFICATION_FAILED);
                }

                // A connect failure keeps its status and response and changes only the message.
                if (ex.Status == WebExceptionStatus.ConnectFailure)
                    throw new WebException(ErrorStrings.FTP_CONNECTION_FAILED, null, ex.Status, ex.Response);

                // Any other error, including 550, is rethrown unchanged so that callers can check
                // its status code.
                throw;
            }
        }
        #endregion
    }
}

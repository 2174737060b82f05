/*
 * Provides remote file operations over SFTP using SSH.NET's SftpClient. Unlike the FTP class, it
 * keeps one client open. Connect builds and connects the client from the Uri's host and port and
 * the credentials parsed from its user info; Disconnect drops it, and both run under the same
 * lock. Every remote operation goes through ExecuteSftpCommand, which connects on demand, runs an
 * action on the client and reconnects once when the session has closed. It also turns SSH.NET's
 * missing-path exception into FileNotFoundException, which DownloadFile and CreateDirectory catch.
 */
using System.Net.Sockets;
using Path = System.IO.Path;
using Renci.SshNet;
using Renci.SshNet.Common;
using Renci.SshNet.Sftp;
using LANNELIO.Database.Properties;

namespace LANNELIO.Database
{
    public class SftpConnection : FtpBase, IDisposable
    {
        /// <summary>
        /// Actions passed to ExecuteSftpCommand receive the connected client, and may be run twice
        /// if the session drops.
        /// </summary>
        protected delegate void SftpAction(SftpClient sftp);
        /// <summary>
        /// Serializes Connect and Disconnect; the other members don't take this lock.
        /// </summary>
        private readonly object lockDisConnect = new object();
        /// <summary>
        /// Set by Connect and cleared by Disconnect; null means ExecuteSftpCommand must connect
        /// before running an action.
        /// </summary>
        private SftpClient? sftpClient;
        private string? _password;
        #region -----------------------------------------------------------------
        /*-----------------       Propeties         -------------------*/

        public string Host => Uri.Host;

        public int Port => Uri.Port;

        public string? Username { get; set; }

        public string? Password { set => _password = value; }

        public bool IsPasswordDefined => _password != null;

        public string AbsolutePath => Uri.LocalPath ?? "";

        public Uri Uri { get; }

        /// <summary>
        /// An upload is aborted when no progress callback has arrived within this span; the default
        /// is 5 s.
        /// </summary>
        public TimeSpan TransferTimeoutTime { get; set; } = TimeSpan.FromSeconds(5);
        /// <summary>
        /// If set to <c>true</c> the ignore the "already exists" request since that
        /// we know that the directory probably not exists.
        /// </summary>
        public static bool IgnoreDirectoryAlreadyExistsRequest { get; set; }

        /// <summary>
        /// True only while a client exists and reports itself connected.
        /// </summary>
        public bool IsConnected => sftpClient != null && sftpClient.IsConnected;

        #endregion -----------------------------------------------------------------

        #region -----------------------------------------------------------------
        /*-----------------    Public Methodes      -------------------*/
        /// <summary>
        /// Initializes a new instance of the <see cref="SftpConnection"/> class.
        /// </summary>
        /// <param name="ftpPath">The FTP path.</param>
        public SftpConnection(Uri? ftpPath)
        {
            string? host;
            int port;
            string? username, password, absolutPath;
            // Only the user name and password from the URL are kept; host, port and path are read
            // from Uri later.
            FtpHelper.GetInfoFromUrl(ftpPath, out host, out port,
                                     out username, out password,
                                     out absolutPath);

            this.Uri = ftpPath ?? new Uri("");
            this.Username = username ?? "";
            this.Password = password;
        }

        public void Connect()
        {
            try
            {
                lock (lockDisConnect)
                {
                    // This exception is caught by the handler below and replaced by the
                    // ErrorStrings authentication message, so callers never see "No username
                    // defined".
                    if (string.IsNullOrEmpty(Username))
                        throw new SshAuthenticationException("No username defined");
                    
                    // Create a new SftpClient
                    if (Port > 0)
                        sftpClient = new SftpClient(Host, Port, Username, _password ?? "");
                    else
                        sftpClient = new SftpClient(Host, Username, _password ?? "");

                    // Each Connect builds a new client, so this setting and the credentials are
                    // taken from the current property values.
                    sftpClient.KeepAliveInterval = TimeSpan.FromMinutes(15);
                    sftpClient.Connect();
                
                }
            }

            // Authentification failed
            catch (SshAuthenticationException ex)
            {
                // Clears the half-built client so that the next ConnectIfNeeded starts over. The
                // replacement exception carries no inner exception.
                Disconnect();
                throw new SshAuthenticationException(ErrorStrings.FTP_AUTHENTIFICATION_FAILED);
            }
            // Connection failed
            catch (SocketException ex)
            {
                Disconnect();

                // Only an unknown host becomes a plain Exception with the not-reachable message;
                // other socket errors are rethrown unchanged.
                if (ex.SocketErrorCode == SocketError.HostNotFound)
                    throw new Exception(ErrorStrings.FTP_NOT_REACHABLE);
                throw;
            }
            catch
            {
                Disconnect();
                throw;
            }
        }

        public void Disconnect()
        {
            lock (lockDisConnect)
            {
                if (sftpClient == null)
                    return;

                // The client is dropped after disconnecting, so IsConnected reports false and the
                // next command builds a new client.
                sftpClient.Disconnect();
                sftpClient = null;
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

            // "/data/new/" becomes "/data/new"; the root "/" becomes "" and returns true without
            // contacting the server.
            string? relativePath = ftpDirectoryPath.LocalPath?.TrimEnd('/', '\\');
            if (string.IsNullOrEmpty(relativePath))
                return true;
            try
            {
                bool created = false;
                ExecuteSftpCommand((SftpClient sftp) =>
                {
                    // When the static flag is set, the Exists round trip is skipped, and an
                    // existing directory then shows up as an SshException handled below.
                    if (!IgnoreDirectoryAlreadyExistsRequest 
                        && sftp.Exists(relativePath))
                        return;
                    sftp.CreateDirectory(relativePath);
                    created = true;
                });
                // False here means Exists found the directory already present.
                return created;
            }
            catch (SftpPathNotFoundException ex)
            {
                if (ex.Message == "No such file")
                    throw new Exception(string.Format(ErrorStrings.FTP_DIRECTORY_NOT_EXISTS,
                                                      "\"" + Path.GetDirectoryName(ftpDirectoryPath.LocalPath) + "\""));
                throw new Exception(ErrorStrings.FAILED_TO_CREATE_FTP_DIRECTORY + ": " + ex.Message);
            }
            catch (SshException ex)
            {
                // Directory already exists?
                if (ex.Message == "Failure")
                    return false;
                // Directory already exists?
                if (ex.Message == "failure: mkdir file exists")
                    return false;
                // Directory already exists?
                if (ex.Message != null
                    && ex.Message.Contains("exist", StringComparison.InvariantCultureIgnoreCase))
                    return false;

                // Only SshException messages that don't match the "Failure" or "exist" checks
                // above reach this line; they are wrapped in a plain Exception with the
                // ErrorStrings prefix.
                throw new Exception(ErrorStrings.FAILED_TO_CREATE_FTP_DIRECTORY + ": " + ex.Message);
            }
            catch (FileNotFoundException ex)
            {
                // "No such file"...
                Logger.Log(ex, $"Failed to create directory {ftpDirectoryPath}.");
                // A FileNotFoundException from ExecuteSftpCommand is taken to mean a missing
                // parent. For "/a/b/c" with "/a" missing, the recursion creates "/a", then "/a/b",
                // and then retries "/a/b/c".
                if (!String.IsNullOrWhiteSpace(relativePath))
                {
                    string? parentDirectory = Path.GetDirectoryName(relativePath)?.TrimEnd('/', '\\');
                    if (!string.IsNullOrEmpty(parentDirectory))
                    {
                        try
                        {
                            // The parent path is absolute, so it replaces the Uri's path. This
                            // directory is retried only when the parent call returns true. Errors
                            // from either call are swallowed and end in the exception below.
                            if (CreateDirectory(new Uri(ftpDirectoryPath, parentDirectory)))
                                return CreateDirectory(ftpDirectoryPath);
                        }
                        catch { }
                    }
                }
                throw new Exception(ErrorStrings.FAILED_TO_CREATE_FTP_DIRECTORY + ": " + ex.Message);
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
            // Each attempt writes from the start and cuts the local file to the downloaded length,
            // so an older and longer local file keeps no trailing bytes, and a missing remote file
            // leaves it as it was. The cancellation token is not used in this method.
            using (FileStream fileStream = new FileStream(destFilePath, FileMode.OpenOrCreate))
            {
                try
                {
                    // ExecuteSftpCommand may run this action a second time after a reconnect,
                    // which is why the position is reset inside it.
                    ExecuteSftpCommand((SftpClient sftp) =>
                    {
                        fileStream.Position = 0;
                        sftp.DownloadFile(sourceFtpPath.LocalPath,
                                          fileStream);
                        // If a 300-byte local file receives a 100-byte download, the position ends
                        // at 100 and the file is cut to 100 bytes.
                        fileStream.SetLength(fileStream.Position);
                    });
                    return true;
                }
                catch (FileNotFoundException)
                {
                    // ExecuteSftpCommand rethrows a missing remote path as FileNotFoundException.
                    return false;
                }
                catch
                {
                    throw;
                }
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
            // An empty source or a null target returns silently, as in the FTP class.
            if (string.IsNullOrEmpty(sourceFile) || destFtpPath == null)
                return;

            using (FileStream stream = new FileStream(sourceFile, FileMode.Open))
            {
                ExecuteSftpCommand((SftpClient sftp) =>
                {
                    // The action may be rerun after a reconnect, so the upload always starts from
                    // the first byte.
                    stream.Position = 0;
                    IAsyncResult? handle = null;
                    try
                    {
                        // Starting at MaxValue keeps the timeout check below from firing until the
                        // first progress callback sets a real time. An upload that never reports
                        // progress is not timed out by this loop.
                        DateTime lastProgressTime = DateTime.MaxValue;
                        handle = sftp.BeginUploadFile(stream,
                                                              destFtpPath.LocalPath,
                                                              canOverride, null, null,
                                                              (transferredBytes) => lastProgressTime = DateTime.Now);
                        while (!handle.IsCompleted)
                        {
                            // Waits 20 ms per pass, so the cancellation and timeout checks run
                            // about that often.
                            if (handle.AsyncWaitHandle.WaitOne(20))
                                break;

                            if ((cancellation.IsCancellationRequested)
                                && !handle.IsCompleted)
                            {
                                // Closing the local stream stops the upload from reading further.
                                // EndUploadFile below then finishes it, and any error from that is
                                // swallowed by the cancellation check in the catch.
                                stream.Close();
                                break;
                            }

                            // With the 5 s default, a last callback at t and a check at t+6 s
                            // throws. The catch below ends the upload, then rethrows unless
                            // cancellation was requested.
                            if (DateTime.Now - lastProgressTime > TransferTimeoutTime)
                            {
                                Logger.Log("Timeout during upload file \"" + Path.GetFileName(sourceFile) + "\".");
                                stream.Close();
                                throw new TimeoutException(ErrorStrings.TIMEOUT_UPLOAD);
                            }
                        }
                        sftp.EndUploadFile(handle);
                    }
                    catch (Exception ex)
                    {
                        // Ends an upload that was started but not yet ended, so its operation is
                        // completed. Its own error is ignored because the original exception is
                        // what gets rethrown.
                        var sftRResult = handle as SftpUploadAsyncResult;
                        if (sftRResult != null && !sftRResult.EndInvokeCalled)
                        {
                            try
                            {
                                sftp.EndUploadFile(handle);
                            }
                            catch (Exception exIgnore) { } 
                        }

                        // A cancelled upload returns to the caller without an exception, even when
                        // the error was a timeout.
                        if (cancellation.IsCancellationRequested)
                            return;

                        // Passes through ExecuteSftpCommand, which retries the whole action once
                        // if the session was closed.
                        throw;
                    }
                });
            }
        }

        /// <summary>
        /// Returns true on every normal return; a missing remote file comes back as
        /// FileNotFoundException from ExecuteSftpCommand.
        /// </summary>
        public bool DeleteFile(Uri ftpFilepath)
        {
            // A plain file is removed directly, without a directory listing.
            ExecuteSftpCommand((SftpClient sftp) =>
            {
                sftp.DeleteFile(ftpFilepath.LocalPath);
            });
            return true;
        }

        public bool DeleteDirectory(Uri ftpDirectory)
        {
            return DeleteDirectory(ftpDirectory.LocalPath);
        }

        /// <summary>
        /// Deletes depth-first: subdirectories recursively, files one at a time, then the directory
        /// itself. Each removal is its own ExecuteSftpCommand call, so a reconnect repeats only one
        /// step.
        /// </summary>
        private bool DeleteDirectory(string directory)
        {
            var files = ListDirectory(directory);
            foreach (var file in files)
            {
                if (file.IsDirectory)
                {
                    DeleteDirectory(file.FullName);
                    continue;
                }
                    
                ExecuteSftpCommand((SftpClient sftp) =>
                {
                    sftp.DeleteFile(file.FullName);
                });
            }

            ExecuteSftpCommand((SftpClient sftp) =>
            {
                sftp.Delete(directory);
            });
            return true;
        }

        /// <summary>
        /// Returns the entries as ISftpFile, so the recursion can use IsDirectory and FullName.
        /// Nameless entries, "." and ".." are dropped, and a null listing gives an empty array.
        /// </summary>
        private ISftpFile[] ListDirectory(string path)
        {
            ISftpFile[]? fileList = null;
            ExecuteSftpCommand((SftpClient sftp) =>
            {
                var directory = sftp.ListDirectory(path, null);
                if (directory != null)
                    fileList = directory.Where(d => !string.IsNullOrEmpty(d.Name)
                                                    && d.Name != "." && d.Name != "..")
                                        .ToArray();
            });
            return fileList ?? new ISftpFile[0];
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


            // Returns each entry's FullName, the full remote path. Nameless entries are not
            // filtered here, unlike in the private overload.
            string[]? fileList = null;
            ExecuteSftpCommand((SftpClient sftp) =>
            {
                var directory = sftp.ListDirectory(ftpPath.LocalPath, null);
                if (directory != null)
                    fileList = directory.Where(d => d.Name != "." && d.Name != "..")
                                        .Select(f => f.FullName)
                                        .ToArray();
            });
            return fileList ?? new string[0];
        }

        public DateTime GetModifyDate(Uri ftpPath)
        {

            if (ftpPath == null)
                throw new ArgumentException(nameof(ftpPath));

            // Only read if the action didn't run; a missing path throws FileNotFoundException from
            // ExecuteSftpCommand instead.
            DateTime timestamp = DateTime.MinValue;
            ExecuteSftpCommand((SftpClient sftp) =>
            {
                // SSH.NET gives the time directly in UTC, matching the UTC value the FTP class
                // returns.
                timestamp = sftp.GetLastWriteTimeUtc(ftpPath.LocalPath);
            });
            return timestamp;
        }

        public long GetFileSize(Uri ftpPath)
        {

            if (ftpPath == null)
                throw new ArgumentNullException(nameof(ftpPath));

            // Stays -1 when the path is missing or no attributes are returned.
            long fileSize = -1;
            ExecuteSftpCommand((SftpClient sftp) =>
            {
                try
                {
                    var attributes = sftp.GetAttributes(ftpPath.LocalPath);
                    // SftpPathNotFoundException is caught inside the action, before
                    // ExecuteSftpCommand would turn it into FileNotFoundException, so a missing
                    // file yields -1 instead of an exception.
                    if (attributes != null)
                        fileSize = attributes.Size;
                }
                catch (SftpPathNotFoundException)
                {
                    fileSize = -1;
                }
            });
            return fileSize;
        }
        #endregion -------------------------------------------------------------
        #region -----------------------------------------------------------------
        /*-----------------     Private Methodes      -------------------*/
        private bool ConnectIfNeeded()
        {
            // Connect throws on most failures; the returned state is checked once more by
            // ExecuteSftpCommand.
            if (sftpClient == null || !IsConnected)
                Connect();

            return IsConnected;
        }
        protected void ExecuteSftpCommand(SftpAction func)
        {
            // A null action does nothing and doesn't connect.
            if (func == null)
                return;
            // The first pass sets this to 1, and a retry after a closed session sets it to 2. The
            // check below needs a value under 2, so at most one reconnect happens.
            int reconnectTrys = 0;
            while (true)
            {
                reconnectTrys++;

                if (!ConnectIfNeeded())
                    throw new Exception(ErrorStrings.FTP_CONNECTION_FAILED);

                try
                {
                    // Guards against the client having been cleared between connecting and running
                    // the action.
                    func(sftpClient ?? throw new InvalidOperationException("No SFTP client specified."));
                }
                catch (InvalidOperationException ex)
                {
                    // Only this exact message triggers a retry. Disconnect clears the client so
                    // the next pass builds a new one.
                    if (ex.Message == "The session is not open." && reconnectTrys < 2)
                    {
                        Logger.Log(ex, "SFTP connection error.");
                        Disconnect();
                        continue; // try again to connect
                    }
                    throw;
                }
                catch (SftpPathNotFoundException)
                {
                    // The missing-path exception becomes a FileNotFoundException without a
                    // message, which DownloadFile and CreateDirectory catch by type.
                    throw new FileNotFoundException();
                }
                // Leaves the loop after the action has completed once.
                break;

            }
        }



        /// <summary>
        /// A second call does nothing, since Disconnect returns early once the client is null.
        /// </summary>
        public void Dispose()
        {
            this.Disconnect();
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.Json;
using System.Threading;
using LANNELIO.Devices.FwUpdate.Properties;
using Cmd = LANNELIO.Devices.PacketType;

namespace LANNELIO.Devices.FwUpdate
{
    /// <summary>
    /// Firmware update of one BSM device over its BSM connection (part 008): logs in to the update
    /// service of the device image, closes and starts the device application, sends an update file,
    /// makes, lists, restores and deletes backups, and reads and writes files on the device.
    /// An update file (.bsm, .bsm2 for the BSM2 image) is a zip archive with the application files
    /// and an entry VERSION that holds the firmware version.
    /// The statics find the firmware files for a device in the firmware folder (Settings
    /// FirmwareDirectory) and search the network for the BSM port of a device.
    /// </summary>
    public class BsmFwController
    {
        /// <summary>
        /// Packet types of the update service that PacketType has no code for. The device answers
        /// them, and UPDATE_FIRMWARE, START_BACKUP and LIST_BACKUPS, only after LOGIN.
        /// </summary>
        public static class FwPacketType
        {
            public const uint LOGIN = 205;              // Command: "user\npassword" (UTF-8)
            public const uint IS_APP_RUNNING = 206;     // Query: bool, whether the device application runs (RESTART_APP starts it)
            public const uint CLOSE_APP = 207;          // Command: closes the device application
            public const uint RESTORE_BACKUP = 208;     // Command: name of the backup; UPDATE_STATUS_CHANGED events follow
            public const uint DELETE_BACKUP = 209;      // Command: name of the backup
            public const uint GET_IMAGE_NAME = 210;     // Query: name of the device image, e.g. BSM or BSM2
            public const uint GET_IMAGE_VERSION = 211;  // Query: version of the device image
            public const uint FILE_EXISTS = 212;        // Query: path on the device -> bool
            public const uint GET_FILE = 213;           // Query: path on the device -> content
        }

        public const string VERSION_ENTRY = "VERSION";
        private const string PING_REPLY = "TCP_CONNECTED_";
        private const int CONNECT_TIMEOUT = 5000;
        private const int SEARCH_TIME = 2000;
        private const int UPDATE_TIMEOUT = 60000;

        private static readonly object searchLock = new object();
        private static UdpClient? broadcastListener;

        private readonly SecureString username;
        private readonly SecureString password;
        private TestBsmDevice? device;
        private ProgressInfo? currentProgress;

        /// <summary>
        /// Raised when a search for a device on the network starts and when it ends.
        /// </summary>
        public static event NetworkDeviceSearchChangeEventHandler? DeviceSearchChange;

        /// <summary>
        /// True while the UDP listener of a device search is open.
        /// </summary>
        public static bool Running => broadcastListener != null;

        /// <summary>
        /// "host" (the BSM port is searched on the network) or "host:port".
        /// </summary>
        public string Address { get; }

        public bool IsConnected => device != null && device.IsConnected;

        private TestBsmDevice Device => device != null && device.IsConnected ? device : throw new Exception(ErrorStrings.NO_ACTIVE_CONNECTION);

        public BsmFwController(string address, SecureString username, SecureString password)
        {
            Address = address;
            this.username = username;
            this.password = password;
        }

        #region connection

        /// <summary>
        /// Connects and logs in unless connected; a refused login closes the connection again.
        /// </summary>
        public void ConnectIfNeeded()
        {
            if (IsConnected)
                return;

            var bsm = new TestBsmDevice(new EthernetDeviceDescriptor("BSM", Address, ResolveEndpoint(Address)));
            bsm.Connect(CancellationToken.None, CONNECT_TIMEOUT);
            try
            {
                var login = GetStringFromSecureString(username) + "\n" + GetStringFromSecureString(password);
                bsm.SendCommand(FwPacketType.LOGIN, Encoding.UTF8.GetBytes(login));
            }
            catch
            {
                bsm.Disconnect();
                throw;
            }
            bsm.PacketReceived += OnPacketReceived;
            device?.Disconnect();
            device = bsm;
        }

        private static IPEndPoint ResolveEndpoint(string address)
        {
            var parts = (address ?? "").Trim().Split(':');
            var ip = IPAddress.TryParse(parts[0], out var parsed) ? parsed
                : Dns.GetHostAddresses(parts[0]).First(a => a.AddressFamily == AddressFamily.InterNetwork);
            return parts.Length == 2 && int.TryParse(parts[1], out var port) ? new IPEndPoint(ip, port) : SearchDevice(ip);
        }

        /// <summary>
        /// Finds the BSM port of the device at the address: the discovery request of BsmListener
        /// goes to the address at the discovery port of the BSM settings, and the answer
        /// "product;serial number;firmware;hardware;TCP port" names the port.
        /// </summary>
        private static IPEndPoint SearchDevice(IPAddress address)
        {
            lock (searchLock)
            {
                var udp = new UdpClient(0) { EnableBroadcast = true };
                broadcastListener = udp;
                DeviceSearchChange?.Invoke(null, new NetworkDeviceSearchChangedEventArgs(true));
                try
                {
                    var request = new StreamPacket(Cmd.GET_DEVICE_TYPE, EPacketStatus.OK).Serialize();
                    udp.Send(request, request.Length, new IPEndPoint(address, Bsm.Properties.Settings.Default.BsmDiscoveryPort));
                    var end = DateTime.Now.AddMilliseconds(SEARCH_TIME);
                    for (var left = SEARCH_TIME; left > 0; left = (int)(end - DateTime.Now).TotalMilliseconds)
                    {
                        udp.Client.ReceiveTimeout = left;
                        IPEndPoint? sender = null;
                        var answer = StreamPacket.Deserialize(udp.Receive(ref sender), 0);
                        var fields = Encoding.ASCII.GetString(answer.Data).Split(';');
                        if (answer.Type == Cmd.GET_DEVICE_TYPE && sender.Address.Equals(address) && fields.Length >= 5 && int.TryParse(fields[4], out var port))
                            return new IPEndPoint(address, port);
                    }
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    // No answer in time, nothing listens there, or the search was stopped.
                }
                finally
                {
                    StopBroadcastListener();
                }
                throw new Exception(string.Format(ErrorStrings.DEVICE_NOT_FOUND, address));
            }
        }

        public static void StopBroadcastListener()
        {
            var udp = Interlocked.Exchange(ref broadcastListener, null);
            if (udp == null)
                return;
            udp.Close();
            DeviceSearchChange?.Invoke(null, new NetworkDeviceSearchChangedEventArgs(false));
        }

        /// <summary>
        /// UPDATE_STATUS_CHANGED carries {"progress": percent of the device's work, "text": step}.
        /// </summary>
        private void OnPacketReceived(object sender, PacketEventArgs e)
        {
            if (e.Packet.Type != Cmd.UPDATE_STATUS_CHANGED)
                return;
            e.Handled = true;
            using var status = JsonDocument.Parse(e.Packet.Data);
            currentProgress?.AddProgress(status.RootElement.GetProperty("text").GetString(), 10 + status.RootElement.GetProperty("progress").GetInt32() * 8 / 10);
        }

        #endregion

        #region device application and firmware

        public bool IsBsmAppRunning() => Device.SendCommand<bool>(FwPacketType.IS_APP_RUNNING);

        public void StartBsmApp()
        {
            if (!IsBsmAppRunning())
                Device.SendCommand(Cmd.RESTART_APP);
        }

        public void CloseBsmApp() => Device.SendCommand(FwPacketType.CLOSE_APP);

        /// <summary>
        /// The firmware version of the device application, as the PING reply tells it.
        /// </summary>
        public Version? ReadFwVersion()
        {
            var reply = Device.SendCommand<string>(Cmd.PING);
            return reply.StartsWith(PING_REPLY) && Version.TryParse(reply.Substring(PING_REPLY.Length), out var version) ? version : null;
        }

        public Version? ReadImageVersion() => Version.TryParse(Device.SendCommand<string>(FwPacketType.GET_IMAGE_VERSION), out var version) ? version : null;

        public string? ReadImageName() => Device.SendCommand<string>(FwPacketType.GET_IMAGE_NAME);

        /// <summary>
        /// Closes the device application, sends the update file and starts the application with
        /// the new firmware. The application stays closed when the device refuses the update.
        /// </summary>
        public void UpdateFirmware(string updatefile, ProgressInfo? progressInfo = null)
        {
            if (GetUpdateFileVersion(updatefile) == null)
                throw new InvalidDataException(string.Format(ErrorStrings.INVALID_UPDATE_FILE, Path.GetFileName(updatefile)));

            progressInfo?.AddProgress(Strings.ClosingApplication, 5);
            CloseBsmApp();
            progressInfo?.AddProgress(Strings.SendingUpdate, 10);
            RunWithProgress(Cmd.UPDATE_FIRMWARE, new TransferFile(updatefile).getTransferFileBytes(), progressInfo);
            progressInfo?.AddProgress(Strings.StartingApplication, 95);
            StartBsmApp();
            progressInfo?.AddProgress(Strings.StartingApplication, 100);
        }

        private void RunWithProgress(Cmd type, byte[] data, ProgressInfo? progressInfo)
        {
            currentProgress = progressInfo;
            try
            {
                Device.SendCommand(type, data, UPDATE_TIMEOUT);
            }
            finally
            {
                currentProgress = null;
            }
        }

        #endregion

        #region backups

        /// <returns>The name of the new backup.</returns>
        public string CreateBackup(ProgressInfo? progressInfo)
        {
            progressInfo?.AddProgress(Strings.CreatingBackup);
            return Device.SendCommand<string>(Cmd.START_BACKUP, null, UPDATE_TIMEOUT);
        }

        /// <summary>
        /// The device answers {"date": [names of the backups]}.
        /// </summary>
        public string[] ListBackups()
        {
            using var backups = JsonDocument.Parse(Device.SendCommand<byte[]>(Cmd.LIST_BACKUPS));
            return backups.RootElement.GetProperty("date").EnumerateArray().Select(b => b.GetString()).ToArray();
        }

        public void RestoreBackup(string backupName, ProgressInfo? progressInfo = null)
        {
            progressInfo?.AddProgress(string.Format(Strings.RestoringBackup, backupName), 5);
            CloseBsmApp();
            RunWithProgress(FwPacketType.RESTORE_BACKUP, Encoding.UTF8.GetBytes(backupName), progressInfo);
            progressInfo?.AddProgress(Strings.StartingApplication, 95);
            StartBsmApp();
            progressInfo?.AddProgress(Strings.StartingApplication, 100);
        }

        public void DeleteBackup(string name) => Device.SendCommand(FwPacketType.DELETE_BACKUP, Encoding.UTF8.GetBytes(name));

        #endregion

        #region files

        public bool FileExists(string path) => Device.SendCommand<bool>(FwPacketType.FILE_EXISTS, Encoding.UTF8.GetBytes(path));

        public string ReadFile(string path) => Encoding.UTF8.GetString(Device.SendCommand<byte[]>(FwPacketType.GET_FILE, Encoding.UTF8.GetBytes(path)));

        /// <summary>
        /// Sent like TransferFile: Int32 length of the path, the UTF-8 path, then the content.
        /// </summary>
        public void WriteFile(string path, string content)
        {
            var name = Encoding.UTF8.GetBytes(path);
            Device.SendCommand(Cmd.SEND_FILE, BitConverter.GetBytes(name.Length).Concat(name).Concat(Encoding.UTF8.GetBytes(content ?? "")).ToArray(), UPDATE_TIMEOUT);
        }

        #endregion

        #region statics

        /// <summary>
        /// The version in the VERSION entry of an update file; null when the file is missing or is
        /// no update file.
        /// </summary>
        public static Version? GetUpdateFileVersion(string updatefile)
        {
            if (string.IsNullOrEmpty(updatefile) || !File.Exists(updatefile))
                return null;
            try
            {
                using var zip = ZipFile.OpenRead(updatefile);
                var entry = zip.GetEntry(VERSION_ENTRY);
                if (entry == null)
                    return null;
                using var reader = new StreamReader(entry.Open());
                return Version.TryParse(reader.ReadToEnd().Trim(), out var version) ? version : null;
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        /// <summary>
        /// Three fields, four in service mode, fewer when the version has fewer.
        /// </summary>
        public static string GetFormattedVersion(Version version)
        {
            if (version == null) return "";
            int mode = Program.ServiceMode ? 4 : 3;
            if (mode == 4 && version.Revision == -1) mode = 3;
            if (mode == 3 && version.Build == -1) mode = 2;
            return version.ToString(mode);
        }

        /// <summary>
        /// The newest firmware in the firmware folder for the device; null if there is none.
        /// </summary>
        public static FileFwInfoBsm? GetFirmwareByDevice(BaseBsmDevice.FWVersionInformation device)
        {
            return device == null ? null : GetAvailableFirmwareByDevice(device).FirstOrDefault();
        }

        /// <summary>
        /// The firmware files in the firmware folder for the product and hardware version of the
        /// device, newest first.
        /// </summary>
        public static List<FileFwInfoBsm> GetAvailableFirmwareByDevice(BaseBsmDevice.FWVersionInformation device)
        {
            var directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.FirmwareDirectory);
            if (device == null || !Directory.Exists(directory))
                return new List<FileFwInfoBsm>();
            return Directory.GetFiles(directory).Select(FileFwInfoBsm.FromFile)
                .Where(f => f != null && f.ProductType == device.ProductType && f.HwVersion == (device.HwVersion?.Major ?? 0))
                .OrderByDescending(f => f.Version).ToList();
        }

        public static SecureString GetSecureStringFromString(string text)
        {
            var secure = new SecureString();
            foreach (var c in text ?? "")
                secure.AppendChar(c);
            return secure;
        }

        public static string GetStringFromSecureString(SecureString secure)
        {
            return secure == null ? "" : new NetworkCredential(string.Empty, secure).Password;
        }

        #endregion
    }
}

// Stand-in for a BSM measuring device (see BsmDeviceServer.cs): the update service of the device
// image that the firmware update tool (part 010, BsmFwController) talks to over the same BSM
// connection: login, closing and starting the device application, firmware update from an update
// file (zip with an entry VERSION), backups and restore, files. Plain simulation: the "firmware"
// is the version the device reports in its PING reply and discovery answer.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using LANNELIO.Devices;

namespace BsmDeviceStandIn
{
    public partial class BsmDeviceServer
    {
        /// <summary>
        /// Codes of the update service, as BsmFwController (010) sends them.
        /// </summary>
        public static class UpdateService
        {
            public const uint LOGIN = 205;
            public const uint IS_APP_RUNNING = 206;
            public const uint CLOSE_APP = 207;
            public const uint RESTORE_BACKUP = 208;
            public const uint DELETE_BACKUP = 209;
            public const uint GET_IMAGE_NAME = 210;
            public const uint GET_IMAGE_VERSION = 211;
            public const uint FILE_EXISTS = 212;
            public const uint GET_FILE = 213;
        }

        public const string IMAGE_USER = "bsm";

        /// <summary>
        /// Login password of the image; the default is the text the program sends.
        /// </summary>
        public string Password { get; set; } = "<FW_IMAGE_PASSWORD>";
        public string ImageName { get; set; } = "BSM";
        public string ImageVersion { get; set; } = "2.4.0";
        public bool AppRunning { get; private set; } = true;

        /// <summary>
        /// Backups by name: firmware version and files at the time of the backup.
        /// </summary>
        public ConcurrentDictionary<string, KeyValuePair<string, Dictionary<string, byte[]>>> Backups { get; } =
            new ConcurrentDictionary<string, KeyValuePair<string, Dictionary<string, byte[]>>>();

        private readonly HashSet<Socket> loggedIn = new HashSet<Socket>();

        private static readonly uint[] loginNeeded =
        {
            PacketType.UPDATE_FIRMWARE, PacketType.START_BACKUP, PacketType.LIST_BACKUPS, UpdateService.IS_APP_RUNNING,
            UpdateService.CLOSE_APP, UpdateService.RESTORE_BACKUP, UpdateService.DELETE_BACKUP, UpdateService.GET_IMAGE_NAME,
            UpdateService.GET_IMAGE_VERSION, UpdateService.FILE_EXISTS, UpdateService.GET_FILE,
        };

        /// <returns>False for the packets of the measuring device.</returns>
        private bool HandleUpdateService(Socket client, uint type, byte[] d)
        {
            void Reply(byte[] data = null) => Send(client, type, EPacketStatus.OK, data);
            string Text() => Encoding.UTF8.GetString(d);

            bool isLoggedIn;
            lock (loggedIn)
                isLoggedIn = loggedIn.Contains(client);
            if (loginNeeded.Contains(type) && !isLoggedIn)
            {
                Fail(client, type, "Login required");
                return true;
            }

            switch (type)
            {
                case UpdateService.LOGIN:
                    if (Text() == IMAGE_USER + "\n" + Password)
                    {
                        lock (loggedIn)
                            loggedIn.Add(client);
                        Reply();
                    }
                    else
                        Fail(client, type, "Login failed");
                    return true;
                case UpdateService.IS_APP_RUNNING:
                    Reply(BitConverter.GetBytes(AppRunning));
                    return true;
                case UpdateService.CLOSE_APP:
                    AppRunning = false;
                    Reply();
                    return true;
                case PacketType.RESTART_APP:
                    AppRunning = true;
                    Reply();
                    return true;
                case UpdateService.GET_IMAGE_NAME:
                    Reply(Encoding.ASCII.GetBytes(ImageName));
                    return true;
                case UpdateService.GET_IMAGE_VERSION:
                    Reply(Encoding.ASCII.GetBytes(ImageVersion));
                    return true;
                case UpdateService.FILE_EXISTS:
                    Reply(BitConverter.GetBytes(ReceivedFiles.ContainsKey(Text())));
                    return true;
                case UpdateService.GET_FILE:
                    if (ReceivedFiles.TryGetValue(Text(), out var content))
                        Reply(content);
                    else
                        Fail(client, type, "No file " + Text());
                    return true;
                case PacketType.UPDATE_FIRMWARE:
                    UpdateFirmware(client, type, d);
                    return true;
                case PacketType.START_BACKUP:
                    var name = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                    for (var i = 2; Backups.ContainsKey(name); i++)
                        name = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + "_" + i;
                    Backups[name] = new KeyValuePair<string, Dictionary<string, byte[]>>(Firmware, ReceivedFiles.ToDictionary(f => f.Key, f => f.Value));
                    Reply(Encoding.ASCII.GetBytes(name));
                    return true;
                case PacketType.LIST_BACKUPS:
                    Reply(JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, string[]> { ["date"] = Backups.Keys.OrderBy(k => k).ToArray() }));
                    return true;
                case UpdateService.DELETE_BACKUP:
                    if (Backups.TryRemove(Text(), out _))
                        Reply();
                    else
                        Fail(client, type, "No backup " + Text());
                    return true;
                case UpdateService.RESTORE_BACKUP:
                    if (!Backups.TryGetValue(Text(), out var backup))
                        Fail(client, type, "No backup " + Text());
                    else
                        Install(client, type, backup.Key, backup.Value);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The update file comes as TransferFile sends it: its name must end in the extension of
        /// the image (.bsm, .bsm2), its content be a zip with the entry VERSION.
        /// </summary>
        private void UpdateFirmware(Socket client, uint type, byte[] d)
        {
            var nameLength = BitConverter.ToInt32(d, 0);
            var name = Encoding.UTF8.GetString(d, 4, nameLength);
            if (!name.EndsWith("." + ImageName, StringComparison.OrdinalIgnoreCase))
            {
                Fail(client, type, "The update file " + name + " does not fit the image " + ImageName);
                return;
            }
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(d, 4 + nameLength, d.Length - 4 - nameLength)))
                using (var reader = new StreamReader(zip.GetEntry("VERSION").Open()))
                {
                    var version = Version.Parse(reader.ReadToEnd().Trim()).ToString();
                    var files = ReceivedFiles.ToDictionary(f => f.Key, f => f.Value);
                    foreach (var entry in zip.Entries.Where(e => e.Name != ""))
                    {
                        using (var stream = new MemoryStream())
                        {
                            entry.Open().CopyTo(stream);
                            files["app/" + entry.FullName] = stream.ToArray();
                        }
                    }
                    Install(client, type, version, files);
                }
            }
            catch (Exception e) when (e is InvalidDataException || e is NullReferenceException || e is FormatException || e is ArgumentException)
            {
                Fail(client, type, "Invalid update file " + name);
            }
        }

        /// <summary>
        /// Writes a firmware in four steps, each reported as UPDATE_STATUS_CHANGED and IN_PROGRESS.
        /// </summary>
        private void Install(Socket client, uint type, string firmware, Dictionary<string, byte[]> files)
        {
            Run(client, type, false, token =>
            {
                for (var step = 1; step <= 4; step++)
                {
                    Progress(client, type, token);
                    Send(client, PacketType.UPDATE_STATUS_CHANGED, EPacketStatus.OK,
                        JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, object> { ["progress"] = step * 25, ["text"] = $"Writing firmware {firmware} ({step}/4)" }));
                }
                Firmware = firmware;
                ReceivedFiles.Clear();
                foreach (var file in files)
                    ReceivedFiles[file.Key] = file.Value;
                return null;
            });
        }
    }
}

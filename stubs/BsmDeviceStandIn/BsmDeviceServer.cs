// Stand-in for a BSM measuring device: the hardware behind part 008 (STP, TSS, HDP and STS
// stations with a sensor axis, a line sensor, a tire camera, start button, emergency stop and
// digital I/Os). It plays the device side of the BSM protocol of 008 on this machine, so that the
// program and the tests run without hardware. It is a plain simulation, not a copy of any firmware:
// the axis moves at the set speed, the measurement is a generated tire profile and the photo a
// drawn tire.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LANNELIO.Devices;

namespace BsmDeviceStandIn
{
    public partial class BsmDeviceServer : IDisposable
    {
        /// <summary>
        /// Time between two IN_PROGRESS replies of a running command.
        /// </summary>
        public const int PROGRESS_INTERVAL = 250;
        private const int PINS = 4;

        public string Product { get; }
        public string Serialnumber { get; }
        public string Firmware { get; set; } = "1.18.0.1";
        public string Hardware { get; set; } = "1.0.0.0";
        public IPAddress Address { get; }
        public int TcpPort => ((IPEndPoint)tcp.LocalEndpoint).Port;
        public int DiscoveryPort => ((IPEndPoint)udp.Client.LocalEndPoint).Port;

        /// <summary>
        /// Files received by SEND_FILE and SEND_CALBRATION_FILE, by target path.
        /// </summary>
        public ConcurrentDictionary<string, byte[]> ReceivedFiles { get; } = new ConcurrentDictionary<string, byte[]>();

        public bool EmergencyStopPushed { get; private set; }
        public float Position { get; private set; }
        public bool IsReferenced { get; private set; }
        public int ConnectionCount { get { lock (clients) return clients.Count; } }
        /// <summary>I/O tests started (START_IO_TEST).</summary>
        public int IOTests { get; private set; }

        private readonly TcpListener tcp;
        private readonly UdpClient udp;
        private readonly List<Socket> clients = new List<Socket>();
        private readonly object state = new object();
        private readonly Dictionary<uint, byte[]> values = new Dictionary<uint, byte[]>();
        private readonly Dictionary<uint, uint> setters = new Dictionary<uint, uint>();
        private readonly bool[] outputs = new bool[PINS];
        // The axis (reference, moves, measurement) and the tire camera work side by side.
        private CancellationTokenSource activity, cameraActivity;
        private bool stopMeasure, grabbing;
        private byte[] lastPhoto, measureData;
        private int measureCount;

        public BsmDeviceServer(string product, string serialnumber, IPAddress address = null, int tcpPort = 0, int discoveryPort = 0)
        {
            Product = product;
            Serialnumber = serialnumber;
            Address = address ?? IPAddress.Loopback;
            tcp = new TcpListener(Address, tcpPort);
            udp = new UdpClient(new IPEndPoint(Address, discoveryPort));

            Value(PacketType.GET_VELOCITY, PacketType.SET_VELOCITY, 100f);
            Value(PacketType.GET_MIN_VELOCITY, 0, 5f);
            Value(PacketType.GET_MAX_VELOCITY, 0, 400f);
            Value(PacketType.GET_VELOCITY_MEASUREMENT, PacketType.SET_VELOCITY_MEASUREMENT, 50f);
            Value(PacketType.GET_HOME_POS, PacketType.SET_HOMEPOS, 10f);
            Value(PacketType.GET_END_POS, PacketType.SET_ENDPOS, 400f);
            Value(PacketType.GET_MIN_HOME_POS, 0, 0f);
            Value(PacketType.GET_MAX_END_POS, 0, 500f);
            Value(PacketType.GET_MAX_HOME_OFFSET, PacketType.SET_MAX_HOME_OFFSET, 50f);
            Value(PacketType.GET_MEASURE_POS, PacketType.SET_MEASURE_POS, 10f);
            Value(PacketType.GET_MEASURE_COUNT, PacketType.SET_MEASURE_COUNTER, 0);
            Value(PacketType.GET_AUTO_STOP_GUARD, PacketType.SET_AUTO_STOP_GUARD, false);
            Value(PacketType.GET_AUTO_STOP_GUARD_DISTANCE, PacketType.SET_AUTO_STOP_GUARD_DISTANCE, 30f);
            Value(PacketType.GET_IGNORE_LIMITS, PacketType.SET_IGNORE_LIMITS, false);
            Value(PacketType.GET_ENCODER_INVERTED, PacketType.SET_ENCODER_INVERTED, false);
            Value(PacketType.GET_ENCODER_WAY_PER_ROTATION, 0, 40f);
            Value(PacketType.GET_ENCODER_IMPULSES_PER_ROTATION, 0, 4000);
            Value(PacketType.GET_ENCODER_DIVIDER, PacketType.SET_ENCODER_DIVIDER, 1);
            Value(PacketType.GET_EXPOSURE_TIME, PacketType.SET_EXPOSURE_TIME, 120.0);
            Value(PacketType.GET_EXPOSURE_TIME_MIN, 0, 10.0);
            Value(PacketType.GET_EXPOSURE_TIME_MAX, 0, 5000.0);
            Value(PacketType.GET_TRIGGER_SOURCE, PacketType.SET_TRIGGER_SOURCE, (int)ETriggerSource.Hardware);
            Value(PacketType.GET_SENSOR_AOI, PacketType.SET_SENSOR_AOI, new[] { 0, 0, 320, 240 }.SelectMany(BitConverter.GetBytes).ToArray());
            Value(PacketType.GET_SENSOR_MAX_SIZE, 0, new[] { 640, 480 }.SelectMany(BitConverter.GetBytes).ToArray());
            Value(PacketType.GET_LASER, PacketType.SET_LASER, true);
            Value(PacketType.GET_CALIBRATION_TIMESTAMP, 0, 1704067200L);
            Value(PacketType.GET_SENSOR_TYPE, 0, "LL");
            Value(PacketType.GET_SENSOR_MODEL_NAME, 0, "LL-SIM");
            Value(PacketType.GET_SENSOR_SERIAL_NUMBER, 0, serialnumber + "-S");
            Value(PacketType.GET_SENSOR_FIRMWARE_VERSION, 0, "2.1.0.0");
            Value(PacketType.GET_SENSOR_HARDWARE_VERSION, 0, "1.0.0.0");
            Value(PacketType.IS_MOTOR_CONNECTED, 0, true);
            Value(PacketType.IS_MOTOR_INSTALLED, 0, true);
            Value(PacketType.IS_TIRECAM_INSTALLED, 0, true);
            Value(PacketType.IS_TIRECAM_READY, 0, true);
            Value(PacketType.TIRECAM_GET_MODEL_NAME, 0, "TIRECAM-SIM");
            Value(PacketType.TIRECAM_GET_ZOOM, 0, 0);
            Value(PacketType.TIRECAM_GET_CALIB, PacketType.TIRECAM_SAVE_CALIB, "VERSION 2.0\n100:0\n400:100\n");
            Value(PacketType.TIRE_CAMERA_GET_FOCUSAREA, 0, "280,200,240,200");
            Value(PacketType.APP_INCORRECTLY_CLOSED, 0, false);
            Value(PacketType.REQ_UNLOCKABLE_BY_SW, 0, true);
            Value(PacketType.GET_AVAILABLE_OUTPUTS, 0, PINS);
            Value(PacketType.GET_AVAILABLE_INPUTS, 0, PINS);
        }

        private void Value(uint get, uint set, object initial)
        {
            values[get] = initial is string text ? Encoding.ASCII.GetBytes(text) : initial is byte[] bytes ? bytes : ToBytes(initial);
            if (set != 0)
                setters[set] = get;
        }

        private static byte[] ToBytes(object value)
        {
            switch (value)
            {
                case bool b: return BitConverter.GetBytes(b);
                case int i: return BitConverter.GetBytes(i);
                case long l: return BitConverter.GetBytes(l);
                case float f: return BitConverter.GetBytes(f);
                case double d: return BitConverter.GetBytes(d);
                default: return Encoding.ASCII.GetBytes(value.ToString());
            }
        }

        private float GetFloat(uint get)
        {
            lock (state)
                return BitConverter.ToSingle(values[get], 0);
        }

        /// <summary>
        /// The discovery answer: product;serial number;firmware;hardware;TCP port.
        /// </summary>
        public string DeviceText => $"{Product};{Serialnumber};{Firmware};{Hardware};{TcpPort}";

        public void Start()
        {
            tcp.Start();
            new Thread(Accept) { IsBackground = true, Name = "BSM stand-in TCP" }.Start();
            new Thread(Discovery) { IsBackground = true, Name = "BSM stand-in UDP" }.Start();
        }

        public void Stop()
        {
            tcp.Stop();
            udp.Close();
            DropConnections();
        }

        public void Dispose() => Stop();

        /// <summary>
        /// Closes the open connections, as if the cable were pulled.
        /// </summary>
        public void DropConnections()
        {
            Socket[] open;
            lock (clients)
                open = clients.ToArray();
            foreach (var client in open)
                client.Close();
        }

        /// <summary>
        /// Pushes or releases the emergency stop: a push stops the axis, and the device reports
        /// both as events.
        /// </summary>
        public void SetEmergencyStop(bool pushed)
        {
            EmergencyStopPushed = pushed;
            if (pushed)
                activity?.Cancel();
            Broadcast(pushed ? PacketType.EMERGENCY_STOP_PUSHED : PacketType.EMERGENCY_STOP_RELEASED);
        }

        public void SetStartButton(bool pressed) => Broadcast(pressed ? PacketType.START_BUTTON_PRESSED : PacketType.START_BUTTON_RELEASED);

        private void Broadcast(uint type)
        {
            Socket[] open;
            lock (clients)
                open = clients.ToArray();
            foreach (var client in open)
                Send(client, type, EPacketStatus.OK);
        }

        private void Discovery()
        {
            while (true)
            {
                IPEndPoint sender = null;
                try
                {
                    var request = StreamPacket.Deserialize(udp.Receive(ref sender), 0);
                    if (request.Type == PacketType.GET_DEVICE_TYPE)
                    {
                        var answer = new StreamPacket(PacketType.GET_DEVICE_TYPE, EPacketStatus.OK, Encoding.ASCII.GetBytes(DeviceText)).Serialize();
                        udp.Send(answer, answer.Length, sender);
                    }
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Unreadable discovery request from " + sender + ": " + e.Message);
                }
            }
        }

        private void Accept()
        {
            while (true)
            {
                Socket client;
                try
                {
                    client = tcp.AcceptSocket();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                lock (clients)
                    clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true, Name = "BSM stand-in client" }.Start();
            }
        }

        private void Serve(Socket client)
        {
            var header = new byte[PacketHeader.HEADER_SIZE];
            try
            {
                while (Read(client, header))
                {
                    var h = PacketHeader.Deserialize(header, 0);
                    var data = new byte[h.DataSize];
                    if (!Read(client, data))
                        break;
                    Handle(client, new StreamPacket(h, data));
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
            }
            lock (clients)
                clients.Remove(client);
            lock (loggedIn)
                loggedIn.Remove(client);
            client.Close();
        }

        private static bool Read(Socket client, byte[] buffer)
        {
            for (var read = 0; read < buffer.Length;)
            {
                var n = client.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }

        private static void Send(Socket client, uint type, EPacketStatus status, byte[] data = null)
        {
            var bytes = new StreamPacket(type, status, data).Serialize();
            try
            {
                lock (client)
                    client.Send(bytes);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
            }
        }

        private static void Fail(Socket client, uint type, string text) => Send(client, type, EPacketStatus.ERROR, Encoding.ASCII.GetBytes(text));

        private void Handle(Socket client, StreamPacket packet)
        {
            uint type = packet.Type;
            var d = packet.Data;
            void Reply(byte[] data = null) => Send(client, type, EPacketStatus.OK, data);
            if (HandleUpdateService(client, type, d))
                return;

            switch (type)
            {
                case PacketType.PING:
                    Reply(Encoding.ASCII.GetBytes("TCP_CONNECTED_" + Firmware));
                    break;
                case PacketType.KEEP_ALIVE:
                    Reply(Encoding.ASCII.GetBytes("Alive"));
                    break;
                case PacketType.GET_DEVICE_TYPE:
                    Reply(Encoding.ASCII.GetBytes(DeviceText));
                    break;
                case PacketType.SET_VELOCITY:
                case PacketType.SET_VELOCITY_MEASUREMENT:
                    var velocity = BitConverter.ToSingle(d, 0);
                    if (velocity < GetFloat(PacketType.GET_MIN_VELOCITY) || velocity > GetFloat(PacketType.GET_MAX_VELOCITY))
                        Fail(client, type, "Velocity out of range");
                    else
                        SetValue(client, type, d);
                    break;
                case PacketType.IS_REFERENCED:
                    Reply(BitConverter.GetBytes(IsReferenced));
                    break;
                case PacketType.GET_CURRENT_POS:
                    Reply(BitConverter.GetBytes(Position));
                    break;
                case PacketType.IS_AT_HOME_POS:
                    Reply(BitConverter.GetBytes(Position == GetFloat(PacketType.GET_HOME_POS)));
                    break;
                case PacketType.IS_AT_END_POS:
                    Reply(BitConverter.GetBytes(Position == GetFloat(PacketType.GET_END_POS)));
                    break;
                case PacketType.START_REFERENCE:
                    // Homing runs on after this reply; IS_REFERENCED tells when it is done.
                    if (Begin(client, type, true) is CancellationTokenSource homing)
                    {
                        Reply();
                        Task.Run(() =>
                        {
                            if (!homing.Token.WaitHandle.WaitOne(4 * PROGRESS_INTERVAL))
                            {
                                Position = 0;
                                IsReferenced = true;
                            }
                            End(homing);
                        });
                    }
                    break;
                case PacketType.RESET_REFERENCE:
                    IsReferenced = false;
                    Reply();
                    break;
                case PacketType.STOP_REFERENCE:
                case PacketType.STOP_MOTOR:
                case PacketType.ABORT_MEASURE:
                    activity?.Cancel();
                    Reply();
                    break;
                case PacketType.STOP_MEASURE:
                    stopMeasure = true;
                    Reply();
                    break;
                case PacketType.GOTO_HOME:
                    Move(client, type, GetFloat(PacketType.GET_HOME_POS));
                    break;
                case PacketType.GOTO_END:
                    Move(client, type, GetFloat(PacketType.GET_END_POS));
                    break;
                case PacketType.DRIVE_ABS:
                    Move(client, type, BitConverter.ToSingle(d, 0));
                    break;
                case PacketType.DRIVE_REL:
                    Move(client, type, Position + BitConverter.ToSingle(d, 0));
                    break;
                case PacketType.MEASURE:
                    Run(client, type, true, token =>
                    {
                        stopMeasure = false;
                        for (var step = 0; step < 4 && !stopMeasure; step++)
                            Progress(client, type, token);
                        measureData = CreateProfile(++measureCount);
                        lock (state)
                            values[PacketType.GET_MEASURE_COUNT] = BitConverter.GetBytes(BitConverter.ToInt32(values[PacketType.GET_MEASURE_COUNT], 0) + 1);
                        return null;
                    });
                    break;
                case PacketType.MEASURE_DATA_AVAILABLE:
                    Reply(BitConverter.GetBytes(measureData != null));
                    break;
                case PacketType.GET_MDATA:
                    Reply(measureData ?? CreateProfile(0, 0, 0));
                    break;
                case PacketType.GET_LAST_OBJ_POS:
                case PacketType.GET_OBJECT_END:
                    Reply(BitConverter.GetBytes(measureData == null ? -1f : 250f));
                    break;
                case PacketType.TIRECAM_TAKE_PHOTO:
                    Run(client, type, false, token =>
                    {
                        Progress(client, type, token);
                        lastPhoto = CreatePhoto();
                        return null;
                    });
                    break;
                case PacketType.TIRECAM_GET_PHOTO:
                    Reply(lastPhoto);
                    break;
                case PacketType.TIRECAM_SEARCH_AUTOFOCUS:
                case PacketType.TIRECAM_SEARCH_AUTOFOCUS_PHASE_DETECTION:
                    Run(client, type, false, token =>
                    {
                        Progress(client, type, token);
                        return null;
                    });
                    break;
                case PacketType.TIRECAM_SET_ZOOM:
                case PacketType.TIRECAM_MOVE_LENSE:
                    var zoom = BitConverter.ToSingle(d, 0);
                    lock (state)
                        values[PacketType.TIRECAM_GET_ZOOM] = BitConverter.GetBytes((int)Math.Round(type == PacketType.TIRECAM_SET_ZOOM ? zoom : 100 - zoom));
                    Reply();
                    break;
                case PacketType.IS_EMERGENCY_STOP_PUSHED:
                case PacketType.REQ_LASER:
                    Reply(BitConverter.GetBytes(EmergencyStopPushed));
                    break;
                case PacketType.RESET_EMERGENCY:
                    if (EmergencyStopPushed)
                        Fail(client, type, "Emergency stop is still pushed");
                    else
                        Reply();
                    break;
                case PacketType.SET_OUTPUT_STATE:
                case PacketType.GET_INPUT_STATE:
                    // The I/O test plug wires each output to the input of the same number.
                    var pin = BitConverter.ToInt32(d, 0);
                    if (pin < 0 || pin >= PINS)
                        Fail(client, type, "No pin " + pin);
                    else if (type == PacketType.SET_OUTPUT_STATE)
                    {
                        outputs[pin] = BitConverter.ToBoolean(d, 4);
                        Reply();
                    }
                    else
                        Reply(BitConverter.GetBytes(outputs[pin]));
                    break;
                case PacketType.SEND_FILE:
                case PacketType.SEND_CALBRATION_FILE:
                    var nameLength = BitConverter.ToInt32(d, 0);
                    ReceivedFiles[Encoding.UTF8.GetString(d, 4, nameLength)] = d.Skip(4 + nameLength).ToArray();
                    Reply();
                    break;
                case PacketType.ACKNOWLEDGE:
                    if (d.Length >= 4 && BitConverter.ToUInt32(d, 0) == PacketType.APP_INCORRECTLY_CLOSED)
                    {
                        lock (state)
                            values[PacketType.APP_INCORRECTLY_CLOSED] = BitConverter.GetBytes(false);
                    }
                    Reply();
                    break;
                case PacketType.START_GRAB:
                case PacketType.STOP_GRAB:
                    grabbing = type == PacketType.START_GRAB;
                    Reply();
                    if (grabbing)
                        Task.Run(() =>
                        {
                            while (grabbing && client.Connected)
                            {
                                Grabbed(client);
                                Thread.Sleep(2 * PROGRESS_INTERVAL);
                            }
                        });
                    break;
                case PacketType.TRIGGER_GRAB:
                    Reply();
                    Grabbed(client);
                    break;
                case PacketType.IS_GRABBING:
                    Reply(BitConverter.GetBytes(grabbing));
                    break;
                case PacketType.GET_IMAGE:
                case PacketType.GET_LASERLINE:
                    var aoi = values[PacketType.GET_SENSOR_AOI];
                    int width = BitConverter.ToInt32(aoi, 8), height = BitConverter.ToInt32(aoi, 12);
                    // The laser line runs across the image as a flat arc.
                    Func<int, float> line = x => height / 2f + (x - width / 2f) * (x - width / 2f) / (4f * width);
                    Reply(type == PacketType.GET_LASERLINE
                        ? Enumerable.Range(0, width).SelectMany(x => BitConverter.GetBytes(line(x))).ToArray()
                        : Enumerable.Range(0, width * height).Select(i => (byte)(Math.Abs(i / width - line(i % width)) < 2 ? 255 : 20)).ToArray());
                    break;
                case PacketType.START_IO_TEST:
                    IOTests++;
                    goto case PacketType.SIGNAL_TONE;
                case PacketType.SIGNAL_TONE:
                case PacketType.SIGNAL_ERROR:
                case PacketType.SIGNAL_MODE:
                case PacketType.TEST_LIGHTS:
                case PacketType.TIRECAM_ZOOM_TO_POS:
                case PacketType.SAVE_SENSOR_SETTINGS:
                case PacketType.LOAD_SENSOR_SETTINGS:
                case PacketType.STOP_IO_TEST:
                case PacketType.REBOOT:
                case PacketType.SHUTDOWN:
                case PacketType.RESTART_APP:
                    Reply();
                    break;
                default:
                    if (setters.ContainsKey(type))
                        SetValue(client, type, d);
                    else if (values.ContainsKey(type))
                    {
                        lock (state)
                            Reply(values[type]);
                    }
                    else
                        Fail(client, type, BsmEthernetBase.UNKNOWN_CMD);
                    break;
            }
        }

        private void SetValue(Socket client, uint type, byte[] data)
        {
            lock (state)
                values[setters[type]] = data;
            Send(client, type, EPacketStatus.OK);
        }

        private void Grabbed(Socket client)
        {
            Send(client, PacketType.IMAGE_GRABBED, EPacketStatus.OK);
            Send(client, PacketType.LASERLINE_GRABBED, EPacketStatus.OK);
        }

        /// <summary>
        /// Drives the axis at the set speed, answering IN_PROGRESS until it stands at target.
        /// </summary>
        private void Move(Socket client, uint type, float target)
        {
            var ignoreLimits = BitConverter.ToBoolean(values[PacketType.GET_IGNORE_LIMITS], 0);
            if (!IsReferenced)
                Fail(client, type, "Axis is not referenced");
            else if (!ignoreLimits && (target < GetFloat(PacketType.GET_MIN_HOME_POS) || target > GetFloat(PacketType.GET_MAX_END_POS)))
                Fail(client, type, "Position " + target + " is out of range");
            else
                Run(client, type, true, token =>
                {
                    var step = GetFloat(PacketType.GET_VELOCITY) * PROGRESS_INTERVAL / 1000f;
                    while (Position != target)
                    {
                        Progress(client, type, token);
                        Position = Math.Abs(target - Position) <= step ? target : Position + Math.Sign(target - Position) * step;
                    }
                    return null;
                });
        }

        /// <summary>
        /// Claims the axis or the tire camera for one activity; null (after an ERROR reply) if another
        /// runs on it or the emergency stop is pushed.
        /// </summary>
        private CancellationTokenSource Begin(Socket client, uint type, bool axis)
        {
            lock (state)
            {
                if (axis && EmergencyStopPushed)
                    Fail(client, type, "Emergency stop is pushed");
                else if ((axis ? activity : cameraActivity) != null)
                    Fail(client, type, "Device is busy");
                else if (axis)
                    return activity = new CancellationTokenSource();
                else
                    return cameraActivity = new CancellationTokenSource();
            }
            return null;
        }

        private void End(CancellationTokenSource finished)
        {
            lock (state)
            {
                if (activity == finished)
                    activity = null;
                if (cameraActivity == finished)
                    cameraActivity = null;
            }
        }

        /// <summary>
        /// Runs a long command in the background: OK with its result, ABORT when stopped, ERROR
        /// with the message of a failure.
        /// </summary>
        private void Run(Socket client, uint type, bool axis, Func<CancellationToken, byte[]> work)
        {
            var running = Begin(client, type, axis);
            if (running == null)
                return;
            Task.Run(() =>
            {
                try
                {
                    Send(client, type, EPacketStatus.OK, work(running.Token));
                }
                catch (OperationCanceledException)
                {
                    Send(client, type, EPacketStatus.ABORT);
                }
                catch (Exception e)
                {
                    Fail(client, type, e.Message);
                }
                finally
                {
                    End(running);
                }
            });
        }

        private static void Progress(Socket client, uint type, CancellationToken token)
        {
            token.WaitHandle.WaitOne(PROGRESS_INTERVAL);
            token.ThrowIfCancellationRequested();
            Send(client, type, EPacketStatus.IN_PROGRESS, Encoding.ASCII.GetBytes("IN_PROGRESS"));
        }

        /// <summary>
        /// A tread scan as LLSensor reads it: 20-byte data format header (width, height,
        /// "X=f;Y=f;Z=a;"), X and Y as raster steps, Z as one height per point: a slightly crowned
        /// tread between steep flanks with four 8 mm wide grooves, 8 mm deep in the first
        /// measurement, 0.5 mm less in each further one, as the tread wears.
        /// </summary>
        public static byte[] CreateProfile(int measurement, int width = 160, int height = 120)
        {
            const float step = 1f;
            var depth = Math.Max(1f, 8.5f - 0.5f * measurement);
            var z = new float[width * height];
            float edge = 0.09f * width, middle = width / 2f;
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    var outside = Math.Max(edge - x, x - (width - edge));
                    var inGroove = new[] { 0.23f, 0.39f, 0.61f, 0.77f }.Any(g => Math.Abs(x - g * width) < 4);
                    z[y * width + x] = -0.0005f * (x - middle) * (x - middle) - (outside > 0 ? 3 * outside : inGroove ? depth : 0f);
                }
            }

            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(width));
            data.AddRange(BitConverter.GetBytes(height));
            data.AddRange(Encoding.ASCII.GetBytes("X=f;Y=f;Z=a;"));
            data.AddRange(BitConverter.GetBytes(step));
            data.AddRange(BitConverter.GetBytes(step));
            data.AddRange(z.SelectMany(BitConverter.GetBytes));
            return data.ToArray();
        }

        /// <summary>
        /// A drawn tire side view as PNG, wider than high like the camera image.
        /// </summary>
        public static byte[] CreatePhoto()
        {
            using (var bmp = new Bitmap(640, 480))
            using (var g = Graphics.FromImage(bmp))
            using (var stream = new MemoryStream())
            {
                g.Clear(Color.LightGray);
                g.FillEllipse(Brushes.Black, 120, 40, 400, 400);
                g.FillEllipse(Brushes.DimGray, 220, 140, 200, 200);
                for (var angle = 0; angle < 360; angle += 15)
                {
                    var a = angle * Math.PI / 180;
                    g.DrawLine(Pens.Gray, 320 + (float)(170 * Math.Cos(a)), 240 + (float)(170 * Math.Sin(a)), 320 + (float)(198 * Math.Cos(a)), 240 + (float)(198 * Math.Sin(a)));
                }
                bmp.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}

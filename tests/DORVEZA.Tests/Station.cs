using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DORVEZA.Devices;
using LANNELIO.Devices;
using LANNELIO.Devices.Cameras;

namespace DORVEZA.Tests
{
    /// <summary>
    /// A TSC station as the program creates it from its config file: the PLC simulated
    /// (simulate_sps), the two tire cameras and the line sensor from the stand-ins on this machine.
    /// </summary>
    internal static class Station
    {
        static Station()
        {
            // The two cameras of the station are "plugged in" at the camera stand-in; the tire
            // center finder is looked up from the program folder.
            Environment.SetEnvironmentVariable(BCamera.STANDIN_SERIALS_VARIABLE, "CAM-L;CAM-R");
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string WriteConfig(bool simulateSps = true)
        {
            var path = Path.Combine(Path.GetTempPath(), "tsc-" + Guid.NewGuid().ToString("N") + ".xml");
            new TscConfig
            {
                SimulateSps = simulateSps,
                SpsNetId = "127.0.0.1.1.1",
                SpsPort = 851,
                SensorIP = "127.0.0.1",
                SensorPort = 32001,
                TireCameraLeftSerialNumber = "CAM-L",
                TireCameraRightSerialNumber = "CAM-R",
                TireCameraLeftCenterOffset = new System.Drawing.Point(20, 0),
                TireCameraRightCenterOffset = new System.Drawing.Point(-40, 0),
                TireCameraLeftPixelToMM = 0.5f,
                TireCameraRightPixelToMM = 0.5f,
                // 400 mm per rotation at 100 impulses: 4 mm per impulse, 1 mm per trigger; 20 mm of
                // travel reserve 200 lines.
                GripperWayPerRotation = 400,
                GripperEncoderImpulsesPerRotation = 100,
                MeasureTravelLengthMm = 20,
                ImageDetectionScale = 400,
                MinimumTireSizePercent = 20,
                EdgeDetectionThreshold = 20,
                CameraTriggerDelayMs = 0,
            }.SaveConfig(path);
            return path;
        }

        public static TscDevice Connect(bool simulateSps = true)
        {
            var device = new TscDevice(new DeviceDescriptor("TSC", "TSC-TEST"));
            device.LoadConfig(WriteConfig(simulateSps));
            device.Connect(CancellationToken.None);
            return device;
        }

        /// <summary>The station's variable as its IO list describes it.</summary>
        public static SpsVariableInfo Variable(this TscDevice device, string name) =>
            device.GetAllSpsVariableStates().Keys.First(v => v.VariableName == name);

        /// <summary>Forces a machine input, as a PLC debugger writes it over ADS.</summary>
        public static void ForceInput(this TscDevice device, string name, bool value) =>
            device.SetSpsVariable(new SpsVariableInfo(name, false, "Test"), value);

        /// <summary>Waits until the station reports the condition (notifications arrive asynchronously).</summary>
        public static bool Until(Func<bool> condition, int timeoutMs = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                    return false;
                Thread.Sleep(10);
            }
            return true;
        }
    }
}

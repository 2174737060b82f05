using System;
using System.IO;
using LANNELIO.Devices;
using Xunit;

namespace LANNELIODevices.Tests
{
    public class DeviceInfoTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "devinfo-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        [Fact]
        public void FixedDeviceIsReadFromDeviceInfoXml()
        {
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "Device.info");
            File.WriteAllText(path,
                "<?xml version=\"1.0\"?><DeviceInfo><DeviceType>TSC</DeviceType><Serialnumber>TSC-0042</Serialnumber>" +
                "<HWVersion>1.2.0.0</HWVersion><TireCamInstalled>true</TireCamInstalled><ConfigPath>C:\\tsc.xml</ConfigPath></DeviceInfo>");

            Assert.True(DeviceInfo.CheckDeviceInfoExist(path));
            DeviceInfo info = DeviceInfo.LoadDeviceInfo(path);

            Assert.Equal("TSC", info.DeviceType);
            Assert.Equal("TSC-0042", info.SerialNumber);
            Assert.Equal(new Version(1, 2, 0, 0), info.HWVersion);
            Assert.True(info.TireCamInstalled);
            Assert.Equal("C:\\tsc.xml", info.ConfigPath);
        }

        [Fact]
        public void SavedDeviceInfoIsReadBackInANewFolder()
        {
            string path = Path.Combine(dir, "sub", "Device.info");
            new DeviceInfo { DeviceType = "TSC", SerialNumber = "7", HWVersionString = "no version" }.SaveDeviceInfo(path);

            DeviceInfo info = DeviceInfo.LoadDeviceInfo(path);
            Assert.Equal("7", info.SerialNumber);
            Assert.Null(info.HWVersion);
        }

        [Fact]
        public void MissingOrBrokenDeviceInfoFailsWithItsMessage()
        {
            string path = Path.Combine(dir, "Device.info");
            var missing = Assert.Throws<FileNotFoundException>(() => DeviceInfo.LoadDeviceInfo(path));
            Assert.Equal(LANNELIO.Devices.Properties.ErrorStrings.DEVICE_INFO_NOT_FOUND, missing.Message);

            Directory.CreateDirectory(dir);
            File.WriteAllText(path, "<DeviceInfo><Serialnumber>");
            var broken = Assert.Throws<Exception>(() => DeviceInfo.LoadDeviceInfo(path));
            Assert.StartsWith(LANNELIO.Devices.Properties.ErrorStrings.DEVICE_INFO_COULD_NOT_BE_READ + ": ", broken.Message);
        }
    }
}

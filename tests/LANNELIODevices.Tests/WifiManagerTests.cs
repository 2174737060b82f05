using System;
using System.Threading;
using LANNELIO.Devices;
using Xunit;

namespace LANNELIODevices.Tests
{
    public class WifiManagerTests
    {
        [Fact]
        public void ConnectingNeedsANetworkAndItsAdapter()
        {
            Assert.False(WifiManager.ConnectToWifi(null, "secret", CancellationToken.None));
            Assert.False(WifiManager.ConnectToWifi(new WifiProperties(Guid.NewGuid(), "", EncryptAlgorithm.CCMP), "secret", CancellationToken.None));

            // This machine has no Wi-Fi adapter, so the adapter of the device's network is gone.
            var wifi = new WifiProperties(Guid.NewGuid(), "STS0001", EncryptAlgorithm.CCMP);
            var e = Assert.Throws<Exception>(() => WifiManager.ConnectToWifi(wifi, "secret", CancellationToken.None));
            Assert.Equal(LANNELIO.Devices.Properties.ErrorStrings.WIFI_ADAPTER_NO_MORE_AVAILABLE, e.Message);
            Assert.False(WifiManager.IsWifiNetworkConnected("STS0001"));
            Assert.Empty(WifiManager.GetWifiNetworks());
        }
    }
}

using System.Net;
using BsmDeviceStandIn;
using LANNELIO.Devices;
using Tirescan.Core;
using Tirescan.Data;

namespace TirescanCore.Tests;

/// <summary>Measurements with the BSM device stand-in (stubs/BsmDeviceStandIn) on 127.0.0.1.</summary>
[Collection("Controller")]
public class MeasurementTests : IDisposable
{
    private readonly Controller controller = TestData.Controller;
    private readonly BsmDeviceServer server = new("STP1", "SIM0001");
    private readonly Stp1Device device;

    public MeasurementTests()
    {
        server.Start();
        device = new Stp1Device(new EthernetDeviceDescriptor("STP1", "SIM0001", new IPEndPoint(IPAddress.Loopback, server.TcpPort)));
        controller.ConnectDevice(device, CancellationToken.None, 5000);
        controller.DoReferenceRun(device);
    }

    public void Dispose()
    {
        controller.RemoveDevice(device);
        server.Stop();
    }

    private static MeasurementProcess Process(TireMapProject project, Device device) => new()
    {
        MeasurementDevice = device,
        Project = project,
        TiresToMeasure = new BaseTireMap[] { project.Tires[0] },
        MeasureType = EMeasureType.Tread,
        Params = TestData.Controller.CreateDefaultMeasurementParam(),
    };

    [Fact]
    public void Scan_of_the_device_becomes_the_tire_map()
    {
        var car = new PkwProject4W();
        var tire = car.Tires[0];
        var process = Process(car, device);

        Assert.True(controller.StartDeviceMeasurement(process));

        // Post-processing as the program does it (MeasurementController.OnTireMeasured).
        var measured = Assert.Single(process.MeasuredDataInfos).MapData;
        controller.ExecuteFilters(measured, process.Params);
        tire.Swap(measured);
        tire.MeasureStatus = EMeasurementStatus.OK;

        Assert.Equal((160, 120), (tire.Width, tire.Height));
        Assert.Equal((1f, 1f), (tire.FactorX, tire.FactorY));
        Assert.Equal("STP1", car.MeasurementDevice.DeviceType);
        // The stand-in's first scan has grooves of 8 mm under a flat tread.
        Assert.Equal(8, controller.MeasureAllDepth(tire).Max(), 1);
    }

    [Fact]
    public void Lost_device_fails_the_measurement()
    {
        var process = Process(new PkwProject4W(), device);
        var measuring = Task.Run(() => controller.StartDeviceMeasurement(process));
        Assert.True(SpinWait.SpinUntil(() => process.MeasureStatus == EMeasureStatus.Measuring, 5000));

        server.DropConnections();

        Assert.ThrowsAny<Exception>(() => measuring.GetAwaiter().GetResult());
        Assert.Empty(process.MeasuredDataInfos);
        Assert.False(device.IsConnected);
    }

    [Fact]
    public void Reset_for_the_next_run_keeps_whether_the_user_may_cancel()
    {
        // As a measurement is repeated (MeasureControlBar, TscControlBar).
        var process = Process(new PkwProject4W(), device);
        process.CanBeCancelledByUser = false;

        process.Reset();

        Assert.False(process.CanBeCancelledByUser);
    }

    [Fact]
    public void Wait_for_a_status_sees_a_change_made_as_it_begins()
    {
        // The tire photo task waits so for the end of measuring (MeasurementController.DelayTirePhotoGrabIfNecessary);
        // more threads than processors, so that a waiter is often interrupted between its check and its wait.
        int missed = 0;
        var waiters = Enumerable.Range(0, 4 * Environment.ProcessorCount).Select(_ => new Thread(() =>
        {
            for (int i = 0; i < 200; i++)
            {
                var process = new MeasurementProcess { MeasureStatus = EMeasureStatus.Measuring };
                var waiting = false;
                var changing = new Thread(() => { SpinWait.SpinUntil(() => Volatile.Read(ref waiting)); process.MeasureStatus = EMeasureStatus.MeasurementDone; });
                changing.Start();
                Volatile.Write(ref waiting, true);
                if (!process.WaitOnMeasureStatusChanged(EMeasureStatus.MeasurementDone, 300)) Interlocked.Increment(ref missed);
                changing.Join();
            }
        })).ToList();
        waiters.ForEach(t => t.Start());
        waiters.ForEach(t => t.Join());
        Assert.Equal(0, missed);
    }
}

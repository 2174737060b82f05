using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace LANNELIO.Devices;

/// <summary>
/// Abstract measuring device. Identity values are read through Descriptor, which the constructor
/// guarantees is non-null at creation.
/// </summary>
public abstract class Device
{
    public abstract string ProductName { get; }

    public string ProductType => Descriptor.Product;

    public string Serialnumber => Descriptor.Serialnumber;

    /// <summary>
    /// FmVersion is simply the firmware version taken from the descriptor.
    /// </summary>
    public Version FmVersion => Descriptor.FwVersion;
    public Version HwVersion => Descriptor.HwVersion;

    private string _name = "";
    public virtual string Name
    {
        // An empty or null name falls back to the serial number, so setting "" restores the
        // default display name.
        get => string.IsNullOrEmpty(_name) ? Serialnumber : _name;
        set => _name = value;
    }

    public bool IsConnecting { get; protected set; }

    public abstract bool IsConnected { get; }

    /// <summary>
    /// Provides information if the system is on a stationary running base.
    /// (Does a feedback control exists?)
    /// </summary>
    public abstract bool IsStationarySystem { get; }

    /// <summary>
    /// Serves for information if the system is at its home position.
    /// </summary>
    public abstract bool IsAtHome { get; }

    /// <summary>
    /// Serves for information if the system is at its end position.
    /// </summary>
    public abstract bool IsAtEnd { get; }

    public abstract bool IsReferenced { get; }

    public abstract EMeasureType[] SupportedMeasureTypes { get; }

    public abstract bool IsMeasuring { get; }

    /// <summary>
    /// Provides information if the system motor is attached?
    /// </summary>
    public abstract bool IsMotorConnected { get; }

    /// <summary>
    /// Provides information if the system is a movable type .
    /// </summary>
    public abstract bool IsMovable { get; }

    public abstract bool IsMoving { get; protected set; }

    public virtual DeviceDescriptor Descriptor { get; protected set; }

    /// <summary>
    /// Is true if at least one laserline is detected in current image (asynchronous grabbing only)
    /// </summary>
    public abstract bool IsMeasureDataAvailable { get; }

    public virtual ILineSensor Sensor { get; protected set; }

    public event EventHandler Removed;

    /// <summary>
    /// A null descriptor is rejected because ProductType, Serialnumber, the versions and the
    /// listener's equality checks all dereference it.
    /// </summary>
    public Device(DeviceDescriptor descriptor)
    {
        if (descriptor == null) throw new ArgumentNullException(nameof(descriptor));
        this.Descriptor = descriptor;
    }

    /// <summary>
    /// Disconnects first, then raises Removed, so subscribers such as DeviceListener see the device
    /// already disconnected. An exception from Disconnect stops the event from being raised.
    /// </summary>
    public virtual void Remove()
    {
        this.Disconnect();
        this.RaiseRemoved(EventArgs.Empty);
    }

    public abstract event EventHandler ConnectionChanged;
    public abstract event EventHandler IsMovingChanged;
    public abstract event DeviceNotificationEventHandler NotificationOccured;
    public abstract event EventHandler StartButtonPressed;
    public abstract event EventHandler StartButtonReleased;

    public abstract event EventHandler MeasureDataAvailable;
    #region public methods
    public abstract void Connect(CancellationToken cancellation, int timeout = 0);

    public abstract void Disconnect();

    public abstract bool Measure(IDeviceMeasurementParams param, CancellationToken cancellation);

    public abstract void StopMeasure();

    public abstract void AbortMeasure();

    public abstract GridData[] GetMeasuredData();

    public abstract GridData PopMeasuredData();

    public abstract void ClearMeasureData();

    public abstract int GetMeasurementCounter();

    public abstract int GetLostCaptures();

    /// <returns>Tire rubber position in camera image [mm]: 0 to FoV</returns>
    public abstract float GetLastObjectPos();

    public abstract void ExecuteTrigger();

    public abstract void Reference();

    public abstract bool AbortReference();

    public abstract void ResetReference();

    public abstract void StopDriving();

    public abstract ETireDataOrientation GetTireDataOrientation(TirePosition tirePosition);

    public abstract void RotateLeft(int turns = 1, float speed = -1);
    public abstract void RotateRight(int turns = 1, float speed = -1);

    public abstract float GetPosition();

    /// <summary>
    /// Gets the position of the device home position .
    /// </summary>
    public abstract float GetHomepos();

    /// <summary>
    /// Sets to the device home position .
    /// </summary>
    public abstract void SetHomepos(float pos);

    /// <summary>
    /// Gets the position of the device end position .
    /// </summary>
    public abstract float GetEndpos();

    /// <summary>
    /// Sets to the device end position.
    /// </summary>
    public abstract void SetEndpos(float pos);

    public abstract void Goto(float position);
    /// <summary>
    /// The async movement wrappers run the blocking call on the thread pool; they add no
    /// cancellation and no locking between concurrent moves.
    /// </summary>
    public virtual Task GotoAsync(float pos) => Task.Run(() => Goto(pos));

    public abstract void GotoHomepos();
    public virtual Task GotoHomeposAsync() => Task.Run(GotoHomepos);

    public abstract void GotoEndpos();
    public virtual Task GotoEndposAsync() => Task.Run(GotoEndpos);


    public abstract void DriveRel(float way);
    /// <summary>
    /// Unlike the other async wrappers, this one is not virtual and cannot be overridden.
    /// </summary>
    public Task DriveRelAsync(float way) => Task.Run(() => DriveRel(way));

    public abstract float GetSpeed();

    public abstract void SetSpeed(float speed);

    public abstract float GetMinSpeed();

    public abstract float GetMaxSpeed();

    #endregion

    #region sound signals
    public abstract void SignalOk();

    public abstract void SignalAttention();

    public abstract void SignalError();

    public abstract void SignalMeasurementBegin();

    public abstract void SignalMeasurementEnd();
    #endregion

    protected virtual void RaiseRemoved(EventArgs e)
    {
        Removed?.Invoke(this, e);
    }

    public override string ToString()
    {
        // Appends the serial number to the type name so log lines identify the unit.
        return base.ToString() + " - " + Serialnumber;
    }
}

using System.ComponentModel;
using DORVEZA.Devices;
using LANNELIO.Devices;

namespace Tirescan.Gui
{
    /// <summary>
    /// The inputs of a TSC station for data binding (device page, IO panel). PropertyChanged is
    /// raised on the thread that created the model whenever the station reports a change.
    /// </summary>
    public class TscIoViewModel : INotifyPropertyChanged, IDisposable
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private TscDevice tscDevice;

        public event PropertyChangedEventHandler PropertyChanged;

        public TscDevice TscDevice
        {
            get => tscDevice;
            set
            {
                if (tscDevice != null)
                {
                    tscDevice.StatusChanged -= OnDeviceChanged;
                    tscDevice.SpsVariableChanged -= OnDeviceChanged;
                }
                tscDevice = value;
                if (tscDevice != null)
                {
                    tscDevice.StatusChanged += OnDeviceChanged;
                    tscDevice.SpsVariableChanged += OnDeviceChanged;
                }
                OnDeviceChanged(this, EventArgs.Empty);
            }
        }

        public DeviceStatus DeviceStatus => tscDevice?.GetDeviceStatus();
        public bool SecurityInterrupted => tscDevice != null && (tscDevice.IsEmergencyStopPushed || !tscDevice.IsLeftDoorClosed || !tscDevice.IsRightDoorClosed);
        public bool IsGripperOpened => tscDevice?.IsGripperOpened ?? false;
        public bool IsGripperClosed => tscDevice?.IsGripperClosed ?? false;
        public bool IsGripperLifted => tscDevice?.IsGripperLifted ?? false;
        public bool LeftDoorClosed => tscDevice?.IsLeftDoorClosed ?? false;
        public bool RightDoorClosed => tscDevice?.IsRightDoorClosed ?? false;
        public bool IsLeftPalletInserted => tscDevice?.IsLeftPalletInserted ?? false;
        public bool IsRightPalletInserted => tscDevice?.IsRightPalletInserted ?? false;
        public bool IsLeftPalletEmpty => tscDevice?.IsLeftPalletEmpty ?? false;
        public bool IsRightPalletEmpty => tscDevice?.IsRightPalletEmpty ?? false;
        public bool IsLeftAtWaitingPosition => tscDevice?.IsLeftAtWaitingPosition ?? false;
        public bool IsRightAtWaitingPosition => tscDevice?.IsRightAtWaitingPosition ?? false;
        public bool IsLeftAtPickupPosition => tscDevice?.IsLeftAtPickupPosition ?? false;
        public bool IsRightAtPickupPosition => tscDevice?.IsRightAtPickupPosition ?? false;
        public bool IsLeftLiftAtBottom => tscDevice?.IsLeftLiftAtBottom ?? false;
        public bool IsRightLiftAtBottom => tscDevice?.IsRightLiftAtBottom ?? false;
        public bool IsLeftLiftAtTop => tscDevice?.IsLeftLiftAtTop ?? false;
        public bool IsRightLiftAtTop => tscDevice?.IsRightLiftAtTop ?? false;

        /// <summary>Reads all inputs again.</summary>
        public void UpdateStatus() => OnDeviceChanged(this, EventArgs.Empty);

        public void Dispose() => TscDevice = null;

        private void OnDeviceChanged(object sender, EventArgs e)
        {
            // An empty property name tells the bindings that every property may have changed.
            void raise(object _) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
            if (context != null && SynchronizationContext.Current != context)
                context.Post(raise, null);
            else
                raise(null);
        }
    }
}

/*
 * Keeps a merged list of devices reported by registered IListener sources and raises
 * NewDeviceAvailable and DeviceRemoved as that list changes. StartListening starts the listeners
 * and a background task that calls UpdateDevices every WAITTIME. A listener's DeviceChanged event
 * also triggers an immediate update. UpdateDevices merges all reports by descriptor equality, adds
 * devices not yet known and removes known ones no longer reported. StopListening ends the loop,
 * stops the listeners, clears the list and waits for the task. A listener added after
 * StartListening is not started by this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LANNELIO.Devices
{
    public class DeviceListener : IDisposable
    {
        public bool IsListening { get; private set; }
        public event DeviceEventHandler NewDeviceAvailable;
        public event DeviceEventHandler DeviceRemoved;

        private const int WAITTIME = 3000; //update list every 3000ms
        private Task listenTask = null;
        /// <summary>
        /// Current device list. The list object itself is the lock for every read and change.
        /// </summary>
        private readonly List<Device> knownDevices = new List<Device>();

        private bool isDisposed = false;

        private readonly List<IListener> listeners = new List<IListener>();
        /// <summary>
        /// StopListening signals this handle to wake the poll loop at once instead of letting it
        /// wait out WAITTIME.
        /// </summary>
        private readonly ManualResetEvent listenWaitHandle = new ManualResetEvent(false);
        /// <summary>
        /// Guards the listeners list for add, remove and snapshot.
        /// </summary>
        private readonly object LOCKlisteners = new object();
        /// <summary>
        /// Serializes UpdateDevices, so the poll task and DeviceChanged callbacks never run a merge
        /// at the same time.
        /// </summary>
        private readonly object lockUpdateDevices = new object();

        public DeviceListener()
        {
        }

        ~DeviceListener()
        {
            // The finalizer only clears the listening flag; stopping listeners and waiting on the
            // poll task is left to Dispose.
            IsListening = false;
        }

        public void Dispose()
        {
            if (isDisposed) return;

            StopListening();

            isDisposed = true;
            GC.SuppressFinalize(this);
        }

        #region structure functions
        public Device[] GetAvailableDevices()
        {
            // Copies the list under the knownDevices lock so a concurrent update cannot be seen
            // half applied.
            lock (knownDevices)
            {
                return knownDevices.ToArray();
            }
        }

        /// <summary>
        /// Matches by Device.Equals, which Device itself leaves at reference equality.
        /// </summary>
        public bool IsDeviceAvailable(Device device)
        {
            return GetAvailableDevices().Contains(device);
        }
        #endregion

        #region listeners
        public void AddListener(IListener listener)
        {
            if (listener != null)
            {
                lock (LOCKlisteners)
                {
                    listener.DeviceChanged += OnDeviceChanged;
                    listeners.Add(listener);
                }
            }
        }

        public IListener[] GetListener()
        {
            lock (LOCKlisteners)
            {
                return listeners.ToArray();
            }
        }

        /// <summary>
        /// Removes every listener whose exact runtime type equals listenerType. Instances of
        /// subclasses of that type stay registered.
        /// </summary>
        public void RemoveListener(Type listenerType)
        {
            lock (LOCKlisteners)
            {
                var remList = listeners.Where(l => l.GetType() == listenerType).ToArray();

                foreach (IListener listener in remList)
                {
                    listener.DeviceChanged -= OnDeviceChanged;
                    listeners.Remove(listener);
                }
            }
        }
        #endregion

        public void OnDeviceChanged(object sender, DeviceEventArgs e)
        {
            UpdateDevices();
        }

        public void StartListening()
        {
            // A second call while already listening does nothing.
            if (IsListening) return;

            IsListening = true;

            foreach (IListener listener in this.listeners)
            {
                listener.Start();
            }

            // Reset clears a Set left by an earlier StopListening. Without it, WaitOne would
            // return at once and the loop would poll without pause.
            listenWaitHandle.Reset();
            listenTask = Task.Run(() =>
            {
                Thread.CurrentThread.SetNameIfEmpty("DeviceListener");

                try
                {
                    while (IsListening)
                    {
                        UpdateDevices();
                        // Returns early when StopListening sets the handle, so the loop exits
                        // right away instead of up to 3000 ms later.
                        listenWaitHandle.WaitOne(WAITTIME);
                    }
                }
                catch(Exception e)
                {
                    Logger.Log(e, "Error while update device list.", ELogType.ERROR);
                }
            });
        }

        private void UpdateDevices()
        {
            lock (lockUpdateDevices)
            {
                List<Device> deviceList = new List<Device>();
                // Works on a snapshot of the listeners.
                foreach (IListener listener in this.listeners.ToArray())
                {
                    var devices = Array.Empty<Device>();
                    try
                    {
                        // A failing listener is logged and contributes no devices. Its devices
                        // then count as gone and are removed in the second pass below.
                        devices = listener.GetDevices();
                    }
                    catch(Exception e)
                    {
                        Logger.Log($"Failed to get devices from {listener.GetType().Name}. Error: {e.GetInnerstException().Message}", ELogType.WARN);
                    }

                    foreach (Device device in devices ?? Enumerable.Empty<Device>())
                    {
                        // Duplicates across listeners are dropped by descriptor equality, and the
                        // first listener's instance is kept. For example, two listeners reporting
                        // the same product and serial number yield one entry.
                        if (!deviceList.Any(dev => dev.Descriptor.Equals(device.Descriptor)))
                        {
                            deviceList.Add(device);
                        }
                    }
                }

                try
                {
                    //neue Geräte
                    foreach (Device dev in deviceList.Where((dev) => !GetAvailableDevices().Any(knDev => knDev.Descriptor.Equals(dev.Descriptor))).ToArray())
                    {
                        // New devices are found by comparing descriptors, not instances. A known
                        // device reported again as a new object keeps its existing instance in the
                        // list.
                        AddDeviceToList(dev);
                    }
                }
                catch(Exception e)
                {
                    // A handler exception skips the remaining additions for this update. Those
                    // devices are added on the next poll, because they are still missing from the
                    // list.
                    Console.WriteLine("Exception occured in NewDeviceAvailable Event: " + e.Message);
                }

                try
                {
                    //entfernte Geräte
                    foreach (Device knDev in GetAvailableDevices().Where(knDev => !deviceList.Any(dev => dev.Descriptor.Equals(knDev.Descriptor))).ToArray())
                    {
                        RemoveDeviceFromList(knDev);
                    }
                }
                catch(Exception e)
                {
                    // As with additions, devices left over after a handler exception are removed
                    // on the next update.
                    Console.WriteLine("Exception occured in DeviceRemoved Event: " + e.Message);
                }
            }
        }

        public void StopListening()
        {
            IsListening = false;
            listenWaitHandle.Set();

            foreach (IListener listener in this.listeners.ToArray())
            {
                listener.Stop();
            }

            // Raises DeviceRemoved for every known device.
            ClearDevices();

            // Waits up to 75 s for the poll task to finish.
            listenTask?.Wait(75000);
        }

        public void AddDeviceToList(Device newDevice)
        {
            if (newDevice == null)
            {
                return;
            }

            lock (knownDevices)
            {
                // Duplicate instances are not added twice, but the event below is raised even for
                // an instance that was already known.
                if (!knownDevices.Contains(newDevice))
                {
                    knownDevices.Add(newDevice);
                    // Subscribing lets a device's own Remove call take it off this list through
                    // OnDeviceRemoved.
                    newDevice.Removed += OnDeviceRemoved;
                }
            }

            // Raised outside the lock, with a null sender.
            NewDeviceAvailable?.Invoke(null, new DeviceEventArgs(newDevice));
        }

        private void OnDeviceRemoved(object sender, EventArgs e)
        {
            RemoveDeviceFromList(sender as Device);
        }

        public void ClearDevices()
        {
            Device[] devs;

            lock (knownDevices)
            {
                devs = knownDevices.ToArray();
            }

            foreach (Device dev in devs)
            {
                RemoveDeviceFromList(dev);
            }
        }

        public void RemoveDeviceFromList(Device removeDevice)
        {
            if (removeDevice == null)
            {
                return;
            }

            lock (knownDevices)
            {
                // Unsubscribes before removing, so a later Remove on the device does not call back
                // here. A device that is not in the list returns without raising DeviceRemoved.
                removeDevice.Removed -= OnDeviceRemoved;
                if (!knownDevices.Remove(removeDevice))
                {
                    return;
                }
            }

            DeviceRemoved?.Invoke(null, new DeviceEventArgs(removeDevice));
        }
    }
}

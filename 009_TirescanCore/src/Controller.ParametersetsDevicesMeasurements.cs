/*
 * Manages the rating parameter sets, the order in which a vehicle's tires are scanned, the
 * measuring devices and one device measurement run, and filters the resulting maps. The parameter
 * sets live in a list that is loaded on first use from a string in the application settings. Each
 * change writes the list back to that setting, raises ParametersetsChanged, and pushes the
 * selected set's rating parameters and season into the current TireMapProject, which is then
 * re-rated. Every scan-sequence setter funnels into SetScanSequenceWay, which writes the new way
 * and calls UpdateScanSequence only when it differs from the current one. ConnectDevice registers
 * devices in the shared Devices list under a lock, and active measurements are tracked under
 * lockActiveMeasurements. StartDeviceMeasurement only acquires data; ExecuteFilters is a separate
 * step for a rastered map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using CD = System.ComponentModel;
using LANNELIO;
using LANNELIO.Algorithms;
using Tirescan.Data;
using Tirescan.Ocr;
using LANNELIO.Print;
using log4net;
using Tirescan.Forms;
using LANNELIO.Devices;
using System.Threading.Tasks;
using System.Security.Cryptography;
using Tirescan.Core.Properties;
using LANNELIO.Devices.Bsm;
using Microsoft.Win32;
using System.Text.Json;

namespace Tirescan.Core
{
    public sealed partial class Controller : IDisposable
    {
        public static BaseVehicleLayoutRenderer CreateVehicleLayoutRenderer(TireMapProject project)
        {
            // Stays null for project types not handled below, and for custom projects whose axles
            // the car layout cannot show, so callers must handle a missing renderer.
            BaseVehicleLayoutRenderer renderer = null;
            if (project is PkwProject4W || project is SingleTireProject)
            {
                renderer = new PkwLayoutRenderer(project.GetTireLayout());
            }
            else if (project is LkwProject)
            {
                renderer = new LkwLayoutRenderer(project.GetTireLayout());
            }
            else if (project is CustomTireProject)
            {
                TireLayout layout = project.GetTireLayout(); 
                // The double negation means "every axle passes". An axle passes when it is
                // numbered 1 or 2, has at least a left or right side, and does not carry dual
                // tires. A custom set with axles 1 and 2, single tires on both sides, gets the car
                // layout. A third axle, or any dual axle, leaves the renderer null. An empty axle
                // list also passes, since Any is false.
                if (!layout.Axles.Any(a => !(a.Number >= 1 && a.Number <= 2 && (a.Sides.HasFlag(EAxleSides.Left) || a.Sides.HasFlag(EAxleSides.Right)) && a.TiresType != EAxleTireType.Dual)))
                {
                    renderer = new PkwLayoutRenderer(layout);
                }
            }
            return renderer;
        }
        
        public static LayoutState GetVehicleLayoutStatus(TireMap tire)
        {
            // A null tire yields a LayoutState with its default values, so the caller always gets
            // an object back.
            LayoutState ret = new LayoutState();
            if (tire != null)
            {
                // A rating is only shown for measured tires. A tire that has a rating but status
                // NotMeasured keeps the default RatingState.
                if (tire.Rating != null && tire.MeasureStatus != EMeasurementStatus.NotMeasured)
                {
                    // IsOk is tested before the Marginal and Critical comparisons. A level it
                    // accepts is therefore never mapped to Marginal or Critical, and a level
                    // matching none of the three leaves RatingState at its default.
                    if (tire.Rating.GeneralRatingLevel.IsOk())
                    {
                        ret.RatingState = ETireLayoutState.Ok;
                    }
                    else if (tire.Rating.GeneralRatingLevel == ERatingLevel.Marginal)
                    {
                        ret.RatingState = ETireLayoutState.Marginal;
                    }
                    else if (tire.Rating.GeneralRatingLevel == ERatingLevel.Critical)
                    {
                        ret.RatingState = ETireLayoutState.Critical;
                    }
                }
                // Skipped is set on its own, so a skipped tire can still carry a rating state from
                // an earlier measurement.
                ret.Skipped = tire.MeasureStatus == EMeasurementStatus.IgnoreMeasurement;
            }
            return ret;
        }

        public void SetSelectedParameterset(string setName, bool overrideSeason, ETireSeasons preferedSeason = ETireSeasons.Unknown)
        {
            // GetParameterset never returns null: an unknown name yields a freshly constructed
            // Parameterset. Whether such a name is rejected therefore rests on that instance's
            // IsValid.
            if (!GetParameterset(setName).IsValid)
            {
                throw new Exception(string.Format(ErrorStrings.PARAMETERSET_X_NOT_EXISTS, setName));
            }
            if (setName != SelectedParametersetName)
            {
                SelectedParametersetName = setName;
            }
            // Runs even when the name did not change, so calling this again re-applies the set's
            // parameters and seasons and re-rates the project.
            SetParametersetToProject(overrideSeason, preferedSeason);
        }

        public Parameterset[] GetAllParametersets()
        {
            // Lazy load on first access. After this the field is the in-memory copy that the other
            // methods edit and write back.
            if (parametersets == null)
            {
                ReadInParametersets();
            }
            // Returns a new array, so callers cannot change the list through it. An empty array
            // stands for no sets.
            return parametersets?.ToArray() ?? Array.Empty<Parameterset>();
        }

        public Parameterset GetParameterset(string name)
        {
            // The fallback is a new default Parameterset instead of null, so callers can read
            // IsValid without a null check.
            return GetAllParametersets().FirstOrDefault(p => p.Name == name, new Parameterset());
        }

        public Parameterset GetSelectedParameterset()
        {
            return GetParameterset(SelectedParametersetName);
        }
        
        public void SetParameterset(Parameterset parameterset)
        {
            // Sets are matched by Name only, so this replaces the stored set that has the same
            // name. GetAllParametersets also makes sure the parametersets field is loaded before
            // Remove uses it.
            Parameterset oldParams = GetAllParametersets().FirstOrDefault(ps => ps.Name == parameterset.Name);

            parametersets.Remove(oldParams);

            // The project is re-rated only when this set is selected and the project still holds
            // the rating parameters made from the old set. A project whose parameters came from
            // elsewhere keeps them. The new set is applied with overrideSeason true, so every tire
            // gets the set's season.
            if (Project is TireMapProject proj && SelectedParametersetName == parameterset.Name && proj.RatingParams == oldParams.CreateTireRatingParams())
            {
                // update parameterset for project if parameterset was selected, parameterset values have changed and project uses old values
                SetParametersetToProject(proj, parameterset, true);
            }
            // Added at the end of the list, so an edited set changes its position relative to the
            // others.
            parametersets.Add(parameterset);
            WriteParametersets();
            ParametersetsChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveParameterset(Parameterset parameterset)
        {
            // At least one set must remain, so removing from a list of one throws before anything
            // is changed.
            if (parametersets.Count <= 1)
            {
                throw new Exception(ErrorStrings.RM_TOO_LESS_PARAMETERSETS);
            }

            // Removal uses the list's equality, not the name. A set that is not in the list
            // changes nothing and raises no event.
            if (parametersets.Remove(parameterset))
            {
                // The fallback selection happens before the write and the event, so listeners
                // already see a valid selected name and a re-rated project.
                if (!parametersets.Any(p => p.Name == SelectedParametersetName))
                {
                    // select first parameterset if selected one was removed
                    SetSelectedParameterset(parametersets.FirstOrDefault().Name, false);
                }
                WriteParametersets();
                ParametersetsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void ResetParametersetsToDefault()
        {
            // The factory defaults are two sets: summer with thresholds 4/3 and shoulder 2/1, and
            // winter/all-weather with 5/4 and 2.5/1.4. Each set's DefaultProjectSeason decides
            // which season new tires get when it is applied.
            Parameterset[] resetParamsets = new[]
            {
                new Parameterset
                {
                    Name = Strings.ParametersetSummer,
                    MarginalDepth = 4,
                    CriticalDepth = 3,
                    MarginalShoulderDepth = 2,
                    CriticalShoulderDepth = 1,
                    DefaultProjectSeason = ETireSeasons.Summer,
                    Seasons = new[]{ ETireSeasons.Unknown, ETireSeasons.Summer },
                },
                new Parameterset
                {
                    Name = Strings.ParametersetWinterAllweather,
                    MarginalDepth = 5,
                    CriticalDepth = 4,
                    MarginalShoulderDepth = 2.5f,
                    CriticalShoulderDepth = 1.4f,
                    DefaultProjectSeason = ETireSeasons.Winter,
                    Seasons = new[]{ ETireSeasons.Winter, ETireSeasons.AllWeather },
                }
            };
            // The whole list is replaced, and any user-defined sets are discarded.
            parametersets = new List<Parameterset>(resetParamsets);
            WriteParametersets();
            // Reads the list back from the setting just written, so the in-memory list is exactly
            // what the save string round trip produces.
            ReadInParametersets();
            // Only the selected name is set. Unlike SetSelectedParameterset, the set is not
            // applied to the current project here.
            SelectedParametersetName = resetParamsets[0].Name;
            ParametersetsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void WriteParametersets()
        {
            // Only updates the setting value. This method makes no Save call.
            Settings.Default.Parametersets = ParametersetsHandler.CreateParametersetsSaveString(parametersets);
        }

        public void ReadInParametersets()
        {
            // Replaces the whole in-memory list, so sets not yet written are lost.
            parametersets = new List<Parameterset>(ParametersetsHandler.ReadParametersetsSaveString(Settings.Default.Parametersets));
        }

        public void SetParametersetToProject(bool overrideSeason, ETireSeasons preferedSeason = ETireSeasons.Unknown)
        {
            // A Project that is not a TireMapProject becomes null, and the final overload then
            // returns without doing anything.
            SetParametersetToProject(Project as TireMapProject, overrideSeason, preferedSeason);
        }

        public void SetParametersetToProject(TireMapProject project, bool overrideSeason, ETireSeasons preferedSeason = ETireSeasons.Unknown)
        {
            SetParametersetToProject(project, GetSelectedParameterset(), overrideSeason, preferedSeason);
        }

        public void SetParametersetToProject(TireMapProject project, Parameterset parameterset, bool overrideSeason, ETireSeasons preferedSeason = ETireSeasons.Unknown)
        {
            if (project == null)
            {
                return;
            }
            // An invalid set leaves the project's rating parameters and seasons unchanged, but the
            // project is still re-rated below.
            if (parameterset.IsValid)
            {
                project.RatingParams = parameterset.CreateTireRatingParams();
                // An explicit preferred season wins over the set's default. Unknown in both means
                // that no tire season is touched. Example: preferred Unknown, default Winter,
                // overrideSeason false. Tires with season Unknown become Winter, and tires already
                // set to Summer stay Summer.
                ETireSeasons seasonToSet = preferedSeason != ETireSeasons.Unknown ? preferedSeason : parameterset.DefaultProjectSeason;
                if (seasonToSet != ETireSeasons.Unknown)
                {
                    foreach (TireMap tire in project.Tires)
                    {
                        if (overrideSeason || tire.Season == ETireSeasons.Unknown)
                        {
                            tire.Season = seasonToSet;
                        }
                    }
                }
            }
            // Re-rates with the parameters now in place, so tire ratings always match the current
            // set after this call.
            RateCompleteVehicle(project, false, false);
        }

        public TireRatingParams CreateTireRatingParams()
        {
            return GetSelectedParameterset().CreateTireRatingParams();
        }

        /// <summary>
        /// Gets the current vehicles scan sequence which defines tire scan order.
        /// </summary>
        public VehicleScanSequence GetCurrentScanSequence()
        {
            // A Project that is not a TireMapProject yields null, and callers further down treat
            // that as "no sequence".
            return GetScanSequence(Project as TireMapProject);
        }

        /// <summary>
        /// Gets the specified vehicles scan sequence which defines tire scan order.
        /// </summary>
        public static VehicleScanSequence GetScanSequence(TireMapProject project)
        {
            if (project is null)
            {
                return null;
            }
            return project.ScanSequence;
        }

        /// <summary>
        /// Gets the way of the current vehicles scan sequence which defines tire scan order.
        /// </summary>
        public ScanSequenceWay GetCurrentScanSequenceWay()
        {
            return GetScanSequenceWay(GetCurrentScanSequence());
        }

        /// <summary>
        /// Gets the way of the specified scan sequence which defines tire scan order.
        /// </summary>
        public static ScanSequenceWay GetScanSequenceWay(VehicleScanSequence sequence)
        {
            if (sequence is null)
            {
                // Empty stands in for a missing sequence, so getters never return null here.
                return ScanSequenceWay.Empty;
            }
            return sequence.SequenceWay;
        }

        /// <summary>
        /// Sets the way of the current vehicles scan sequence which defines tire scan order.
        /// </summary>
        public void SetCurrentScanSequenceWay(ScanSequenceWay newWay)
        {
            SetScanSequenceWay(newWay, GetCurrentScanSequence());
        }

        /// <summary>
        /// Sets the way of the specified scan sequence which defines tire scan order.
        /// </summary>
        public static void SetScanSequenceWay(ScanSequenceWay newWay, VehicleScanSequence sequence)
        {
            if (sequence == null)
            {
                throw new ArgumentNullException(nameof(sequence));
            }

            // Comparing first means unchanged ways do not set the way again or call
            // UpdateScanSequence.
            if (!newWay.Equals(sequence.SequenceWay))
            {
                sequence.SequenceWay = newWay;
                UpdateScanSequence(sequence);
            }
        }

        /// <summary>
        /// Sets the start location of the current vehicles scan sequence.
        /// </summary>
        public void SetCurrentScanSequenceDefaultStartLocation(ESequenceStartLocation startPosition)
        {
            SetScanSequenceDefaultStartLocation(startPosition, GetCurrentScanSequence());
        }

        /// <summary>
        /// Maps a tire to one of the four corner start locations. Only the first and last axle
        /// count. Example: on a three-axle vehicle a tire on axle 2 gives None. On a single-axle
        /// vehicle the first and last axle are the same, so the front branch wins.
        /// </summary>
        public ESequenceStartLocation CreateScanSequenceStartLocation(LANNELIO.TirePosition tirePos, TireMapProject vehicle)
        {
            if (vehicle == null)
            {
                return ESequenceStartLocation.None;
            }

            int firstAxle = vehicle.GetFirstAxle();
            int lastAxle = vehicle.GetLastAxle();
            ESequenceStartLocation startLocation = ESequenceStartLocation.None;
            if (tirePos.Axle == firstAxle)
            {
                if (tirePos.AxlePos == ESide.Left)
                {
                    startLocation = ESequenceStartLocation.FrontLeftTire;
                }
                else if (tirePos.AxlePos == ESide.Right)
                {
                    startLocation = ESequenceStartLocation.FrontRightTire;
                }
            }
            else if (tirePos.Axle == lastAxle)
            {
                if (tirePos.AxlePos == ESide.Left)
                {
                    startLocation = ESequenceStartLocation.RearLeftTire;
                }
                else if (tirePos.AxlePos == ESide.Right)
                {
                    startLocation = ESequenceStartLocation.RearRightTire;
                }
            }

            return startLocation;
        }

        /// <summary>
        /// Sets the start location of the specified scan sequence.
        /// </summary>
        public void SetScanSequenceDefaultStartLocation(ESequenceStartLocation startLocation, VehicleScanSequence sequence)
        {
            if (sequence is null)
            {
                return;
            }
            // The new way is built from the current direction and the new start location only,
            // then goes through the usual compare-and-update path.
            SetScanSequenceWay(new ScanSequenceWay(sequence.SequenceWay.Direction, startLocation), sequence);
        }

        /// <summary>
        /// Applys the given tire locations as custom order of the specified scan sequence.
        /// </summary>
        /// <param name="tireLocations">The tire locations in scan order.</param>
        public void SetCustomScanSequence(IEnumerable<LANNELIO.TirePosition> tireLocations, VehicleScanSequence sequence)
        {
            if(sequence == null)
            {
                throw new ArgumentNullException(nameof(sequence));
            }

            // The changed way is handed back through SetScanSequenceWay, so the custom order is
            // stored and UpdateScanSequence is called only through that method.
            ScanSequenceWay currentWay = sequence.SequenceWay;
            currentWay.CustomSequence = tireLocations;
            SetScanSequenceWay(currentWay, sequence);
        }

        /// <summary>
        /// Applys the locations of the given tires as custom order of the specified scan sequence.
        /// </summary>
        /// <param name="tires">The tires in scan order.</param>
        public void SetCustomScanSequence(IEnumerable<TireMap> tires, VehicleScanSequence sequence)
        {
            var locations = new List<LANNELIO.TirePosition>();
            // A null tire list becomes an empty order. The tires' order is kept as the scan order.
            foreach (var t in tires ?? new TireMap[0])
            {
                locations.Add(t.GetLocation());
            }
            SetCustomScanSequence(locations, sequence);
        }

        public void ClearCurrentCustomScanSequence(VehicleScanSequence sequence)
        {
            if (sequence is null)
            {
                return;
            }
            // The cast picks the TirePosition overload. A bare null would match both
            // SetCustomScanSequence overloads and would not compile.
            SetCustomScanSequence(null as IEnumerable<LANNELIO.TirePosition>, sequence);
        }

        public void ClearCurrentCustomScanSequence()
        {
            ClearCurrentCustomScanSequence(GetCurrentScanSequence());
        }

        public void AddToCustomScanSequence(LANNELIO.TirePosition tirePosition, VehicleScanSequence scanSequence)
        {
            if (scanSequence == null)
            {
                throw new ArgumentNullException(nameof(scanSequence));
            }

            // Only positions of tires that exist on the sequence's project may be added. Any other
            // position throws before the order changes.
            var tires = GetAllTires(scanSequence.Project, true);
            if (tires == null || !tires.Any(t => t.GetLocation() == tirePosition))
            {
                throw new Exception("The specified tire position does not exist on the current vehicle");
            }

            // Works on a copy of the current custom order. A null order counts as empty.
            List<LANNELIO.TirePosition> positions = new List<LANNELIO.TirePosition>(scanSequence.SequenceWay.CustomSequence ?? new LANNELIO.TirePosition[0]);
            int oldPosOfTire = scanSequence.IndexOfCustomScanSequence(tirePosition);
            // An already listed tire is moved to the end, not added twice. Example: the order FL,
            // FR, RL plus FR gives FL, RL, FR.
            if (oldPosOfTire > -1)
            {
                positions.RemoveAt(oldPosOfTire);
            }
            positions.Add(tirePosition);
            SetCustomScanSequence(positions, scanSequence);
        }

        public bool RemoveFromCustomScanSequence(LANNELIO.TirePosition tirePosition, VehicleScanSequence scanSequence)
        {
            List<LANNELIO.TirePosition> positions = new List<LANNELIO.TirePosition>(scanSequence.CustomSequence ?? new LANNELIO.TirePosition[0]);
            // Removes the first matching position. If the position is not listed, the sequence
            // stays as it is and false is returned.
            if (positions.Remove(tirePosition))
            {
                SetCustomScanSequence(positions, scanSequence);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts listening to devices.
        /// </summary>
        public void StartDeviceListening()
        {
            // Errors are logged and swallowed, so a device listener that fails to start does not
            // stop the caller.
            try
            {
                devListener.StartListening();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Error while starting device listening.", ELogType.Error);
            }
        }

        /// <summary>
        /// Stops listening to devices.
        /// </summary>
        public void StopDeviceListening()
        {
            try
            {
                // Same as starting: a failure is logged, not thrown.
                devListener.StopListening();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Error while stopping device listening.", ELogType.Error);
            }
        }

        /// <summary>
        /// Adds a device listener for serial number retrieving.
        /// The connection will be established before serial number request and closed afterwards.
        /// </summary>
        /// <param name="listener">The listener.</param>
        public void AddDeviceListener(IListener listener)
        {
            devListener.AddListener(listener);
        }

        /// <summary>
        /// Removes one or more device listeners by type.
        /// </summary>
        /// <param name="listenerType">Type of the listener.</param>
        public void RemoveDeviceListener(Type listenerType)
        {
            devListener.RemoveListener(listenerType);
        }

        /// <summary>
        /// Gets all devices that were detected.
        /// If the device is already known to the controller it wont be listed twice.
        /// </summary>
        /// <returns>An array of devices.</returns>
        public Device[] GetAvailableDevices()
        {
            // Devices already known to the controller come first, followed by newly detected ones.
            List<Device> ret = new List<Device>(Devices);
            Device[] detected = devListener.GetAvailableDevices();
            foreach (Device detectedDevice in detected)
            {
                bool abort = false;
                foreach (Device knownDevice in ret)
                {
                    // Devices are matched by Descriptor, not by reference. Because ret also grows
                    // with the detected devices added so far, two detected entries with equal
                    // descriptors appear only once.
                    if (detectedDevice.Descriptor.Equals(knownDevice.Descriptor))
                    {
                        abort = true;
                        break;
                    }
                }
                if (!abort)
                {
                    ret.Add(detectedDevice);
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Gets all devices that were detected.
        /// If the device is already known to the controller it wont be listed twice.
        /// </summary>
        /// <returns>An array of devices.</returns>
        public Task<Device[]> GetAvailableDevicesAsync()
        {
            // Runs the scan on a thread pool thread, so a slow device query does not block the
            // caller.
            return Task.Run(GetAvailableDevices);
        }

        /// <summary>
        /// Connects a device.
        /// It will wait for infinate time or until the connection has been successfully established.
        /// Use the cancellation token or the timeout to limit the waiting.
        /// </summary>
        /// <param name="device">The device.</param>
        public void ConnectDevice(Device device, CancellationToken cancellation = default, int timeout = 0)
        {
            // An already connected device returns at once, without disconnecting the current
            // device or raising DeviceConnecting.
            if (device.IsConnected)
            {
                return;
            }

            // Only one device is in use at a time: the device GetDevice returns is disconnected
            // before the new one is checked or connected.
            Device currentDevice = GetDevice();
            if (currentDevice != null)
            {
                DisconnectDevice(currentDevice);
            }

            if(device is BaseBsmDevice && device.FmVersion != new Version(0, 0, 0, 0) && device.FmVersion < BSM_MIN_VERSION)
            {
                throw new Exception(string.Format(ErrorStrings.DEVICE_VERSION_TO_OLD, device.FmVersion, BSM_MIN_VERSION));
            }

            DeviceConnectingEventArgs eventArgs = new DeviceConnectingEventArgs(device);
            DeviceConnecting?.Invoke(this, eventArgs);
            // A subscriber can veto the connect. The previous device has already been disconnected
            // by then and stays disconnected.
            if (eventArgs.AbortConnecting)
            {
                return;
            }

            lock (Devices)
            {
                // Handlers are attached only the first time a device is added. Reconnecting a
                // known device neither subscribes twice nor reapplies the auto-stop guard's
                // minimum object length from the settings.
                if (!Devices.Contains(device))
                {
                    Devices.Add(device);
                    device.ConnectionChanged += OnDeviceConnectionChanged;
                    device.Removed += OnDeviceRemoved;
                    device.NotificationOccured += OnDeviceNotification;
                    device.StartButtonPressed += OnStartButtonPressed;
                    device.StartButtonReleased += OnStartButtonReleased;
                    if (device is IEmergencyStopDevice esd)
                    {
                        esd.EmergencyStopChanged += OnEmergencyStopChanged;
                    }
                    if (device is IAutoStopGuard asg)
                    {
                        asg.MinObjectLength = Settings.Default.AutoStopGuardMinObjectLength;
                    }
                }
            }
            // Called outside the lock, so a connect that blocks does not hold Devices locked. The
            // default timeout of 0 is passed on to the device as it is.
            device.Connect(cancellation, timeout);
        }

        /// <summary>
        /// Disconnects the currently used device.
        /// It will wait for infinate time or until the connection has been closed.
        /// </summary>
        public void DisconnectDevice()
        {
            DisconnectDevice(GetDevice());
        }

        /// <summary>
        /// Disconnects the given device.
        /// It will wait for infinate time or until the connection has been closed.
        /// </summary>
        public void DisconnectDevice(Device device)
        {
            if (device == null)
            {
                return;
            }
            device.Disconnect();
        }

        public void RemoveDevice(Device device)
        {
            if (device == null)
            {
                return;
            }

            // Disconnects first, so Remove is only called on a device that is no longer connected
            // through this controller.
            if (device.IsConnected)
            {
                DisconnectDevice(device);
            }
            device.Remove();
        }

        public void DisconnectAllDevices()
        {
            // Iterates over a snapshot, so changes to Devices made during a disconnect do not
            // break the loop.
            Device[] devices = Devices.ToArray();
            foreach (Device dev in devices)
            {
                if (dev.IsConnected)
                {
                    DisconnectDevice(dev);
                }
            }
        }

        public void RebootDevice(IShutdownable device)
        {
            if (device == null)
            {
                return;
            }
            // A device that is not a Device logs an empty serial number.
            Log($"Device {(device as Device)?.Serialnumber} is rebooting");
            device.Reboot();
        }

        public void ShutdownDevice(IShutdownable device)
        {
            if (device == null)
            {
                return;
            }
            Log($"Device {(device as Device)?.Serialnumber} is shutting down");
            device.Shutdown();
        }

        /// <summary>
        /// Gets all measure types that are supported by the connected device and the current project.
        /// </summary>
        public EMeasureType[] GetSupportedMeasureTypes()
        {
            List<EMeasureType> ret = new List<EMeasureType>();
            Device device = GetDevice();
            IMapProject project = Project;
            // With no device or no project, the result is empty rather than null.
            if (device == null || project == null)
            {
                return ret.ToArray();
            }
            ret.AddRange(device.SupportedMeasureTypes);
            var projectMeasureTypes = GetSupportedProjectMeasureTypes(project);
            // The intersection keeps the device's order and excludes types that only the project
            // supports.
            ret = ret.Where(t => projectMeasureTypes.Any(pt => pt == t)).ToList();
            return ret.ToArray();
        }

        /// <summary>
        /// Measure types that fit the kind of project: a vehicle is measured tire by tire along its
        /// scan sequence; single tires and custom tire sets also take the modes of the tire
        /// stations (single tire, pair, stack, ad hoc).
        /// </summary>
        private static EMeasureType[] GetSupportedProjectMeasureTypes(IMapProject project)
        {
            EMeasureType[] sequenceTypes = [EMeasureType.Tread, EMeasureType.TreadAll, EMeasureType.MapWithLastObjectPosition, EMeasureType.Profile];
            // The first matching case wins, so the specific project types are listed before
            // TireMapProject. Any other project supports no type.
            switch (project)
            {
                case CustomTireProject:
                    return [.. sequenceTypes, EMeasureType.SingleTire, EMeasureType.Pair, EMeasureType.Stacked, EMeasureType.SequentialStack, EMeasureType.Adhoc];
                case SingleTireProject:
                    return [EMeasureType.Tread, EMeasureType.Profile, EMeasureType.SingleTire];
                case TireMapProject:
                    return sequenceTypes;
                default:
                    return [];
            }
        }

        public MeasurementParam CreateDefaultMeasurementParam()
        {
            var p = new MeasurementParam();
            // Passing by ref lets the values land in the caller's variable even if
            // MeasurementParam is a value type.
            SetDefaultMeasurementParam(ref p);
            return p;
        }

        public void SetDefaultMeasurementParam(ref MeasurementParam param)
        {
            param.EnvelopeStepWidthAxial = StepWidthEnvelopeAxialMM;
            param.EnvelopeStepWidthRadial = StepWidthEnvelopeRadialMM;
            param.MedianFilterAxial = StepWidthMedianAxialMM;
            param.MedianFilterRadial = StepWidthMedianRadialMM;
            // The defaults are copied from the controller's step-width and MinAreaCount members as
            // they are at call time.
            param.MinAreaCount = MinAreaCount;
        }

        #region MeasurementObjects

        public IEnumerable<MeasurementProcess> GetActiveMeasurementByDevice(Device device)
        {
            // Matches by reference, not Equals. The query is lazy, so it reads ActiveMeasurements
            // when it is enumerated, not when it is returned.
            return ActiveMeasurements.Where(m => object.ReferenceEquals(m.MeasurementDevice, device));
        }

        public void AddMeasurement(MeasurementProcess measurementObject)
        {
            if (measurementObject == null)
            {
                throw new ArgumentNullException(nameof(measurementObject));
            }
            lock (lockActiveMeasurements)
            {
                // A measurement added twice is ignored and raises no second event.
                if (activeMeasurements.Contains(measurementObject))
                {
                    return;
                }
                activeMeasurements.Add(measurementObject);
                measurementObject.MeasurementStatusChanged += OnMeasurementStatusChanged;
            }
            // Raised outside the lock, so handlers that call back into Add or Remove cannot
            // deadlock on lockActiveMeasurements.
            MeasurementStatusChanged?.Invoke(this, new MeasurementEventArgs(measurementObject));
        }

        public void RemoveMeasurement(MeasurementProcess measurementObject)
        {
            if (measurementObject == null)
            {
                return;
            }
            lock (lockActiveMeasurements)
            {
                // Unsubscribing here is what stops the controller from receiving status changes.
                // No MeasurementStatusChanged event is raised for the removal.
                activeMeasurements.Remove(measurementObject);
                measurementObject.MeasurementStatusChanged -= OnMeasurementStatusChanged;
            }
        }

        public void CancelMeasurement(MeasurementProcess measurementObject)
        {
            measurementObject?.Cancel();
        }

        /// <summary>
        /// Starts the measurement.
        /// Device must be connected when calling this method. <br />
        /// Post processing will no be executed.
        /// </summary>
        /// <param name="measurementProcess">The measurement process.</param>
        /// <returns>False if the measuring has been cancelled. True otherwise.</returns>
        /// <exception cref="ArgumentNullException">measurementProcess</exception>
        /// <exception cref="ArgumentException">TiresToMeasure</exception>
        public bool StartDeviceMeasurement(MeasurementProcess measurementProcess)
        {
            if (measurementProcess == null)
            {
                throw new ArgumentNullException(nameof(measurementProcess));
            }

            // A process without a token gets a private one, so the status text assignments below
            // always have a target and cancellation checks still work.
            StatusToken token = measurementProcess.Status ?? new StatusToken();
            Device device = measurementProcess.MeasurementDevice;

            if(device is null)
            {
                throw new Exception("Measurement device cannot be null.");
            }

            // A measurement cancelled before it starts returns false before any device data is
            // cleared or any drive begins.
            if (token.IsCancellationRequested)
            {
                return false;
            }

            device.ClearMeasureData();

            // The StopDriving callback covers only the drive to the start position. A cancel
            // during this switch stops the motion.
            using(measurementProcess.RegisterCancellationCallback(device.StopDriving))
            switch (measurementProcess.MeasurementStartPosition)
            {
                case ESensorStartPosition.Homeposition:
                    if (!device.IsAtHome)
                    {
                        token.StatusText = Strings.DriveToHomePos;
                        device.GotoHomepos();
                    }
                    break;
                case ESensorStartPosition.Absolute:
                    // NaN means "no start position". The device only drives when its current
                    // position differs from the target.
                    if (!float.IsNaN(measurementProcess.MeasurementStartPositionValue) && device.GetPosition() != measurementProcess.MeasurementStartPositionValue)
                    {
                        token.StatusText = Strings.DriveToStartPos;
                        device.Goto(measurementProcess.MeasurementStartPositionValue);
                    }
                    break;
            }
            Thread.Sleep(20);

            BaseTireMap[] tiresToMeasure = measurementProcess.TiresToMeasure ?? throw new ArgumentException("TiresToMeasure");
            // Status text choice, for example: Stack with three tires gives MeasuringTireStack.
            // Pair, or several tires of any other type, gives MeasuringTires. One TireMapSegment
            // gives MeasuringTireSegment. Anything else, including a stack of one, gives
            // MeasuringTire.
            if (measurementProcess.MeasureType == EMeasureType.Stack && tiresToMeasure.Length > 1)
            {
                token.StatusText = Strings.MeasuringTireStack;
            }
            else if (measurementProcess.MeasureType == EMeasureType.Pair || tiresToMeasure.Length > 1)
            {
                token.StatusText = Strings.MeasuringTires;
            }
            else if (tiresToMeasure.Length == 1 && tiresToMeasure.First() is TireMapSegment)
            {
                token.StatusText = Strings.MeasuringTireSegment;
            }
            else
            {
                token.StatusText = Strings.MeasuringTire;
            }

            // Captured and set by the local handler below. Even one empty data block makes the run
            // fail after the device stops.
            bool hasAnyInvalidSensorData = false;


            // Called once per data block the device reports. It pops the block, converts it into a
            // new TireMap and stores it on the process. Cancellation is checked before and after
            // the conversion, so nothing is added once a cancel is seen.
            void deviceMeasureDataEvent(object sender, EventArgs e)
            {
                GridData grid = device?.PopMeasuredData();

                if (measurementProcess.IsCancellationRequested)
                {
                    return;
                }

                TireMap map = new TireMap();

                // An empty or missing grid is not converted. The TireMap stays empty, the failure
                // is noted in the flag, and the map is still stored below.
                if (grid != null && !grid.IsEmpty)
                {
                    GridData.PullValuesToZero(grid.X);
                    GridData.PullValuesToZero(grid.Y);
                    GridData.PullValuesToZero(grid.Z);
                    MapDataHandler.ConvertGridDataToMap(grid, map);
                }
                else
                {
                    hasAnyInvalidSensorData = true;
                }
                if (measurementProcess.IsCancellationRequested)
                {
                    return;
                }

                if (map.IsEmpty)
                {
                    Log("No measurement object found.", ELogType.Warning);
                }

                // An empty map is still recorded, but flagged as invalid. A missing device reports
                // 0 lost captures.
                measurementProcess.AddMeasuredDataInfo(new MapMeasurementInfo(map, !map.IsEmpty, (measurementProcess.MeasurementDevice?.GetLostCaptures() ?? 0)));
            }

            // Subscribed before Measure starts, so no block reported during the run is missed. The
            // finally block below always unsubscribes.
            device.MeasureDataAvailable += deviceMeasureDataEvent;
            try
            {
                // start trigger
                if (token.IsCancellationRequested)
                {
                    return false;
                }
                measurementProcess.MeasureStatus = EMeasureStatus.Measuring;
                // During the trigger a cancel calls AbortMeasure. A false result from Measure ends
                // the run with false, and the end-position drive still runs in finally.
                using (measurementProcess.RegisterCancellationCallback(device.AbortMeasure))
                    if (!device.Measure(measurementProcess.DeviceMeasurementParams, token.CancellationToken))
                    {
                        return false;
                    }

                if(!(device is null || measurementProcess.Project is null))
                {
                    // update project from measurement device
                    if (device.Name != measurementProcess.Project.MeasurementDevice?.DeviceName)
                    {
                        // The project records which device measured it. It is overwritten only
                        // when the device name differs from the stored one.
                        measurementProcess.Project.MeasurementDevice = new MeasurementDevice(device.ProductType, device.Name);
                    }
                }

                if (measurementProcess.LastObjectPositionEnabled)
                {
                    // Read only when enabled. A NaN position leaves LastObjectEnd unset for the
                    // end-position step below.
                    measurementProcess.LastObjectPosition = device.GetLastObjectPos();
                    if (measurementProcess.HasLastObjectPosition)
                    {
                        Log($"Measurement object ended at {measurementProcess.LastObjectPosition}mm");
                    }
                }
            }
            finally
            {
                device.MeasureDataAvailable -= deviceMeasureDataEvent;
                // drive to end pos
                switch (measurementProcess.MeasurementEndPosition)
                {
                    case ESensorEndPosition.ToStart:
                        device.GotoHomeposAsync();
                        break;
                    case ESensorEndPosition.LastObject:
                        {
                            // NaN means no object end was found, and the device stays where it is.
                            // Example: an object end at 812.5 with an offset of 50 drives to
                            // 862.5.
                            var pos = measurementProcess.LastObjectPosition;
                            if (!float.IsNaN(pos))
                            {
                                pos += measurementProcess.LastObjectPositionOffset;
                                device.GotoAsync(pos);
                            }
                        }
                        break;
                    case ESensorEndPosition.Absolute:
                        if (!float.IsNaN(measurementProcess.MeasurementEndPositionValue))
                        {
                            device.GotoAsync(measurementProcess.MeasurementEndPositionValue);
                        }
                        break;
                }
            }

            // A cancel after the run returns false and takes precedence over the data errors
            // below.
            if (token.IsCancellationRequested)
            {
                return false;
            }

            // Missing sensor data is a hard error even if other blocks arrived.
            if (hasAnyInvalidSensorData)
            {
                throw new Exception(Core.Properties.ErrorStrings.NO_SENSOR_DATA_RECEIVED);
            }

            if (measurementProcess.MeasuredDataInfos.Length == 0)
            {
                // No recorded block is reported as a WarningException (the CD alias for
                // System.ComponentModel), so callers can treat "no tire" apart from device errors.
                throw new CD.WarningException(Core.Properties.ErrorStrings.NO_TIRE_FOUND);
            }

            token.StatusText = Strings.MeasurementProcessFinished;
            // PostProcessing is only a status. The filters and post processing are not run here.
            measurementProcess.MeasureStatus = EMeasureStatus.PostProcessing;

            return true;
        }

        public void ExecuteFilters(RasteredMap map)
        {
            // Uses the controller's current default parameters.
            ExecuteFilters(map, CreateDefaultMeasurementParam());
        }

        public void ExecuteFilters(RasteredMap map, MeasurementParam param)
        {
            if(map is null)
            {
                return;
            }

            // Order matters: small areas go first, then invalid regions are cut, then the median
            // passes, and last the height shift, which then works on cleaned data.
            FilterSmallAreas(map, param.MinAreaCount);
            if (EnableAutoCutInvalids)
            {
                // cut areas with sensor disconnect
                AutoCutInvalids(map);
                // If cutting the invalid regions leaves nothing, the median passes and the height
                // shift are skipped.
                if (map.IsEmpty)
                    return;
            }

            FilterMedian(map, param.MedianFilterAxial, IterationOrientation.Horizontal, FilterRestriction.NoRestriction);
            FilterMedian(map, param.MedianFilterRadial, IterationOrientation.Vertical, FilterRestriction.NoRestriction);
            // The optional second pass uses twice the width with NotHigher, following the
            // unrestricted pass on each axis.
            if (Settings.Default.UseDoubleMedianAtMeasurement)
            {
                FilterMedian(map, param.MedianFilterAxial * 2, IterationOrientation.Horizontal, FilterRestriction.NotHigher);
                FilterMedian(map, param.MedianFilterRadial * 2, IterationOrientation.Vertical, FilterRestriction.NotHigher);
            }

            // Shifts every point so that the lowest Z becomes 0. Example: a minimum of 3.2 turns
            // 5.0 into 1.8. If no valid minimum exists, Min returns InvalidValue and the map is
            // left unshifted.
            float min = map.Min(EAxis.Z);
            if (min != Coordinate.InvalidValue)
            {
                for (int i = 0; i < map.Length; i++)
                {
                    map[i] -= min;
                }
            }
        }

        #endregion
    }
}

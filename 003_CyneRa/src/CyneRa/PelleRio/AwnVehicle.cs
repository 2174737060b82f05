/*
 * Keeps a vehicle record as 63 fixed-length byte buffers and exposes them as typed properties.
 * Each property converts text, numbers, flags, one-character codes or dates through the shared
 * AwnFieldCodec instance and raises a change notification after each set. LoadFromStream and
 * SaveToStream move the same buffers in a fixed order: a leading block of 49, then a trailing
 * block of 14. Loading depends on resource flag 248 and on the size limit it is given, and a short
 * record gets only the leading block plus 66 reserved bytes, with its trailing values reset.
 * Saving depends on flag 252 and, when it runs, writes both blocks.
 */
using System.ComponentModel;
using System.Diagnostics;
using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.PelleRio
{
    public sealed partial class AwnVehicle : AwnData, IAwnVehicle
    {
        /// <summary>
        /// Every field is a readonly buffer whose length is that field's width in the stream. The
        /// properties read and write these arrays in place, and GetLeadingFields and
        /// GetTrailingFields hand out the same references. So a stream read lands directly in the
        /// values the properties return, and a property set is what a later SaveToStream writes.
        /// </summary>
        private readonly byte[] _brakingSystem;
        private readonly byte[] _category;
        private readonly byte[] _color;
        private readonly byte[] _countryId;
        private readonly byte[] _deRegistration;
        private readonly byte[] _exhaustTracts;
        private readonly byte[] _fleetNumber;
        private readonly byte[] _fuel;
        private readonly byte[] _gearCode;
        private readonly byte[] _governmentId;
        private readonly byte[] _hasEmissionCode;
        private readonly byte[] _identificationNumber;
        private readonly byte[] _ignitionSystem;
        private readonly byte[] _is4x4;
        private readonly byte[] _isCatalytic;
        private readonly byte[] _isDieselEdc;
        private readonly byte[] _isRegistered;
        private readonly byte[] _isTurbo;
        private readonly byte[] _kbaNumber;
        private readonly byte[] _kbaNumber1;
        private readonly byte[] _lastRegistration;
        private readonly byte[] _lastVisit;
        private readonly byte[] _licensePlate;
        private readonly byte[] _location;
        private readonly byte[] _manufacturer;
        private readonly byte[] _maxRpm;
        private readonly byte[] _motorIdentificationNumber;
        private readonly byte[] _mileage;
        private readonly byte[] _model;
        private readonly byte[] _motorCode;
        private readonly byte[] _noise;
        private readonly byte[] _noiseTestRpm;
        private readonly byte[] _numberOfAxles;
        private readonly byte[] _oemKey1;
        private readonly byte[] _oemKey2;
        private readonly byte[] _oemKey3;
        private readonly byte[] _oemProvider1;
        private readonly byte[] _oemProvider2;
        private readonly byte[] _oemProvider3;
        private readonly byte[] _parkingBrake;
        private readonly byte[] _parkingBrakeAxle;
        private readonly byte[] _parkingBrakeControl;
        private readonly byte[] _enginePower;
        private readonly byte[] _production;
        private readonly byte[] _productionSince;
        private readonly byte[] _productionUntil;
        private readonly byte[] _registration;
        private readonly byte[] _reserved;
        private readonly byte[] _secondaryBrake;
        private readonly byte[] _serviceBrake;
        private readonly byte[] _symptom;
        private readonly byte[] _tecDocKey;
        private readonly byte[] _technicalMaximumWeight;
        private readonly byte[] _maximumTrailingLoad;
        private readonly byte[] _transmission;
        private readonly byte[] _typeKey;
        private readonly byte[] _tyres;
        private readonly byte[] _use;
        private readonly byte[] _verballyTypeDescription;
        private readonly byte[] _engineVolume;
        private readonly byte[] _weight;
        private readonly byte[] _permissibleMaximumWeight;
        private readonly byte[] _weightUnit;

// ReSharper disable InconsistentNaming

        public string BrakingSystem
        {
            // Text fields decode the whole buffer through the codec on every read, with nothing
            // cached, so the getter reflects the latest load or set. The setter has the codec
            // encode into the existing buffer. It raises the notification only after the codec
            // returns, so an exception from the codec produces no change event.
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_brakingSystem); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _brakingSystem);
                OnPropertyChanged("BrakingSystem");
            }
        }

        public string Category
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_category); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _category);
                OnPropertyChanged("Category");
            }
        }

        public string Color
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_color); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _color);
                OnPropertyChanged("Color");
            }
        }

        public string CountryId
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_countryId); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _countryId);
                OnPropertyChanged("CountryId");
            }
        }

        /// <summary>
        /// Reports the full size, MaxDataSize2, whatever LoadFromStream read; this matches
        /// SaveToStream writing both field blocks every time it runs.
        /// </summary>
        public override int DataLength { get { return MaxDataSize2; } }

        public AwnDateTime DeRegistration
        {
            // A new AwnDateTime is built over the buffer on each read, so the value reflects the
            // stored bytes at that moment.
            get { return new AwnDateTime(_deRegistration); }
            set
            {
                // The incoming date's bytes overwrite the buffer from offset 0. Array.CopyTo
                // throws if GetData returns more bytes than the buffer holds, and a shorter result
                // leaves the tail bytes as they were. A null value fails here, before any
                // notification is raised.
                value.GetData().CopyTo(_deRegistration, 0);
                OnPropertyChanged("DeRegistration");
            }
        }

        public int EnginePower
        {
            get
            {
                try
                {
                    // Numeric fields are parsed from the buffer on each read; when the stored
                    // content is not a legal number the codec throws AwnIllegalNumberException.
                    return AwnFieldCodec.Instance.GetFieldDataNum(_enginePower);
                }
                catch (AwnIllegalNumberException ex)
                {
                    // The failure is traced with a short per-property tag plus the stack trace,
                    // and the getter returns 0. Callers never see this exception type, but a
                    // returned 0 cannot be told apart from a stored zero. Exceptions of any other
                    // type still propagate.
                    Trace.WriteLine("AwnVehicle EnP --> " + ex.Message);
                    Trace.Write(ex.StackTrace);
                    return 0;
                }
            }
            set
            {
                // Unlike the getter, the setter has no catch: any exception from SetFieldDataNum
                // reaches the caller and the notification is skipped.
                AwnFieldCodec.Instance.SetFieldDataNum(value, _enginePower);
                OnPropertyChanged("EnginePower");
            }
        }

        public string EngineVolume
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_engineVolume); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _engineVolume);
                OnPropertyChanged("EngineVolume");
            }
        }

        public int ExhaustTracts
        {
            get
            {
                try
                {
                    return AwnFieldCodec.Instance.GetFieldDataNum(_exhaustTracts);
                }
                catch (AwnIllegalNumberException ex)
                {
                    // Same recovery as EnginePower, with its own tag, so the trace shows which
                    // field held the unreadable number.
                    Trace.WriteLine("AwnVehicle EnT --> " + ex.Message);
                    Trace.Write(ex.StackTrace);
                    return 0;
                }
            }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataNum(value, _exhaustTracts);
                OnPropertyChanged("ExhaustTracts");
            }
        }

        public string FleetNumber
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_fleetNumber); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _fleetNumber);
                OnPropertyChanged("FleetNumber");
            }
        }

        public AwnFuel Fuel
        {
            // The stored character is cast straight to the enum without checking that it names a
            // defined member. An unexpected code therefore yields an unnamed enum value rather
            // than an error. The enum's numeric values are the character codes kept in the stream.
            get { return (AwnFuel) AwnFieldCodec.Instance.GetFieldDataChar(_fuel); }
            set
            {
                // The reverse cast turns the enum's underlying value into the stored character, so
                // the enum values must be valid codes for this one-character field.
                AwnFieldCodec.Instance.SetFieldDataChar((char) value, _fuel);
                OnPropertyChanged("Fuel");
            }
        }

        public string GearCode
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_gearCode); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _gearCode);
                OnPropertyChanged("GearCode");
            }
        }

        public string GovernmentId
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_governmentId); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _governmentId);
                OnPropertyChanged("GovernmentId");
            }
        }

        public bool HasEmissionCode
        {
            // Flags go through the codec's boolean encoding, so the byte pattern used for true and
            // false is decided by the codec, not here.
            get { return AwnFieldCodec.Instance.GetFieldDataBoolean(_hasEmissionCode); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataBoolean(value, _hasEmissionCode);
                OnPropertyChanged("HasEmissionCode");
            }
        }

        public string IdentificationNumber
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_identificationNumber); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _identificationNumber);
                OnPropertyChanged("IdentificationNumber");
            }
        }

        public string IgnitionSystem
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_ignitionSystem); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _ignitionSystem);
                OnPropertyChanged("IgnitionSystem");
            }
        }

        public bool Is4x4
        {
            get { return AwnFieldCodec.Instance.GetFieldDataBoolean(_is4x4); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataBoolean(value, _is4x4);
                OnPropertyChanged("Is4x4");
            }
        }

        public bool IsCatalytic
        {
            get { return AwnFieldCodec.Instance.GetFieldDataBoolean(_isCatalytic); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataBoolean(value, _isCatalytic);
                OnPropertyChanged("IsCatalytic");
            }
        }

        public bool IsDieselEDC
        {
            get { return AwnFieldCodec.Instance.GetFieldDataBoolean(_isDieselEdc); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataBoolean(value, _isDieselEdc);
                OnPropertyChanged("IsDieselEDC");
            }
        }

        public bool IsRegistered
        {
            // IsRegistered and HasEmissionCode belong to the trailing block, so a load with a
            // limit below MaxDataSize2 forces both to false instead of reading them.
            get { return AwnFieldCodec.Instance.GetFieldDataBoolean(_isRegistered); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataBoolean(value, _isRegistered);
                OnPropertyChanged("IsRegistered");
            }
        }

        public bool IsTurbo
        {
            get { return AwnFieldCodec.Instance.GetFieldDataBoolean(_isTurbo); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataBoolean(value, _isTurbo);
                OnPropertyChanged("IsTurbo");
            }
        }

        /// <summary>
        /// KbaNumber and KbaNumber1 are separate buffers at different places in the leading block,
        /// third and thirty-fourth. Setting one never changes the other.
        /// </summary>
        public string KbaNumber
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_kbaNumber); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _kbaNumber);
                OnPropertyChanged("KbaNumber");
            }
        }

        public string KbaNumber1
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_kbaNumber1); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _kbaNumber1);
                OnPropertyChanged("KbaNumber1");
            }
        }

        public AwnDateTime LastRegistration
        {
            get { return new AwnDateTime(_lastRegistration); }
            set
            {
                // As with DeRegistration, the date bytes are copied into the existing buffer
                // rather than replacing it. This keeps the reference listed in GetLeadingFields
                // pointing at the current value.
                value.GetData().CopyTo(_lastRegistration, 0);
                OnPropertyChanged("LastRegistration");
            }
        }

        public AwnDateTime LastVisit
        {
            get { return new AwnDateTime(_lastVisit); }
            set
            {
                value.GetData().CopyTo(_lastVisit, 0);
                OnPropertyChanged("LastVisit");
            }
        }

        public string LicensePlate
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_licensePlate); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _licensePlate);
                OnPropertyChanged("LicensePlate");
            }
        }

        public string Location
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_location); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _location);
                OnPropertyChanged("Location");
            }
        }

        public string Manufacturer
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_manufacturer); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _manufacturer);
                OnPropertyChanged("Manufacturer");
            }
        }

        public string MaximumTrailingLoad
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_maximumTrailingLoad); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _maximumTrailingLoad);
                OnPropertyChanged("MaximumTrailingLoad");
            }
        }

        public string MaxRpm
        {
            // MaxRpm is stored and exposed as text, so no number parsing happens and no
            // AwnIllegalNumberException handling is needed. Mileage and the weight fields take the
            // same text path.
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_maxRpm); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _maxRpm);
                OnPropertyChanged("MaxRpm");
            }
        }

        public string Mileage
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_mileage); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _mileage);
                OnPropertyChanged("Mileage");
            }
        }

        public string Model
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_model); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _model);
                OnPropertyChanged("Model");
            }
        }

        public string MotorCode
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_motorCode); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _motorCode);
                OnPropertyChanged("MotorCode");
            }
        }

        public string MotorIdentificationNumber
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_motorIdentificationNumber); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _motorIdentificationNumber);
                OnPropertyChanged("MotorIdentificationNumber");
            }
        }

        public int Noise
        {
            get
            {
                try
                {
                    return AwnFieldCodec.Instance.GetFieldDataNum(_noise);
                }
                catch (AwnIllegalNumberException ex)
                {
                    Trace.WriteLine("AwnVehicle Noi --> " + ex.Message);
                    Trace.Write(ex.StackTrace);
                    return 0;
                }
            }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataNum(value, _noise);
                OnPropertyChanged("Noise");
            }
        }

        public int NoiseTestRpm
        {
            get
            {
                try
                {
                    return AwnFieldCodec.Instance.GetFieldDataNum(_noiseTestRpm);
                }
                catch (AwnIllegalNumberException ex)
                {
                    Trace.WriteLine("AwnVehicle NRp --> " + ex.Message);
                    Trace.Write(ex.StackTrace);
                    return 0;
                }
            }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataNum(value, _noiseTestRpm);
                OnPropertyChanged("NoiseTestRpm");
            }
        }

        public int NumberOfAxles
        {
            get
            {
                try
                {
                    return AwnFieldCodec.Instance.GetFieldDataNum(_numberOfAxles);
                }
                catch (AwnIllegalNumberException ex)
                {
                    // An unreadable value reads as 0 axles, so a returned 0 may mean the stored
                    // content was not a legal number.
                    Trace.WriteLine("AwnVehicle NoA --> " + ex.Message);
                    Trace.Write(ex.StackTrace);
                    return 0;
                }
            }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataNum(value, _numberOfAxles);
                OnPropertyChanged("NumberOfAxles");
            }
        }

        public string OemKey1
        {
            // The three OEM key and provider pairs sit in the trailing block. They are filled from
            // a stream only when LoadFromStream gets a limit of at least MaxDataSize2; otherwise
            // they are cleared.
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_oemKey1); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _oemKey1);
                OnPropertyChanged("OemKey1");
            }
        }

        public string OemKey2
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_oemKey2); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _oemKey2);
                OnPropertyChanged("OemKey2");
            }
        }

        public string OemKey3
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_oemKey3); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _oemKey3);
                OnPropertyChanged("OemKey3");
            }
        }

        public string OemProvider1
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_oemProvider1); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _oemProvider1);
                OnPropertyChanged("OemProvider1");
            }
        }

        public string OemProvider2
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_oemProvider2); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _oemProvider2);
                OnPropertyChanged("OemProvider2");
            }
        }

        public string OemProvider3
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_oemProvider3); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _oemProvider3);
                OnPropertyChanged("OemProvider3");
            }
        }

        public AwnBrakeType ParkingBrake
        {
            // ParkingBrake, SecondaryBrake and ServiceBrake share the AwnBrakeType enum, but each
            // keeps its own one-character buffer at its own place in the leading block.
            get { return (AwnBrakeType) AwnFieldCodec.Instance.GetFieldDataChar(_parkingBrake); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataChar((char) value, _parkingBrake);
                OnPropertyChanged("ParkingBrake");
            }
        }

        public AwnAxle ParkingBrakeAxle
        {
            get { return (AwnAxle) AwnFieldCodec.Instance.GetFieldDataChar(_parkingBrakeAxle); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataChar((char) value, _parkingBrakeAxle);
                OnPropertyChanged("ParkingBrakeAxle");
            }
        }

        public AwnBrakeControl ParkingBrakeControl
        {
            get { return (AwnBrakeControl) AwnFieldCodec.Instance.GetFieldDataChar(_parkingBrakeControl); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataChar((char) value, _parkingBrakeControl);
                OnPropertyChanged("ParkingBrakeControl");
            }
        }

        public string PermissibleMaximumWeight
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_permissibleMaximumWeight); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _permissibleMaximumWeight);
                OnPropertyChanged("PermissibleMaximumWeight");
            }
        }

        public int Production
        {
            get
            {
                try
                {
                    // Production, ProductionSince and ProductionUntil each parse their own buffer,
                    // so one unreadable value returns 0 without affecting the other two.
                    return AwnFieldCodec.Instance.GetFieldDataNum(_production);
                }
                catch (AwnIllegalNumberException ex)
                {
                    Trace.WriteLine("AwnVehicle Pro --> " + ex.Message);
                    Trace.Write(ex.StackTrace);
                    return 0;
                }
            }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataNum(value, _production);
                OnPropertyChanged("Production");
            }
        }

        public int ProductionSince
        {
            get
            {
                try
                {
                    return AwnFieldCodec.Instance.GetFieldDataNum(_productionSince);
                }
                catch (AwnIllegalNumberException ex)
                {
                    Trace.WriteLine("AwnVehicle PrS --> " + ex.Message);
                    Trace.Write(ex.StackTrace);
                    return 0;
                }
            }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataNum(value, _productionSince);
                OnPropertyChanged("ProductionSince");
            }
        }

        public int ProductionUntil
        {
            get
            {
                try
                {
                    return AwnFieldCodec.Instance.GetFieldDataNum(_productionUntil);
                }
                catch (AwnIllegalNumberException ex)
                {
                    Trace.WriteLine("AwnVehicle PrU --> " + ex.Message);
                    Trace.Write(ex.StackTrace);
                    return 0;
                }
            }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataNum(value, _productionUntil);
                OnPropertyChanged("ProductionUntil");
            }
        }

        public AwnDateTime Registration
        {
            get { return new AwnDateTime(_registration); }
            set
            {
                value.GetData().CopyTo(_registration, 0);
                OnPropertyChanged("Registration");
            }
        }

        public AwnBrakeType SecondaryBrake
        {
            get { return (AwnBrakeType) AwnFieldCodec.Instance.GetFieldDataChar(_secondaryBrake); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataChar((char) value, _secondaryBrake);
                OnPropertyChanged("SecondaryBrake");
            }
        }

        public AwnBrakeType ServiceBrake
        {
            get { return (AwnBrakeType) AwnFieldCodec.Instance.GetFieldDataChar(_serviceBrake); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataChar((char) value, _serviceBrake);
                OnPropertyChanged("ServiceBrake");
            }
        }

        public string Symptom
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_symptom); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _symptom);
                OnPropertyChanged("Symptom");
            }
        }

        public string TecDocKey
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_tecDocKey); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _tecDocKey);
                OnPropertyChanged("TecDocKey");
            }
        }

        public string TechnicalMaximumWeight
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_technicalMaximumWeight); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _technicalMaximumWeight);
                OnPropertyChanged("TechnicalMaximumWeight");
            }
        }

        public AwnTransmission Transmission
        {
            // Transmission is the last entry of the leading block; the next bytes in the stream
            // belong to the trailing block or, for a short record, to the 66 reserved bytes.
            get { return (AwnTransmission) AwnFieldCodec.Instance.GetFieldDataChar(_transmission); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataChar((char) value, _transmission);
                OnPropertyChanged("Transmission");
            }
        }

        public string TypeKey
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_typeKey); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _typeKey);
                OnPropertyChanged("TypeKey");
            }
        }

        public string Tyres
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_tyres); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _tyres);
                OnPropertyChanged("Tyres");
            }
        }

        public AwnVehicleUse Use
        {
            get { return (AwnVehicleUse) AwnFieldCodec.Instance.GetFieldDataChar(_use); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataChar((char) value, _use);
                OnPropertyChanged("Use");
            }
        }

        public string VerballyTypeDescription
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_verballyTypeDescription); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _verballyTypeDescription);
                OnPropertyChanged("VerballyTypeDescription");
            }
        }

        public string Weight
        {
            get { return AwnFieldCodec.Instance.GetFieldDataAscii(_weight); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataAscii(value, _weight);
                OnPropertyChanged("Weight");
            }
        }

        public AwnWeightUnit WeightUnit
        {
            // Weight is kept as text and its unit as a separate one-character code, so changing
            // Weight leaves WeightUnit as it was.
            get { return (AwnWeightUnit) AwnFieldCodec.Instance.GetFieldDataChar(_weightUnit); }
            set
            {
                AwnFieldCodec.Instance.SetFieldDataChar((char) value, _weightUnit);
                OnPropertyChanged("WeightUnit");
            }
        }

        // ReSharper restore InconsistentNaming

        #region AwnData

        public override object Clone()
        {
            // Builds the copy through the constructor overload that takes an AwnVehicle.
            return new AwnVehicle(this);
        }

        public override void LoadFromStream(System.IO.Stream stream, int max)
        {
            // When resource flag 248 is off, nothing is read: the stream position stays where it
            // was and every buffer keeps its previous content.
            if (!AwnResourceStore.Current.GetFlag(248))
            {
                return;
            }
            // A limit below MaxDataSize1 also returns early without consuming any bytes, so the
            // caller finds the stream untouched and the buffers unchanged.
            if (max < MaxDataSize1)
            {
                return;
            }

            // Once the two early returns are passed, the leading block is read, filling the 49
            // buffers in GetLeadingFields order.
            ReadFields(stream, GetLeadingFields());

            // With room for the full layout, the trailing block, including _reserved, is read as
            // stored, and the method returns before the reset below.
            if (max >= MaxDataSize2)
            {
                ReadFields(stream, GetTrailingFields());
                return;
            }

            // In the short layout only 66 bytes follow the leading block; they are read into
            // _reserved through the ReadFully overload that takes a count. For example, a limit of
            // at least MaxDataSize1 but below MaxDataSize2 consumes the leading block plus these
            // 66 bytes and nothing more.
            AwnHeader.ReadFully(stream, _reserved, 66);
            // These ten text fields have no source in the short layout. They are cleared through
            // the codec instead of keeping whatever an earlier load or set left in them. Clearing
            // bypasses the properties, so no change notifications are raised for them.
            foreach (var field in new[]
            {
                _governmentId, _oemKey1, _oemProvider1, _oemKey2, _oemProvider2,
                _oemKey3, _oemProvider3, _location, _color, _fleetNumber
            })
            {
                AwnFieldCodec.Instance.ClearFieldData(field);
            }
            // The remaining trailing values are set through their properties, so unlike the
            // cleared fields these three raise PropertyChanged. DeRegistration becomes a date of
            // type NotUsed and both flags become false.
            DeRegistration = new AwnDateTime(AwnDateTimeType.NotUsed);
            IsRegistered = false;
            HasEmissionCode = false;
        }

        public override void SaveToStream(System.IO.Stream stream)
        {
            // With flag 252 set, nothing is written and the stream is left untouched.
            if (AwnResourceStore.Current.GetFlag(252))
            {
                return;
            }

            // When saving runs, both blocks are written, so a record loaded from the short layout
            // is saved in the full layout, with its reset trailing values.
            WriteFields(stream, GetLeadingFields());
            WriteFields(stream, GetTrailingFields());
        }

        #endregion

        private byte[][] GetLeadingFields()
        {
            // The order of this list is the stream layout of the leading block, shared by reading
            // and writing; moving, adding or removing an entry changes the format on both sides. A
            // new array is built on each call, but it holds references to the field buffers, not
            // copies.
            return new[]
            {
                _licensePlate, _identificationNumber, _kbaNumber, _manufacturer, _model,
                _mileage, _lastVisit, _engineVolume, _enginePower, _fuel,
                _isCatalytic, _isTurbo, _maxRpm, _motorCode, _ignitionSystem,
                _gearCode, _registration, _lastRegistration, _productionSince, _productionUntil,
                _weight, _brakingSystem, _serviceBrake, _secondaryBrake, _parkingBrake,
                _parkingBrakeControl, _parkingBrakeAxle, _is4x4, _noiseTestRpm, _noise,
                _tyres, _symptom, _category, _kbaNumber1, _typeKey,
                _tecDocKey, _countryId, _verballyTypeDescription, _isDieselEdc, _permissibleMaximumWeight,
                _technicalMaximumWeight, _maximumTrailingLoad, _weightUnit, _exhaustTracts, _use,
                _motorIdentificationNumber, _production, _numberOfAxles, _transmission
            };
        }

        private byte[][] GetTrailingFields()
        {
            // The trailing block ends with _reserved. Its first ten entries are the same ten
            // fields LoadFromStream clears when the limit is too small for this block, so the two
            // lists must be kept in step.
            return new[]
            {
                _governmentId, _oemKey1, _oemProvider1, _oemKey2, _oemProvider2,
                _oemKey3, _oemProvider3, _location, _color, _fleetNumber,
                _deRegistration, _isRegistered, _hasEmissionCode, _reserved
            };
        }

        private static void ReadFields(System.IO.Stream stream, byte[][] fields)
        {
            foreach (var field in fields)
            {
                // Each buffer is filled to its full length before the next one starts, so the
                // buffer lengths alone decide where each field begins in the stream.
                AwnHeader.ReadFully(stream, field);
            }
        }

        private static void WriteFields(System.IO.Stream stream, byte[][] fields)
        {
            foreach (var field in fields)
            {
                // Each buffer is written whole, so every field takes its full width in the output
                // no matter how long the value stored in it is.
                stream.Write(field, 0, field.Length);
            }
        }
    }
}

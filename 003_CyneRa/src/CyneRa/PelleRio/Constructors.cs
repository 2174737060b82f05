using System;
using System.IO;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.PelleRio
{
    // Constructors of the records. A field's width is its byte count on the stream (AwnLen: two
    // bytes a char); a time field is the 28 bytes of AwnDateTime.GetData. A new record is blank:
    // empty text, blank chars, zero numbers, times without a value.

    public sealed partial class AwnHeader
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnHeader()
        {
            _id = new byte[AwnLen.BytesPerChar];
            _version = new byte[AwnLen.LengthProtocolVersionField];
            _dId = new byte[AwnLen.LengthServiceID];
            _dLoc = new byte[AwnLen.LengthServiceLocation];
            _time = new AwnDateTime(DateTime.Now).GetData();
            Id = AwnHeaderId.SendId;
            Version = DefaultVersion;
            DId = string.Empty;
            DLoc = string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnHeader(IAwnHeader source) : this()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                source.SaveToStream(stream);
                stream.Position = 0;
                LoadFromStream(stream);
            }
        }
    }

    public sealed partial class AwnDateTime
    {
        /// <summary>The current time.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnDateTime() : this(DateTime.Now)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnDateTime(DateTime time)
        {
            this.time = time;
            Type = AwnDateTimeType.Normal;
        }

        /// <summary>A marker value; Normal (Now) is the current time.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnDateTime(AwnDateTimeType type)
        {
            Type = type;
            time = type == AwnDateTimeType.Normal ? DateTime.Now : new DateTime(0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnDateTime(byte[] data)
        {
            SetData(data);
        }
    }

    public partial class AwnData
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnData()
        {
            data = new byte[0];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnData(int length)
        {
            data = new byte[length * 2];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnData(string data) : this()
        {
            Data = data;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnData(IAwnData source) : this()
        {
            CopyFrom(source);
        }

        /// <summary>Takes over the payload of source as it would travel on the stream.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void CopyFrom(IAwnData source)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                source.SaveToStream(stream);
                stream.Position = 0;
                LoadFromStream(stream, source.DataLength);
            }
        }
    }

    public sealed partial class AwnFile
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnFile()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnFile(string fileName)
        {
            FileName = fileName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnFile(IAwnData source) : base(source)
        {
        }
    }

    public sealed partial class AwnMemory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnMemory() : this(new MemoryStream())
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnMemory(MemoryStream stream)
        {
            memoryData = stream;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnMemory(IAwnMemory source) : this(new MemoryStream(source.MemoryData.ToArray()))
        {
        }
    }

    public sealed partial class AwnReference
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnReference()
        {
            id = new byte[AwnLen.BytesPerChar];
            kbaNumber = new byte[20];
            customerNumber = new byte[20];
            licensePlate = new byte[30];
            vehicleIdentificationNumber = new byte[40];
            order = new byte[AwnLen.LengthServiceID];
            foreach (byte[] field in new[] { kbaNumber, customerNumber, licensePlate, vehicleIdentificationNumber, order })
                FieldCodec.SetString(string.Empty, field);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnReference(IAwnReference source) : this()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                source.SaveToStream(stream);
                stream.Position = 0;
                LoadFromStream(stream);
            }
        }
    }

    public sealed partial class AwnSend
    {
        /// <summary>A send with a new header, so that it can load a whole frame (016's saved lists).</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnSend()
        {
            Header = new AwnHeader();
            _operation = new byte[AwnLen.BytesPerChar];
            _pos = new byte[8];
            _result = new byte[AwnLen.LengthInfo];
            _dataType = new byte[AwnLen.BytesPerChar];
            _dataLength = new byte[8];
            Reference = null;
            Data = null;
            Pos = 0;
            Result = string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnSend(IAwnSend source) : this()
        {
            if (source.Header != null)
                Header = (IAwnHeader)source.Header.Clone();
            Reference = (IAwnReference)source.Reference.Clone();
            Data = (IAwnData)source.Data.Clone();
            Memory.Copy((char)source.Operation, _operation);
            Pos = source.Pos;
            Result = source.Result;
        }
    }

    public sealed partial class AwnReady
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnReady()
        {
            repeatData = new byte[AwnLen.BytesPerChar];
            repeatSinceData = AwnDateTime.NotUsed.GetData();
            Header = new AwnHeader { Id = AwnHeaderId.ReadyId };
            Repeat = AwnRepeat.Last;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnReady(AwnReady source) : this()
        {
            Header = (IAwnHeader)source.Header.Clone();
            source.repeatData.CopyTo(repeatData, 0);
            source.repeatSinceData.CopyTo(repeatSinceData, 0);
        }
    }

    public sealed partial class AwnMessage
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnMessage()
        {
            Number = 0;
            Text = string.Empty;
            Severity = AwnMessageSeverity.Undefined;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnMessage(IAwnMessage source) : this()
        {
            if (source.Header != null)
                Header = (IAwnHeader)source.Header.Clone();
            Number = source.Number;
            Text = source.Text;
            Severity = source.Severity;
        }
    }

    public sealed partial class AwnOrder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnOrder()
        {
            customerNumber = new byte[20]; customerLastName = new byte[60]; customerFirstName = new byte[60];
            customerAddress = new byte[80]; customerZip = new byte[20]; customerCity = new byte[60];
            customerTel = new byte[40]; customerFax = new byte[40]; customerComment = new byte[100];
            orderDId = new byte[AwnLen.LengthServiceID]; orderPlannedDLoc = new byte[AwnLen.LengthServiceLocation];
            orderRealDLoc = new byte[AwnLen.LengthServiceLocation];
            orderPlannedStart = new byte[28]; orderRealStart = new byte[28];
            orderPlannedEnd = new byte[28]; orderRealEnd = new byte[28];
            orderPlannedWorker = new byte[40]; orderRealWorker = new byte[40]; orderText = new byte[100];
            orderState = new byte[AwnLen.BytesPerChar];
            vehicleCustomerNumber = new byte[20]; vehicleDBNumber = new byte[20]; vehicleLicensePlate = new byte[30];
            vehicleIdentificationNumber = new byte[40]; vehicleKbaNumber = new byte[20]; vehicleManufacturer = new byte[40];
            vehicleModel = new byte[60]; vehicleMileage = new byte[20]; vehicleLastVisit = new byte[28];
            resultCode = new byte[AwnLen.BytesPerChar]; permission = new byte[AwnLen.BytesPerChar];
            nextInspection = new byte[28];
            // A double is written as 8 chars (BufferConverter.ConstructDouble).
            nominalAmount = new byte[16]; actualAmount = new byte[16];
            itemNumber = new byte[40]; customerCompany = new byte[60]; customerTitle = new byte[20];
            customerMobilePhone = new byte[40]; customerState = new byte[40]; vehicleCategory = new byte[20];
            vehicleKbaNumber1 = new byte[20]; vehicleTypeKey = new byte[20]; vehicleTecDocKey = new byte[20];
            vehicleCountryId = new byte[20]; amountUnit = new byte[AwnLen.BytesPerChar]; generalUserId = new byte[40];
            expertiseNumber = new byte[40]; motorVehicleExpert = new byte[60];
            // The base fields take 1618 bytes: with the 28 that follow them, MaxDataSize1 chars.
            itemNumberExtended = new byte[80]; vehicleGovernmentId = new byte[40]; vehicleLocation = new byte[40];
            orderPlannedWorkerCode = new byte[20]; orderRealWorkerCode = new byte[20];
            orderPlannedWorkerExtended = new byte[100]; orderRealWorkerExtended = new byte[100];
            orderPlannedGroup = new byte[40]; orderRealGroup = new byte[40]; orderComment = new byte[500];
            orderSecurityToken = new byte[80]; customerTelOffice = new byte[40]; customerEmail = new byte[100];
            customerSocialAccount = new byte[100]; customerSocialProvider = new byte[40];
            customerVoIPAccount = new byte[100]; customerVoIPProvider = new byte[40];
            // Base, extended fields and reserved take MaxDataSize2 chars.
            reserved = new byte[596];
            foreach (byte[] field in BaseFields())
                AwnBuffer.Clear(field);
            foreach (byte[] field in ExtendedFields())
                AwnBuffer.Clear(field);
            AwnBuffer.Clear(reserved);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnOrder(Interfaces.IAwnOrder source) : this()
        {
            CopyFrom(source);
        }
    }

    public sealed partial class AwnVehicle
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnVehicle()
        {
            _licensePlate = new byte[30]; _identificationNumber = new byte[40]; _kbaNumber = new byte[20];
            _manufacturer = new byte[40]; _model = new byte[60]; _mileage = new byte[20];
            _lastVisit = new byte[28]; _engineVolume = new byte[20]; _enginePower = new byte[8];
            _fuel = new byte[AwnLen.BytesPerChar]; _isCatalytic = new byte[AwnLen.BytesPerChar];
            _isTurbo = new byte[AwnLen.BytesPerChar]; _maxRpm = new byte[20]; _motorCode = new byte[20];
            _ignitionSystem = new byte[40]; _gearCode = new byte[20]; _registration = new byte[28];
            _lastRegistration = new byte[28]; _productionSince = new byte[8];
            _productionUntil = new byte[8]; _weight = new byte[20]; _brakingSystem = new byte[40];
            _serviceBrake = new byte[AwnLen.BytesPerChar]; _secondaryBrake = new byte[AwnLen.BytesPerChar];
            _parkingBrake = new byte[AwnLen.BytesPerChar]; _parkingBrakeControl = new byte[AwnLen.BytesPerChar];
            _parkingBrakeAxle = new byte[AwnLen.BytesPerChar]; _is4x4 = new byte[AwnLen.BytesPerChar];
            _noiseTestRpm = new byte[8]; _noise = new byte[8]; _tyres = new byte[80]; _symptom = new byte[400];
            _category = new byte[20]; _kbaNumber1 = new byte[20]; _typeKey = new byte[20]; _tecDocKey = new byte[20];
            _countryId = new byte[20]; _verballyTypeDescription = new byte[336];
            _isDieselEdc = new byte[AwnLen.BytesPerChar]; _permissibleMaximumWeight = new byte[20];
            _technicalMaximumWeight = new byte[20]; _maximumTrailingLoad = new byte[20];
            _weightUnit = new byte[AwnLen.BytesPerChar]; _exhaustTracts = new byte[8];
            _use = new byte[AwnLen.BytesPerChar]; _motorIdentificationNumber = new byte[40]; _production = new byte[8];
            _numberOfAxles = new byte[8]; _transmission = new byte[AwnLen.BytesPerChar];
            // The leading fields take 1580 bytes: with the 66 that follow them, MaxDataSize1 chars.
            _governmentId = new byte[40]; _oemKey1 = new byte[40]; _oemProvider1 = new byte[40];
            _oemKey2 = new byte[40]; _oemProvider2 = new byte[40]; _oemKey3 = new byte[40];
            _oemProvider3 = new byte[40]; _location = new byte[40]; _color = new byte[40]; _fleetNumber = new byte[40];
            _deRegistration = new byte[28]; _isRegistered = new byte[AwnLen.BytesPerChar];
            _hasEmissionCode = new byte[AwnLen.BytesPerChar];
            // Leading and trailing fields take MaxDataSize2 chars.
            _reserved = new byte[1682];
            foreach (byte[] field in GetLeadingFields())
                AwnFieldCodec.Instance.ClearFieldData(field);
            foreach (byte[] field in GetTrailingFields())
                AwnFieldCodec.Instance.ClearFieldData(field);
        }

        /// <summary>Copies the fields of source as they travel on the stream.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnVehicle(IAwnVehicle source) : this()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                source.SaveToStream(stream);
                stream.Position = 0;
                ReadFields(stream, GetLeadingFields());
                ReadFields(stream, GetTrailingFields());
            }
        }
    }
}

namespace CyneRa.PelleRio
{
using System.Runtime.CompilerServices;

    /// <summary>
    /// Base class for all AWN-based classes
    /// </summary>
    public
    abstract
    class AwnLen
    {

        #region public constants

    #region internal constants
        /// <summary>
        /// Field widths used as BufferConverter buffers are byte counts, so a width of N holds N/2
        /// chars. For example, LengthServiceID 20 holds 10 chars, and MaxNumber 9999 needs 4 chars
        /// (8 bytes). An odd width leaves one byte that ConstructString fills and ParseRawString
        /// must decode. Changing any width changes the wire layout for every peer, so each value
        /// has to match the other end exactly.
        /// </summary>
        internal const int BytesPerChar = 2;
    #endregion
        /// <summary>
        /// Length of a serviceID
        /// </summary>
        public const int LengthServiceID = 20;

        /// <summary>
        /// Length of a service location
        /// </summary>
        public const int LengthServiceLocation = 20;

        /// <summary>
        /// Maximum width of a <see cref="CyneRa.PelleRio.AwnSettings.LicenseToCheck"/> string.
        /// </summary>
        /// <remarks>
        /// Note that, depending on the version of AWN being used, only some fractions
        /// of this constant are applicable to <see cref="CyneRa.PelleRio.AwnSettings.LicenseToCheck"/>. 
        /// Theferore, it is recommended to always construct your backend to support
        /// this length, and to use the standard ("CORE") version of AWN.
        /// </remarks>
        public const int LengthServiceLicense = 40;

        /// <summary>
        /// Maximum width of the values that are available in
        /// ProtocolVersion.
        /// 
        /// Put anything larger here and all strings come out truncated.
        /// </summary>
        public const int LengthProtocolVersion = 10;

        #endregion
        #region internal constants
        /// <summary>
        /// This length equals the width of the typical AWN packet
        /// </summary>
        internal const int LengthPacket = 160;

        /// <summary>
        /// The number of bytes for a port.
        /// </summary>
        internal const int LengthPort = 2;

        /// <summary>
        /// The maximum width of the command field in the AWN packets
        /// </summary>
        internal const int LengthCommand = 20;

        /// <summary>
        /// The maximum width of the SerialNumber field
        /// </summary>
        internal const int LengthSerialNumber = 20;

        /// <summary>
        /// The max. with of the HostName field.
        /// </summary>
        internal const int LengthHostName = 20;

        /// <summary>
        /// Port when verifying registration
        /// </summary>
        internal const int LengthRegistrationPort = 60;

        /// <summary>
        /// The width of the FIrstEchelonHostName field.
        /// </summary>
        internal const int LengthFirstEchelonHostName = 60;

        /// <summary>
        /// Size of Application name field
        /// </summary>
        internal const int LengthApplicationName = 60;

        /// <summary>
        /// Override default routing of applications
        /// </summary>
        internal const int LengthRoutingOverride = 18;

        /// <summary>
        /// Setting up second echelon for FastApp failovers
        /// </summary>
        internal const int LengthSecondEchelonHostName = 60;

        /// <summary>
        /// Size of application dump module name field
        /// </summary>
        internal const int LengthDumpModuleName = 40;

        /// <summary>
        /// Size of application dump module name field
        /// </summary>
        internal const int LengthAlternateDumpModuleName = 40;

        /// <summary>
        /// Size of Application name field
        /// </summary>
        internal const int LengthLongApplicationName = 100;

        /// <summary>
        /// This field designates the length of the ProtocolVersion field.
        ///
        /// Although it's currently set to 12 bytes, it really has only
        /// 10 bytes of payload. The rest is all spaces (32) and zeros.
        /// </summary>
        internal const int LengthProtocolVersionField = 12;

        /// <summary>
        /// Size of info field
        /// </summary>
        internal const int LengthInfo = 36;

        /// <summary>
        /// Length of the certificate
        /// </summary>
        internal const int LengthCertificate = 60;

        /// <summary>
        /// Length of the FCM active fields
        /// </summary>
        internal const int LengthFcmActive = 30;

        /// <summary>
        /// Max. length of the board id
        /// </summary>
        internal const int LengthBoardId = 50;

        /// <summary>
        /// Max. length of the ip address field.
        /// <seealso cref="CyneRa.PelleRio.AwnSettings.LocalAddr"/>
        /// </summary>
        internal const int LengthLocalAddress = 20;

        /// <summary>
        /// Max. length of a URL
        /// </summary>
        internal const int LengthUrl = 80;

        /// <summary>
        /// Max. length of SessionID
        /// </summary>
        internal const int LengthSessionId = 40;

        /// <summary>
        /// Length that DateTime strings use
        /// </summary>
        internal const int LengthDateTime = 20;

        /// <summary>
        /// Max length that ProductName fields can use
        /// </summary>
        internal const int LengthProductName = 12;

        /// <summary>
        /// Max length that ProductName fields can use
        /// </summary>
        internal const int LengthAlternateProductName = 12;

        /// <summary>
        /// The Max. length of the Policy field
        /// </summary>
        internal const int LengthPolicy = 36;

        /// <summary>
        /// Max. length of the Key field
        /// </summary>
        internal const int LengthKey = 30;

        /// <summary>
        /// Max. length of the IP address field
        /// </summary>
        internal const int LengthIpAddress = 20;

        /// <summary>
        /// Max. length of the ApplicationVersion field
        /// </summary>
        internal const int LengthApplicationVersion = 12;

        /// <summary>
        /// Max. length of the OSKernel field
        /// </summary>
        internal const int LengthOSKernel = 8;

        /// <summary>
        /// Max. length of the Platform field
        /// </summary>
        internal const int LengthPlatform = 160;

        /// <summary>
        /// Max. length of the Reserved field.
        /// </summary>
        internal const int LengthReserved = 6;

        /// <summary>
        /// Max. length of the Description field
        /// </summary>
        internal const int LengthDescription = 8;

        /// <summary>
        /// Max. length of the Hz field
        /// </summary>
        internal const int LengthHz = 8;

        /// <summary>
        /// Max. length of the ModuleName field
        /// </summary>
        internal const int LengthModuleName = 12;

        /// <summary>
        /// Max. length of the Model field
        /// </summary>
        internal const int LengthModel = 6;

        /// <summary>
        /// Max. length of the VendorID field
        /// </summary>
        internal const int LengthVendorId = 40;

        /// <summary>
        /// Max. length of the OSVersion field.
        /// </summary>
        internal const int LengthOSVersion = 60;

        /// <summary>
        /// Max. length of the Date field
        /// </summary>
        internal const int LengthDate = 20;

        /// <summary>
        /// max. length of the Build field.
        /// </summary>
        internal const int LengthBuild = 158;

        /// <summary>
        /// Max. length of the BackdoorAWN field
        /// </summary>
        internal const int LengthBackdoorAwn = 26;

        /// <summary>
        /// The Max. length of the UptimeStart field.
        /// </summary>
        internal const int LengthUptimeStart = 20;

        /// <summary>
        /// Max. length of the password field.
        /// </summary>
        internal const int LengthPassword = 30;

        /// <summary>
        /// Length of the Keys field
        /// </summary>
        internal const int LengthKeys = 160;

        /// <summary>
        /// Length of the BanKeys field
        /// </summary>
        internal const int LengthBanKeys = 150;

        /// <summary>
        /// Length of the Index field (FCM Active)
        /// </summary>
        internal const int LengthFcmIndex = 10;

        /// <summary>
        /// Length of the ProductName field in FCM active
        /// </summary>
        internal const int LengthFcmProductName = 28;

        /// <summary>
        /// Length of the CPUType field in FCM active
        /// </summary>
        internal const int LengthFcmCpuType = 8;

        /// <summary>
        /// Length of the Year field
        /// </summary>
        internal const int LengthYear = 16;

        /// <summary>
        /// Length of the Owner field
        /// </summary>
        internal const int LengthOwner = 30;

        /// <summary>
        /// Length of the X509 certificate field.
        /// </summary>
        internal const int LengthX509Certificate = 700;

        /// <summary>
        /// Length of the Internalname field in AWN-50 packets
        /// </summary>
        internal const int LengthInternalName = 44;

        /// <summary>
        /// Length of the AWN Version field in AWN-50 packets
        /// </summary>
        internal const int LengthAwnVersion = 36;
        #endregion
        #region internal constants
        /// <summary>
        /// Size of authenticator field in AWN-50
        /// </summary>
        internal const int LengthAuthenticator = 20;

        /// <summary>
        /// Length of OSVersion field in AWN-30 and older packets.
        /// </summary>
        internal const int LengthOSVersionAwn30 = 60;

        /// <summary>
        /// Length of BackdoorAWN field in AWN-30 and older packets.
        /// </summary>
        internal const int LengthBackdoorAwnAwn30 = 80;

        /// <summary>
        /// Length of the Info field in AWN-30 packets.
        /// </summary>
        internal const int LengthInfoAwn30 = 80;

        /// <summary>
        /// Length of Keys field in AWN-30 and older packets
        /// </summary>
        internal const int LengthKeysAwn30 = 200;

        /// <summary>
        /// Length of BanKeys field in AWN-30 and older packets
        /// </summary>
        internal const int LengthBanKeysAwn30 = 200;

        /// <summary>
        /// Size of the InternalName field in AWN-30 and older packets
        /// </summary>
        internal const int LengthInternalNameAwn30 = 40;

        /// <summary>
        /// Size of the BuildType field in AWN-30 and older packets
        /// </summary>
        internal const int LengthBuildTypeAwn30 = 80;

        /// <summary>
        /// Size of the AWNVersion field in AWN-30 and older packets
        /// </summary>
        internal const int LengthAwnVersionAwn30 = 40;
        #endregion
        #region internal constants
        /// <summary>
        /// Length of the X509 field in AWN-30 and older packets
        /// </summary>
        internal const int LengthX509Awn30 = 60;

        /// <summary>
        /// Length of the password field in AWN-30 and older packets
        /// </summary>
        internal const int LengthPasswordAwn30 = 20;

        /// <summary>
        /// Length of ApplicationName field in the AWN-30 and older packets
        /// </summary>
        internal const int LengthApplicationNameAwn30 = 40;

        /// <summary>
        /// Length of the Frozen field in the AWN-30 and older packets
        /// </summary>
        internal const int LengthFrozenAwn30 = 28;

        /// <summary>
        /// Length of the ApplicationDirectory field in AWN-30 and older packets
        /// </summary>
        internal const int LengthApplicationDirectoryAwn30 = 66;

        /// <summary>
        /// Length of a TransactionID in AWN-50 packets
        /// </summary>
        internal const int LengthTransactionId = 836;

        /// <summary>
        /// Length of a Certificate in an AWN-50 packet
        /// </summary>
        internal const int LengthCertificateAwn50 = 1686;

        /// <summary>
        /// Largest number that a numeric field can hold
        /// </summary>
        internal const int MaxNumber = 9999;
        #endregion

        /// <summary>
        /// The default constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected
        AwnLen()
        {
// Runs on every construction of any derived class, before that class's own constructor body.
IIPMHHJKJOOBHIPNBBAKIKLBJOEHIBIJJDGA.CKMIOCHGNDDMAMLJAGIMLLBECNBKFOGGMLBM.DKBmrRIsrLwwbFYaAbm41();
        }

        internal static bool ReturnsTrue()
        {
            return true;
        }

        internal static bool ReturnsFalse()
        {
            return false;
        }
    }
}

using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using LANNELIO.Devices.FwUpdate.Properties;

namespace LANNELIO.Devices.FwUpdate
{
    /// <summary>
    /// A firmware of the firmware folder for one product, hardware and firmware major version:
    /// ExtractFiles unpacks the signed product file (zip) or copies the data file into a folder of
    /// its own in the temp folder, RemoveFiles deletes that folder. It converts to the update of a
    /// BSM device (BSMUpdateFW) or of a controller (STMUpdateFW).
    /// </summary>
    public class SignedBinary
    {
        public string ProductType { get; }
        public int HwVersion { get; }
        public int FwMajor { get; }
        public string? SignedProductFile { get; }
        public string? DataFile { get; }
        public string Channel { get; }

        /// <summary>
        /// Null until ExtractFiles.
        /// </summary>
        public string? SoftwareFileDir { get; private set; }

        public SignedBinary(string productType, int hwVersion, int fwMajor, string? signedProductFile, string? dataFile, string channel)
        {
            ProductType = productType;
            HwVersion = hwVersion;
            FwMajor = fwMajor;
            SignedProductFile = signedProductFile;
            DataFile = dataFile;
            Channel = channel;
        }

        public void ExtractFiles()
        {
            if (SoftwareFileDir != null)
                return;
            var dir = Path.Combine(Path.GetTempPath(), $"{ProductType}_HW{HwVersion}_{FwMajor}_{Channel}_{Guid.NewGuid():N}");
            Directory.CreateDirectory(dir);
            try
            {
                if (SignedProductFile != null)
                    ZipFile.ExtractToDirectory(SignedProductFile, dir);
                if (DataFile != null)
                    File.Copy(DataFile, Path.Combine(dir, Path.GetFileName(DataFile)));
            }
            catch
            {
                Directory.Delete(dir, true);
                throw;
            }
            SoftwareFileDir = dir;
        }

        public void RemoveFiles()
        {
            if (SoftwareFileDir != null && Directory.Exists(SoftwareFileDir))
                Directory.Delete(SoftwareFileDir, true);
            SoftwareFileDir = null;
        }

        public static implicit operator BSMUpdateFW(SignedBinary binary) => new BSMUpdateFW(binary);

        public static implicit operator STMUpdateFW(SignedBinary binary) => new STMUpdateFW(binary);
    }

    /// <summary>
    /// The update file of a firmware: File in SoftwareFileDir, once ExtractFiles has run.
    /// </summary>
    public abstract class UpdateFW
    {
        protected readonly SignedBinary binary;

        public string? SoftwareFileDir => binary.SoftwareFileDir;
        public string? File { get; private set; }
        public Version? Version { get; private set; }

        protected UpdateFW(SignedBinary binary)
        {
            this.binary = binary;
        }

        /// <summary>
        /// Extracts the firmware if needed and finds its update file, whose major version must be
        /// the firmware's.
        /// </summary>
        public void ExtractFiles()
        {
            binary.ExtractFiles();
            File = FindFile();
            Version = File == null ? null : ReadVersion(Path.Combine(SoftwareFileDir, File));
            if (Version?.Major != binary.FwMajor)
                throw new InvalidDataException(string.Format(ErrorStrings.INVALID_UPDATE_FILE, File ?? binary.SignedProductFile ?? binary.DataFile));
        }

        public void RemoveFiles() => binary.RemoveFiles();

        protected abstract string? FindFile();

        protected abstract Version? ReadVersion(string path);
    }

    /// <summary>
    /// Update of a BSM device: the .bsm or .bsm2 file of the signed product file.
    /// </summary>
    public class BSMUpdateFW : UpdateFW
    {
        public BSMUpdateFW(SignedBinary binary) : base(binary)
        {
        }

        protected override string? FindFile() => Directory.GetFiles(SoftwareFileDir)
            .Select(Path.GetFileName)
            .FirstOrDefault(f => f.EndsWith(".bsm", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".bsm2", StringComparison.OrdinalIgnoreCase));

        protected override Version? ReadVersion(string path) => BsmFwController.GetUpdateFileVersion(path);
    }

    /// <summary>
    /// Update of a controller (STM): the data file, versioned by its name.
    /// </summary>
    public class STMUpdateFW : UpdateFW
    {
        public STMUpdateFW(SignedBinary binary) : base(binary)
        {
        }

        protected override string? FindFile() => binary.DataFile == null ? null : Path.GetFileName(binary.DataFile);

        protected override Version? ReadVersion(string path) => FileFwInfoBsm.FromFile(path)?.Version;
    }
}

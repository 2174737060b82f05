using System.IO;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.PelleRio
{
    /// <summary>
    /// Factory to instantiate all available objects by the calling namespace.
    /// </summary>
    public static class AwnFactory
    {
        /// <summary>
        /// Create a instance of IAWNData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAwnData CreateAwnData(IAwnData source = null)
        {
            // A null source gives an empty object; any other source is copied through the copy
            // constructor.
            if (source == null)
            {
                return new AwnData();
            }
            return new AwnData(source);
        }

        /// <summary>
        /// Create a instance of IAWNData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAwnData CreateAwnData(string data = null)
        {
            // Both null and empty text give an empty object, so an empty string is never passed on
            // as data.
            if (!string.IsNullOrEmpty(data))
            {
                return new AwnData(data);
            }
            return new AwnData();
        }

        /// <summary>
        /// Create a instance of IAWNFile.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAwnFile CreateAwnFile(string fileName)
        {
            // A null or empty name gives a file object with no name instead of passing it to the
            // constructor.
            if (!string.IsNullOrEmpty(fileName))
            {
                return new AwnFile(fileName);
            }
            return new AwnFile();
        }

        /// <summary>
        /// Create a instance of IAWNFile.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAwnFile CreateAwnFile(IAwnData source = null)
        {
            if (source == null)
            {
                return new AwnFile();
            }
            return new AwnFile(source);
        }

        /// <summary>
        /// Create a instance of IAWNHeader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAwnHeader CreateAwnHeader(IAwnHeader source = null)
        {
            if (source == null)
            {
                return new AwnHeader();
            }
            return new AwnHeader(source);
        }

        /// <summary>
        /// Create a instance of AwnMemory
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAwnMemory CreateAwnMemory(IAwnMemory source = null)
        {
            if (source == null)
            {
                return new AwnMemory();
            }
            return new AwnMemory(source);
        }

        /// <summary>
        /// Create a instance of AwnMemory.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAwnMemory CreateAwnMemory(MemoryStream stream)
        {
            // A null stream gives an empty memory object instead of reaching the stream
            // constructor.
            if (stream == null)
            {
                return new AwnMemory();
            }
            return new AwnMemory(stream);
        }

        /// <summary>
        /// Create a instance of IAWNOrder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAwnOrder CreateAwnOrder(IAwnOrder source = null)
        {
            if (source == null)
            {
                return new AwnOrder();
            }
            return new AwnOrder(source);
        }

        /// <summary>
        /// Create a instance of IAWNReference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAwnReference CreateAwnReference(IAwnReference source = null)
        {
            if (source == null)
            {
                return new AwnReference();
            }
            return new AwnReference(source);
        }

        /// <summary>
        /// Create a instance of IAWNSend.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAwnSend CreateAwnSend(IAwnSend source = null)
        {
            if (source == null)
            {
                return new AwnSend();
            }
            return new AwnSend(source);
        }

        /// <summary>
        /// Create a instance of IAWNService.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAwnService CreateAwnService() => new AwnService();

        /// <summary>
        /// Create a instance of IAWNVehicle.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAwnVehicle CreateAwnVehicle(IAwnVehicle source = null)
        {
            if (source == null)
            {
                return new AwnVehicle();
            }
            return new AwnVehicle(source);
        }
    }
}

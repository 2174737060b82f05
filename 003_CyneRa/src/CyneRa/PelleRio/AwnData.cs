using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using CyneRa.PelleRio.Exceptions;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio.Interfaces;
using System.IO;

namespace CyneRa.PelleRio
{
    public partial class AwnData:
        IAwnData, 
        ICloneable,
        INotifyPropertyChanged,
        IDisposable
    {
        public const int MaxDataSize1               = 823;
        public const int MaxDataSize2               = 1847;

        /// <summary>
        /// Upper bound in bytes for the UTF-16 payload, two bytes per character, so at most
        /// MaxDataSize2 characters (1847 chars, 3694 bytes).
        /// </summary>
        private const int MaxDataSize               = MaxDataSize2 * 2;

        private byte[] data;
        private bool disposed;
        #region Properties
        public String Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Refreshes data from SaveToStream first, so an override of the save format
                // decides what the getter decodes.
                OnGetData();
                return Encoding.Unicode.GetString(data);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // An over-long string is cut to MaxDataSize bytes rather than rejected; len / 2
                // below then keeps only whole characters.
                int len = Encoding.Unicode.GetByteCount( value );

                if ( len > MaxDataSize )
                    len = MaxDataSize;

                data = new byte[len];
                // Encodes only the first len / 2 chars, so data holds exactly the truncated
                // payload, e.g. 2000 chars become 1847 chars in 3694 bytes.
                Encoding.Unicode.GetBytes( value, 0, len / 2, data, 0 );
                // Runs the payload through LoadFromStream so an override can reshape it on every
                // assignment; the change event is raised only afterwards.
                OnSetData();

                OnPropertyChanged( "Data" );
            }
        }
        public virtual int DataLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get 
            {
                // Counts UTF-16 code units, not bytes.
                return data.Length / 2;
            }
        }
        #endregion

        #region Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual object Clone()
        {
            return new AwnData( this );
        }

        /// <summary>
        /// This function should no longer be use with Unicode support in protocol version 02.00. AwnData.Data is of type string. 
        /// If you need to transmit binary data, use AwnFile or AwnMemory instead.
        /// </summary>
        /// <param name="length">Length of bytes to convert to binary array</param>
        /// <returns>Binary array</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Obsolete("This function should no longer be use with Unicode support in protocol version 02.00. AwnData.Data is of type string. If you need to transmit binary data, use AwnFile or AwnMemory instead.")]
        public byte[] GetBytes( int length )
        {
            byte[] bytes;

            OnGetData();
            // A length of zero means "everything" and returns a copy of the whole buffer.
            if ( length == 0 )
            {
                bytes = new byte[data.Length];
                data.CopyTo( bytes, 0 );
                return bytes;
            }

            if ( length > MaxDataSize )
                throw new AwnIllegalDataSizeException( length );

            bytes = new byte[length];
            // A length above data.Length but within MaxDataSize leaves the extra bytes zero.
            Array.Copy( data, bytes, Math.Min( length, data.Length ) );
            return bytes;
        }

        /// <summary>
        /// This function should no longer be use with Unicode support in protocol version 02.00. AwnData.Data is of type string. 
        /// If you need to transmit binary data, use AwnFile or AwnMemory instead.
        /// </summary>
        /// <param name="n_data">Binary array (maximum Data Size)</param>
        /// <param name="length">Length of bytes to set from binary array</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Obsolete("This function should no longer be use with Unicode support in protocol version 02.00. AwnData.Data is of type string. If you need to transmit binary data, use AwnFile or AwnMemory instead.")]
        public void SetBytes( byte[] n_data, int length )
        {
            int l;
            // Takes the smaller of length and the array size, then enforces the byte cap.
            if ( length < n_data.Length )
                l = length;
            else
                l = n_data.Length;
            if ( l > MaxDataSize )
                throw new AwnIllegalDataSizeException( l );
            data = new byte[l];
            Array.Copy( n_data, data, l );

            OnSetData();
        }

        /// <summary>
        /// Loads the Data of AwnData from a stream.
        /// </summary>
        /// <param name="stream">Stream to load the Data from.</param>
        /// <param name="dataCols">Number of columns in the data.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void LoadFromStream( Stream stream, int dataCols )
        {
            // dataCols counts characters; more than MaxDataSize2 columns is clamped to the full
            // byte cap, otherwise two bytes per column, e.g. 10 columns read 20 bytes.
            int s = dataCols > MaxDataSize2 ? MaxDataSize : dataCols * 2;
            data = new byte[s];
            // Reads until the buffer is full; if the stream ends early, the rest of the buffer
            // stays zero.
            if ( s > 0 )
            {
                int read = 0;
                while ( read < s )
                {
                    int n = stream.Read( data, read, s - read );
                    if ( n <= 0 )
                        break;
                    read += n;
                }
            }
        }

        /// <summary>
        /// Saves the Data of AwnData to a stream.
        /// </summary>
        /// <param name="stream">Stream where to save the Data.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SaveToStream( Stream stream )
        {
            stream.Write( data, 0, data.Length );
        }
        #endregion

        #region Internal
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSetData()
        {
            try
            {
                // Wraps the current buffer read-only so LoadFromStream re-reads the bytes it is
                // about to replace.
                using ( MemoryStream stream = new MemoryStream( data, 0, data.Length, false, false ) )
                {
                    // Byte length halved back to the column count LoadFromStream expects.
                    LoadFromStream( stream, data.Length / 2 );
                }
            }
            catch ( IOException )
            { }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnGetData()
        {
            try
            {
                using ( MemoryStream stream = new MemoryStream() )
                {
                    SaveToStream( stream );
                    // Replaces data with exactly what SaveToStream emitted.
                    data = stream.ToArray();
                }
            }
            catch ( IOException )
            { }
        }
        #endregion

        #region Constructors and Descructors
        [MethodImpl(MethodImplOptions.NoInlining)]
        ~AwnData()
        {
            Dispose( false );
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnPropertyChanged( String propertyName )
        {
            if ( PropertyChanged != null )
                PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
        }
        #endregion

        #region IDisposable
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Dispose( true );
            // Skips the finaliser once disposal has run explicitly.
            GC.SuppressFinalize( this );
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Dispose( bool disposing )
        {
            // Serialises concurrent Dispose calls so the flag is set once; Dispose holds no
            // resources to release here.
            lock ( this )
            {
                if ( !disposed )
                {
                    disposed = true;
                }
            }
        }
        #endregion
    }
}

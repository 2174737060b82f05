using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

using CyneRa.PelleRio.Interfaces;

namespace CyneRa.PelleRio {
    /// <summary>
    /// it's an abstract class you can inherit for defining some classes
    /// of messages that can be sent or received by a client or a server
    /// </summary>
    public abstract class AwnObject : ICloneable, IAwnObject, INotifyPropertyChanged {
        #region Fields
        /// <summary>
        /// Stays null until Header is set, so header saves fail on an object whose
        /// header was never assigned.
        /// </summary>
        private IAwnHeader awnHeader;
        #endregion

        #region Methods
        public abstract void SaveToStream(Stream stream, bool header);
        public abstract bool LoadFromStream(Stream stream, bool header);
        public abstract object Clone();
        #endregion

        #region Properties
        public IAwnHeader Header {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return awnHeader;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                // Anything that is not an AwnHeader, null included, is replaced by a new
                // AwnHeader, so a set never leaves the header null.
                awnHeader = value as AwnHeader ?? new AwnHeader();
                OnPropertyChanged(nameof(Header));
            }
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// For notifying a property change
        /// </summary>
        /// <param name="propertyName">the name of the new property</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        #endregion

        #region AwnObject
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            // Only the header is shown here; subclasses add their own fields.
            return Header?.ToString() ?? string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}

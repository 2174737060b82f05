/*
 * An AwnData whose inherited Data holds a file name, with an option to delete that file on
 * dispose. Setting FileName resets DeleteFileOnDispose to false, so the flag must be set after the
 * name to take effect. Dispose does the delete under a lock on the instance and always reaches
 * base.Dispose.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.PelleRio
{
    /// <summary>
    /// AWN File Implementation.
    /// </summary>
    public sealed partial class AwnFile : AwnData, IAwnFile, IAwnData, ICloneable, INotifyPropertyChanged
    {
        private bool _deleteFileOnDispose;

        /// <summary>
        /// On Dispose delete FileName. Default = False.
        /// </summary>
        public bool DeleteFileOnDispose
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _deleteFileOnDispose;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _deleteFileOnDispose = value;
                OnPropertyChanged(StringTable.Get(228));
            }
        }

        /// <summary>
        /// Gets and Sets the File Name of the AWN Object.
        /// </summary>
        public string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.Data;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                base.Data = value;
                // A new name clears the flag, so a file that was marked for deletion under the old
                // name is not deleted by mistake.
                _deleteFileOnDispose = false;
                OnPropertyChanged(StringTable.Get(232));
            }
        }

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object Clone()
        {
            return new AwnFile(this);
        }

        /// <summary>
        /// Do cleanup
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            lock (this)
            {
                try
                {
                    // The file is deleted only on an explicit Dispose, never when disposing is
                    // false.
                    if (disposing && _deleteFileOnDispose)
                    {
                        // File.Delete does nothing when the file is absent, but it throws on a
                        // null or empty name; the finally block still disposes the base.
                        File.Delete(base.Data);
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }
    }
}

/*
 * Pairs a repeat mode with the DateTime from which repetition applies, as IAwnService and
 * IAwnObjectCore also declare.
 */
namespace CyneRa.PelleRio.Interfaces
{
    using System;

    public interface IAwnReady
    {
        #region Public properties

        CyneRa.PelleRio.AwnRepeat Repeat
        {
            get;
            set;
        }

        DateTime RepeatSince
        {
            get;
            set;
        }

        #endregion
    }
}

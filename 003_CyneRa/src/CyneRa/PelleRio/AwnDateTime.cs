/*
 * Converts a timestamp to and from a 28-byte UTF-16 field. The field holds either a 14-digit
 * yyyyMMddHHmmss time or one of three fixed marker strings. GetData picks the text from Type and
 * encodes it. SetData decodes the bytes, checks them against the markers first, and only then
 * parses them as a date. Type and time together are the state, and the static NotUsed, QueryAll
 * and QueryLast instances stand for the three marker types.
 */
using System;
using System.Text;
using System.Globalization;
using CyneRa.PelleRio.Exceptions;
using System.Runtime.CompilerServices;

namespace CyneRa.PelleRio
{
    public sealed partial class AwnDateTime
    {
        /// <summary>
        /// Each marker is 14 characters, the width of the yyyyMMddHHmmss field.
        /// </summary>
        private const string NotUsedData        = "**************";
        /// <summary>
        /// SetData compares decoded text to these markers exactly, so text that is shorter or
        /// padded differently falls through to date parsing.
        /// </summary>
        private const string QueryAllData       = "              ";
        private const string QueryLastData      = "11111111111111";

        /// <summary>
        /// Built once in the static constructor and shared, so each holds a marker type rather than
        /// a real time.
        /// </summary>
        public static readonly AwnDateTime NotUsed;
        public static readonly AwnDateTime QueryAll;
        public static readonly AwnDateTime QueryLast;

        private DateTime time;
        private AwnDateTimeType type;

        #region Constructors
        [MethodImpl(MethodImplOptions.NoInlining)]
        static AwnDateTime()
        {
            NotUsed   = new AwnDateTime( AwnDateTimeType.NotUsed );
            QueryAll  = new AwnDateTime( AwnDateTimeType.TimeQueryAll );
            QueryLast = new AwnDateTime( AwnDateTimeType.TimeQueryLast );
        }
        #endregion

        #region Properties
        /// <summary>
        /// Ticks is 0 for every marker type, even NotUsed, whose time SetData sets to the
        /// 1111-11-11 11:11:11 placeholder.
        /// </summary>
        public long Ticks
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if ( Type == AwnDateTimeType.Normal )
                    return time.Ticks;
                else
                    return 0;
            }
        }
        public DateTime Time
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return time;
            }
        }
        public AwnDateTimeType Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return type;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                type = value;
            }
        }
        #endregion

        #region Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetData()
        {
            String str;

            switch ( Type )
            {
                case AwnDateTimeType.TimeQueryAll:
                    str = QueryAllData;
                    break;
                case AwnDateTimeType.TimeQueryLast:
                    str = QueryLastData;
                    break;
                case AwnDateTimeType.NotUsed:
                    str = NotUsedData;
                    break;
                default:
                    // The HH specifier gives a 24-hour clock, so 13:05 and 01:05
                    // produce different text.
                    str = time.ToString( "yyyyMMddHHmmss", CultureInfo.InvariantCulture );
                    break;
            }

            // Fourteen characters at two bytes each fill the 28 bytes exactly, for markers and
            // formatted times alike.
            var data = new byte[28];
            Encoding.Unicode.GetBytes(str, 0, str.Length, data, 0);
            return data;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static implicit operator DateTime( AwnDateTime ashot )
        {
            // Returns the stored time whatever Type is. A marker therefore converts to a zero-tick
            // DateTime, or to the 1111 placeholder for NotUsed set through SetData.
            return ashot.Time;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetData( byte[] d )
        {
            String tmps;

            // An empty array decodes to an empty string, which the next branch treats as
            // QueryLast.
            tmps = Encoding.Unicode.GetString( d );
            if ( tmps.Equals( QueryAllData ) )
            {
                Type = AwnDateTimeType.TimeQueryAll;
                time = new DateTime( 0 );
            }
            else if ( tmps.Equals(QueryLastData) || tmps.Length == 0 )
            {
                Type = AwnDateTimeType.TimeQueryLast;
                time = new DateTime( 0 );
            }
            else if ( tmps.Equals(NotUsedData) )
            {
                Type = AwnDateTimeType.NotUsed;
                time = new DateTime( 1111, 11, 11, 11, 11, 11 );
            }
            else
            {
                try
                {
                    // Type is set to Normal before parsing. If ParseExact fails, the object is
                    // left Normal with a zero time, and the caller gets
                    // AwnIllegalDateTimeException wrapping the FormatException.
                    Type = AwnDateTimeType.Normal;
                    // Parsed with the same 24-hour pattern used by GetData, so an HH value above
                    // 12 is accepted.
                    time = DateTime.ParseExact( tmps, "yyyyMMddHHmmss", CultureInfo.InvariantCulture );
                }
                catch ( FormatException e )
                {
                    time = new DateTime( 0 );
                    throw new AwnIllegalDateTimeException( tmps, e );
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Normal times use the current culture's short date and time formats. Markers show
            // their raw 14-character text between "}" characters, for example "}11111111111111}"
            // for QueryLast.
            if ( Type == AwnDateTimeType.Normal )
                return time.ToShortDateString() + " " + time.ToShortTimeString();
            else
                return "}" + Encoding.Unicode.GetString( GetData() ) + "}";
        }
        #endregion
    }
}

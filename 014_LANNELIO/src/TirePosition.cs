using System;
using System.Text.RegularExpressions;

namespace LANNELIO;

/// <summary>
/// Position information about a tire.
/// EX: "4L", "2RM"
/// </summary>
public struct TirePosition
{
    private const string SPARE_TIRE_POS_STR = "SPARE_TIRE";
    /// <summary>
    /// The ^ anchor belongs only to the POS branch and the $ only to the SPARE branch. That means
    /// "2Lxyz" matches, and so does "xSPARE_TIRE". [LlRrMm]+ also takes runs like "LR", and M is
    /// accepted for center, as ToPositionString writes it.
    /// </summary>
    private const string TIRE_POSITION_REGEX = @"^(?<POS>\d+[LlRrMm]+[IiOo]?)|(?<SPARE>SPARE_TIRE\d*)$";
    private const string REGEX_GROUP_POS = @"POS";
    private const string REGEX_GROUP_SPARE_TIRE = @"SPARE";

    /// <summary>
    /// The position of the tire on the vehicle/trailer.
    /// 1,2,3,...etc.
    /// 0 is undefined.
    /// Axles/axels are counted from front to back of the vehicle.
    /// </summary>
    public int Axle { get; set; }

    /// <summary>
    /// The tire axel position. Left, Center, Right.
    /// </summary>
    public ESide AxlePos { get; set; }

    /// <summary>
    /// Which segment of the vehicle(s).
    /// (tractor or trailer) 
    /// </summary>
    public EVehicleSegment VehicleLocation { get; set; }

    /// <summary>
    /// <para>Used for positions with a dual/twin set of tires on an axel.</para>
    /// <para>Value is in the position (single, inner, outer) on the axel.</para>
    /// <para>Default is single</para>
    /// </summary>
    public ETwinType TwinTirePos { get; set; }

    /// <summary>
    /// Set apart from the constructor parameters. Empty leaves it false, so a spare with no axle is
    /// not IsEmpty.
    /// </summary>
    public bool IsSpareTire { get; set; }

    /// <summary>
    /// Determines if is 'TirePosition.Empty'
    /// </summary>
    public bool IsEmpty => (this == Empty);
    /// <summary>
    /// A spare tire counts as valid even with axle 0 and side None.
    /// </summary>
    public bool IsValid => IsValidTirePos || IsSpareTire;
    public bool IsValidTirePos => Axle > 0 && AxlePos != ESide.None;
    public bool HasVehiclePos => Axle > 0 && AxlePos != ESide.None;

    public static TirePosition Empty { get { return new TirePosition(0, ESide.None, ETwinType.Single, EVehicleSegment.Default); } }

    public TirePosition(bool isSpareTire) : this(0, ESide.None, ETwinType.Single, EVehicleSegment.Default)
    {
        IsSpareTire = isSpareTire;
    }

    /// <summary>
    /// Initializes the TirePosition structure.
    /// </summary>
    /// <param name="axle">1,2,3,...etc</param>
    /// <param name="axlePos">Left, Center, Right</param>
    /// <param name="twinTirePos">Single, InnerPos, OuterPos</param>
    /// <param name="vehiclePos">The segment of the vehicle.</param>
    public TirePosition(
        int axle,
        ESide axlePos,
        ETwinType twinTirePos = ETwinType.Single,
        EVehicleSegment vehiclePos = EVehicleSegment.Default
        )
    {
        this.Axle = axle;
        this.AxlePos = axlePos;
        this.VehicleLocation = vehiclePos;
        this.TwinTirePos = twinTirePos;
        this.IsSpareTire = false;
    }

    /// <summary>
    /// Is equality operator.
    /// </summary>
    /// <param name="obj1"></param>
    /// <param name="obj2"></param>
    public static bool operator ==(TirePosition obj1, TirePosition obj2) => obj1.Equals(obj2);

    /// <summary>
    /// Is NOT equality operator.
    /// </summary>
    /// <param name="obj1"></param>
    /// <param name="obj2"></param>
    public static bool operator !=(TirePosition obj1, TirePosition obj2) => !(obj1 == obj2);

    /// <summary>
    /// Checks if the objects are equal based on criteria in ETirePositionMatching. By default,
    /// If not criteria, <see cref="ETirePositionMatching"/> determines that VehiclePos and SpareTire status are ignored.
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="matching"></param>

    public bool Equals(object obj, ETirePositionMatching matching)
    {
        // Casting a struct to object boxes it, so this reference test never succeeds. Equality
        // always comes from the field comparison below.
        if ((object)this == obj)
        {
            return true;
        }

        if (obj is not TirePosition tirePos)
        {
            return false;
        }

        // The spare flag, axle and side are always compared. Only the vehicle location and the
        // twin position can be skipped through the flags.
        if ((IsSpareTire == tirePos.IsSpareTire)
            && Axle == tirePos.Axle
            && AxlePos == tirePos.AxlePos
            && (matching.HasFlag(ETirePositionMatching.IgnoreVehiclePos) || VehicleLocation == tirePos.VehicleLocation)
            && (matching.HasFlag(ETirePositionMatching.IgnoreTwinPos) || TwinTirePos == tirePos.TwinTirePos))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Compares this tire position to the passed in tire position
    /// </summary>
    /// <param name="obj"></param>
    public override bool Equals(object obj)
    {
        // The default equality ignores VehicleLocation but still compares TwinTirePos. The ==
        // operator uses this too, so "2LI" and "2LO" are not equal.
        return Equals(obj, ETirePositionMatching.IgnoreVehiclePos);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Only fields compared under every matching mode go into the hash. That keeps equal values
        // hashing alike whichever flags Equals is given.
        return HashCode.Combine(IsSpareTire, Axle, AxlePos);
    }

    /// <summary>
    /// Returns Axle + AxlePos in string format -- EX: '1L'
    /// </summary>
    public string ToPositionString()
    {
        string tireAxle = Axle.ToString();

        switch (AxlePos)
        {
            case ESide.Left:
                tireAxle += "L";
                break;
            case ESide.Right:
                tireAxle += "R";
                break;
            case ESide.Center:
                tireAxle += "M";
                break;
            // A missing side shows as "?", so axle 3 with no side gives "3?".
            case ESide.None:
                tireAxle += "?";
                break;
        }

        switch (TwinTirePos)
        {
            case ETwinType.InnerPos:
                tireAxle += "I";
                break;
            case ETwinType.OuterPos:
                tireAxle += "O";
                break;
        }

        // A spare with no axle prints as "0?SPARE_TIRE". That string does not parse back to a
        // spare, because the pattern needs "SPARE_TIRE" at the start.
        if (IsSpareTire)
        {
            tireAxle += SPARE_TIRE_POS_STR;
        }

        return tireAxle;
    }

    /// <summary>
    /// Return true if the provides string matches the expected regular expression for a tire position string.
    /// </summary>
    public static bool IsValidPositionString(string positionString)
    {
        // A null string throws here. The match is partial for the reasons noted at the pattern.
        return Regex.IsMatch(positionString, TIRE_POSITION_REGEX, RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// From the position string (EX: 3LI)
    /// Formats that are valid: '1L' : convertedToTirePos = {1, ESide.Left, ETwinType.Single}; , '4O': convertedToTirePos = {4, ESide.Right, ETwinType.OuterPos}; 
    /// Or formats that are valid for Spare Tire position strings:
    /// '{SPARE_TIRE, SPARE_TIRE1, SPARE_TIRE99}'   : convertedToTirePos= {TirePosition.IsSpareTire==true}
    /// </summary>
    public static TirePosition CreateFromPositionString(string positionString)
    {
        // Processes the string and tries to convert to a TirePosition.
        TirePosition tirePos = default;

        if (!string.IsNullOrEmpty(positionString))
        {
            // This lowercasing is what lets the switches below use lowercase cases.
            positionString = positionString.ToLower();
            var regexMatch = Regex.Match(positionString, TIRE_POSITION_REGEX, RegexOptions.IgnoreCase);

            if (regexMatch.Success)
            {
                if (regexMatch.Groups[REGEX_GROUP_POS].Success)
                {
                    // "(POS) is a regex group"
                    // "^(?<POS>\d+[LlRrMm]+[IiOo]?)|(?<SPARE>SPARE_TIRE\d*)$"
                    // Starts with a number, then a letter, etc. 
                    // EX: (4L( or(2RI( 
                    // EX: '2','R','I'

                    // EX: '2R'   
                    Match positionDigits = Regex.Match(positionString, @"^\d+");
                    // EX:  '2RI'

                    // This is safe since the Regex will only match a position string
                    positionString = positionString.ToLower();

                    // EX: "2"
                    tirePos.Axle = int.Parse(positionString.Substring(positionDigits.Index, positionDigits.Length));

                    // This is the first character after the digits. For something like "2LR" only
                    // the first letter sets the side.
                    switch (char.ToLower(positionString[positionDigits.Index + positionDigits.Length]))
                    {
                        case 'l':
                            tirePos.AxlePos = ESide.Left;
                            break;
                        case 'r':
                            tirePos.AxlePos = ESide.Right;
                            break;
                        case 'm':
                            tirePos.AxlePos = ESide.Center;
                            break;
                    }

                    // The twin letter is read at a fixed place after the side letter, so in "2LRI"
                    // the 'r' is read there and the twin stays Single.
                    int twinSideLocationIndex = (positionDigits.Index + positionDigits.Length) + 1;
                    if (twinSideLocationIndex < positionString.Length)
                    {
                        switch (char.ToLower(positionString[twinSideLocationIndex]))
                        {
                            case 'i':
                                tirePos.TwinTirePos = ETwinType.InnerPos;
                                break;
                            case 'o':
                                tirePos.TwinTirePos = ETwinType.OuterPos;
                                break;
                        }
                    }
                }
                else if (regexMatch.Groups[REGEX_GROUP_SPARE_TIRE].Success)
                {
                    // "(SPARE |) is a regex group
                    // "^(?<POS>\d+[LlRrMm]+[IiOo]?)|(?<SPARE>SPARE_TIRE\d*)$"
                    // EX: "SPARE_TIRE2"
                    tirePos.IsSpareTire = true;
                }
            }
        }

        // An input that does not match, or is null or empty, gives default, which equals Empty.
        // VehicleLocation is never set by parsing.
        return tirePos;
    }

    public override string ToString()
    {
        string tireAxle = "";
        if (!IsEmpty)
        {
            if (Axle > 0)
                tireAxle += $" {Axle},";

            if (AxlePos != ESide.None)
                tireAxle += $" {AxlePos},";

            if (TwinTirePos != ETwinType.Single)
                tireAxle += $" {TwinTirePos},";

            if (VehicleLocation != EVehicleSegment.Default)
                tireAxle += $" {VehicleLocation},";

            if (IsSpareTire)
                tireAxle += $" SPARE_TIRE,";

            tireAxle = tireAxle.TrimStart(' ');
            tireAxle = tireAxle.TrimEnd(',');
        }

        // Empty prints as "{  }". Otherwise only the fields that are set are listed, for example
        // "{ 2, Right, OuterPos }".
        return "{ " + tireAxle + " }";
    }
}

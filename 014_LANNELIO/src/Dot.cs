using System;
using System.Text.RegularExpressions;

namespace LANNELIO
{
    /// <summary>
    /// Week/year code on a tire; -128 in either field marks it as unset and invalid.
    /// </summary>
    public class Dot
    {
        public sbyte Week { get; set; } = -128;

        public sbyte Year { get; set; } = -128;


        public int FullYear
        {
            get
            {
                if (!IsValid)
                    return 0;
                // Two-digit years always map into 2000-2099.
                return Year + 2000;
            }
        }

        public EDotFormat Format { get; set; }

        public bool IsValid
        {
            get
            {
                // Week 54-99 still counts as valid here; IsPlausible and ValidateDot reject it.
                return Week > 0 && Week < 100 && Year >= 0 && Year < 100;
            }
        }

        /// <summary>
        /// Determines whether the age is newer equals current week code and no weeks bigger than 53 are taken as invalid.
        /// </summary>
        public bool IsPlausible
        {
            get
            {
                if (!IsValid)
                    return false;
                else
                    return ValidateDot(false);
            }
        }

        public Dot()
        { }

        /// <summary>
        /// The casts keep only the low byte in unchecked code, so out-of-range ints wrap, e.g. 200
        /// becomes -56.
        /// </summary>
        public Dot(int week, int year, EDotFormat format)
            : this((sbyte)week, (sbyte)year, format)
        { }

        public Dot(sbyte week, sbyte year, EDotFormat format)
        {
            Week = week;
            Year = year;
            Format = format;
        }

        /// <summary>
        /// Gets the difference in years between now and the DOT
        /// </summary>
        /// <returns></returns>
        public int GetDotYearDiff()
        {
            if (!IsValid)
                return 0;
            int todayWeek = System.DateTime.Now.GetWeekOfYear();
            int todayYear = System.DateTime.Now.Year;
            int weekDiff = todayWeek - Week;
            int yearDiff = todayYear - FullYear;
            // Subtracts a year when this year's week is not yet reached, e.g. 3019 checked in week
            // 10 of 2020 gives 0.
            if (weekDiff < 0)
                yearDiff--;
            return yearDiff;
        }

        /// <summary>
        /// Compares the DOT with today.
        /// </summary>
        /// <returns>-1: DOT is smaller/not reached, 0: equal, 1: DOT is bigger/does not exist</returns>
        public int CompareWeekCodeWithToday()
        {
            return CompareWeekCode(Week, Year, DateTime.Now);
        }

        /// <summary>
        /// Compares a week number/year dot code with the datetime.
        /// </summary>
        /// <param name="week"></param>
        /// <param name="year"></param>
        /// <param name="dateTime"></param>
        /// <returns>-1: date is smaller/not reached, 0: equal, 1: date is bigger/does not exist</returns>
        public static int CompareWeekCode(int week, int year, DateTime dateTime)
        {
            // Compares only two-digit years, so the code for 2099 is treated as later than 2000.
            int shortYear = dateTime.Year % 100;
            if (year < shortYear)
                return -1;
            else if (year > shortYear)
                return 1;
            // GetWeekOfYear is an extension on DateTime in this library, and its rules set the
            // boundary.
            int currentWeek = dateTime.GetWeekOfYear();
            if (week < currentWeek)
                return -1;
            else if (week > currentWeek)
                return 1;

            return 0;
        }

        /// <summary>
        /// Validates if DOT type is valid and does not exist.
        /// </summary>
        /// <returns></returns>
        public bool ValidateDot(bool throwExceptions)
        {
            if (!IsValid)
            {
                if (throwExceptions)
                    throw new InvalidDotException(Properties.Strings.DotWrongFormat);
                else
                    return false;
            }
            // Week numbers above 53 do not exist in any year.
            if (Week > 53)
            {
                if (throwExceptions)
                    throw new InvalidDotException(string.Format(Properties.Strings.DotWeekXNotExists, Week.ToString("D2")));
                else
                    return false;
            }
            // A week code later than today's week cannot have been made yet.
            if (CompareWeekCodeWithToday() > 0)
            {
                if (throwExceptions)
                    throw new InvalidDotException(string.Format(Properties.Strings.DotIsInFuture, Week.ToString("D2") + " " + Year.ToString("D2")));
                else
                    return false;
            }
            // finally return true
            return true;
        }

        /// <summary>
        /// dotFormat is not used; the format comes from the parsed string.
        /// </summary>
        public static bool IsDotValid(string dotStr, EDotFormat dotFormat, bool onlyAllowWeekCode)
        {
            return TryParseDot(dotStr, out var dot, onlyAllowWeekCode) && dot.IsValid;
        }

        /// <summary>
        /// Parses a DOT.
        /// </summary>
        /// <param name="dotStr"></param>
        /// <param name="onlyAllowWeekCode"></param>
        /// <returns></returns>
        /// <exception cref="InvalidDotException">Thrown if an error occurs.</exception>
        public static Dot ParseDot(string dotStr, bool onlyAllowWeekCode)
        {
            if (TryParseDot(dotStr, out var dot, onlyAllowWeekCode))
                return dot;
            throw new InvalidDotException(Properties.Strings.DotWrongFormat);
        }

        public static bool TryParseDot(string dotStr, out Dot dot, bool onlyAllowWeekCode)
        {
            sbyte week = -128;
            sbyte year = -128;
            EDotFormat format = EDotFormat.Complete;
            Match match = null;
            // Trailing whitespace is removed first; an exact four digits, optionally split by one
            // space, means only the week code was given.
            match = Regex.Match(dotStr?.TrimEnd() ?? string.Empty, "^(\\d\\d)\\s?(\\d\\d)$");
            if (match.Success)
            {
                format = EDotFormat.OnlyWeekCode;
            }
            else if (!onlyAllowWeekCode)
            {
                // Without ^, any text ending in four digits matches and the last four are taken as
                // week and year.
                match = Regex.Match(dotStr?.TrimEnd() ?? string.Empty, "(\\d\\d)\\s?(\\d\\d)$");
                if (match.Success)
                {
                    format = EDotFormat.Complete;
                }
            }
            // If neither pattern matches, the -128 defaults stay and the result is invalid.
            if (match.Success && match.Groups.Count >= 2)
            {
                week = sbyte.Parse(match.Groups[1].Value);
                year = sbyte.Parse(match.Groups[2].Value);
            }
            // dot is never null on return, even when false is returned.
            dot = new Dot(week, year, format);
            return dot.IsValid;
        }

        /// <summary>
        /// Returns the short version of the DOT, consisting only week code.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // D2 on -128 gives "-128", so an unset dot prints "-128-128".
            return Week.ToString("D2") + Year.ToString("D2");
        }
    }

    /// <summary>
    /// Exception is thrown when a DOT is invalid or cannot be parsed.
    /// </summary>
    public class InvalidDotException : Exception
    {
        public InvalidDotException()
        {
        }

        public InvalidDotException(string message) : base(message)
        {
        }

        public InvalidDotException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidDotException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}

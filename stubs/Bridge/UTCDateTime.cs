// Replacement for the Bridge framework's UTCDateTime (lorrevia.com.Bridge.Common), which can't be
// had here: one UTC instant and the text forms the project stores it in.
using System;
using System.Globalization;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// One instant in UTC. Text forms: yyyyMMddHHmmssfff (UTC) for storage, yyyyMMdd (local) for
    /// dates.
    /// </summary>
    public class UTCDateTime
    {
        private const string c_WithMillisec = "yyyyMMddHHmmssfff";
        private const string c_Seconds = "yyyyMMddHHmmss";
        private const string c_Date = "yyyyMMdd";

        /// <summary>A local or unspecified time is taken as UTC after conversion.</summary>
        public UTCDateTime(DateTime inDateTime)
        {
            if (inDateTime.Kind == DateTimeKind.Local)
            {
                DateTime = inDateTime.ToUniversalTime();
            }
            else
            {
                DateTime = DateTime.SpecifyKind(inDateTime, DateTimeKind.Utc);
            }
        }

        /// <summary>Reads yyyyMMddHHmmssfff or yyyyMMddHHmmss as UTC.</summary>
        public UTCDateTime(string inText)
            : this(Parse(inText, new[] { c_WithMillisec, c_Seconds }, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal))
        {
        }

        /// <summary>With inLocal, reads yyyyMMdd or yyyyMMddHHmmss as local time.</summary>
        public UTCDateTime(string inText, bool inLocal)
            : this(inLocal
                ? Parse(inText, new[] { c_Date, c_Seconds }, DateTimeStyles.AssumeLocal | DateTimeStyles.AdjustToUniversal)
                : Parse(inText, new[] { c_WithMillisec, c_Seconds }, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal))
        {
        }

        private static DateTime Parse(string inText, string[] inFormats, DateTimeStyles inStyles)
        {
            return DateTime.SpecifyKind(DateTime.ParseExact(inText, inFormats, CultureInfo.InvariantCulture, inStyles), DateTimeKind.Utc);
        }

        /// <summary>The instant, of kind UTC.</summary>
        public DateTime DateTime { get; }

        /// <summary>yyyyMMddHHmmssfff in UTC.</summary>
        public string SaveDateTimeWithMillisec
        {
            get { return DateTime.ToString(c_WithMillisec, CultureInfo.InvariantCulture); }
        }

        /// <summary>yyyyMMdd in local time.</summary>
        public string SaveLocalDate
        {
            get { return DateTime.ToLocalTime().ToString(c_Date, CultureInfo.InvariantCulture); }
        }

        /// <summary>1900-01-01 00:00:00 UTC, the earliest value a DATETIME column holds here.</summary>
        public static UTCDateTime InitialDateTime
        {
            get { return new UTCDateTime(new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)); }
        }

        /// <summary>DateTime.MinValue.</summary>
        public static UTCDateTime MinDateTime
        {
            get { return new UTCDateTime(DateTime.MinValue); }
        }

        /// <summary>Now, to the millisecond that the database and the text forms keep.</summary>
        public static UTCDateTime NowDateTime
        {
            get
            {
                DateTime l_Now = DateTime.UtcNow;
                return new UTCDateTime(l_Now.AddTicks(-(l_Now.Ticks % TimeSpan.TicksPerMillisecond)));
            }
        }
    }
}

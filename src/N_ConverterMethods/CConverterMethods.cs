/*
 * Converts between strings, numbers, byte arrays and DateTime values in the fixed text layouts
 * used elsewhere in the program. The number parsers come in pairs: one takes the caller's error
 * value and the other passes a class constant. Both return that value rather than throwing on
 * null, empty or unparsable text. The date parsers cut fixed-width fields and reuse StringToInt,
 * so a non-numeric field becomes int.MinValue and is then rejected by the year check or by the
 * DateTime constructor. The formatters join mostly zero-padded integer fields with literal
 * separators.
 */
namespace N_ConverterMethods
{
    using System;
    using System.Text;
    using N_Generics;

    public static class CConverterMethods
    {
        /// <summary>
        /// Sentinel for a failed int conversion, so a real input of that value cannot be told apart
        /// from an error.
        /// </summary>
        private const int _iErrorValue = int.MinValue;
        /// <summary>
        /// Sentinel for a failed uint conversion.
        /// </summary>
        private const uint _uErrorValue = uint.MaxValue;
        /// <summary>
        /// Returned by StringToLong(string) when the text is null, empty or not a valid long.
        /// </summary>
        private const long _lErrorValue = long.MinValue;
        /// <summary>
        /// NaN as the failure value lets callers test with Double.IsNaN, because NaN never compares
        /// equal, not even to itself. DoubleToXmlString turns it back into an empty string.
        /// </summary>
        private const double _dErrorValue = Double.NaN;

        /// <summary>
        /// Only the exact text "1" is true; "true", " 1", null and empty all give false. This pairs
        /// with BoolToString, which writes "1" or "0".
        /// </summary>
        public static bool StringToBool(string strValue)
        {
            if (strValue == "1") return true; else return false;
        }

        public static double StringToDouble(string strValue,
                                     double dErrorValue)
        {
            if (String.IsNullOrEmpty(strValue)) return dErrorValue;

            string strParsable = strValue.Replace(",", CGenerics.DecimalPoint);
            strParsable = strParsable.Replace(".", CGenerics.DecimalPoint);

            try { return Convert.ToDouble(strParsable); }
            catch { return dErrorValue; }
        }

        public static double StringToDouble(string strValue)
        {
            return StringToDouble(strValue, _dErrorValue);
        }

        /// <summary>
        /// Convert.ToInt32 throws FormatException for non-numeric text and OverflowException past
        /// the int range, and both map to iErrorValue. For example, "3000000000" returns
        /// iErrorValue.
        /// </summary>
        public static int StringToInt(string strValue,
                                      int iErrorValue)
        {
            if (String.IsNullOrEmpty(strValue)) return iErrorValue;

            try { return Convert.ToInt32(strValue); }
            catch { return iErrorValue; }
        }

        public static int StringToInt(string strValue)
        {
            return StringToInt(strValue, _iErrorValue);
        }

        /// <summary>
        /// Exposes the default int sentinel so callers of StringToInt(string) can compare a result
        /// against it to detect a failed field.
        /// </summary>
        public static int IntErrorValue
        {
            get { return _iErrorValue; }
        }

        /// <summary>
        /// A negative number such as "-1" is outside the uint range, so Convert.ToUInt32 throws and
        /// uErrorValue is returned.
        /// </summary>
        public static uint StringToUInt(string strValue,
                                        uint uErrorValue)
        {
            if (String.IsNullOrEmpty(strValue)) return uErrorValue;

            try { return Convert.ToUInt32(strValue); }
            catch { return uErrorValue; }
        }

        public static uint StringToUInt(string strValue)
        {
            return StringToUInt(strValue, _uErrorValue);
        }

        /// <summary>
        /// Same pattern as StringToInt over the long range: non-numeric text or text outside that
        /// range returns lErrorValue.
        /// </summary>
        public static long StringToLong(string strValue,
                                        long lErrorValue)
        {
            if (String.IsNullOrEmpty(strValue)) return lErrorValue;

            try { return Convert.ToInt64(strValue); }
            catch { return lErrorValue; }
        }

        public static long StringToLong(string strValue)
        {
            return StringToLong(strValue, _lErrorValue);
        }

        /// <summary>
        /// ISO-8859-1 maps each char to one byte, so the array is as long as the string. Characters
        /// above U+00FF become '?' under the encoding's default replacement fallback. Null or empty
        /// input returns null, not an empty array.
        /// </summary>
        public static byte[] StringToByteArray(string strValue)
        {
            if (String.IsNullOrEmpty(strValue)) return null;

            try { return Encoding.GetEncoding("ISO-8859-1").GetBytes(strValue); }
            catch { return null; }
        }

        /// <summary>
        /// The StringBuilder must not be null, since ToString is called on it before any check.
        /// </summary>
        public static byte[] StringToByteArray(StringBuilder strValue)
        {
            return StringToByteArray(strValue.ToString());
        }

        public static string BoolToString(bool bValue)
        {
            if (bValue == true) return "1"; else return "0";
        }

        /// <summary>
        /// NaN, the default StringToDouble failure value, becomes an empty string, which
        /// StringToDouble maps back to NaN. Otherwise the culture-formatted number has
        /// CGenerics.DecimalPoint replaced by '.'. A large value may come out in exponent form such
        /// as "1E+20".
        /// </summary>
        public static string DoubleToXmlString(double dValue)
        {
            if (Double.IsNaN(dValue)) return String.Empty;

            return dValue.ToString().Replace(CGenerics.DecimalPoint, ".");
        }

        /// <summary>
        /// Inverse of StringToByteArray: each byte becomes one char in the range U+0000 to U+00FF.
        /// Null and empty arrays both give an empty string.
        /// </summary>
        public static string ByteArrayToString(byte[] abyValue)
        {
            if (abyValue == null) return String.Empty;
            if (abyValue.Length == 0) return String.Empty;

            try { return Encoding.GetEncoding("ISO-8859-1").GetString(abyValue); }
            catch { return String.Empty; }
        }

        /// <summary>
        /// Uses DateTime.MinValue as the error result, so callers detect a bad string by comparing
        /// against it.
        /// </summary>
        public static DateTime FtlDateTimeStringToDateTime(string strFtlDateTime)
        {
            return FTLDateTimeStringToDateTime(strFtlDateTime, DateTime.MinValue);
        }

        /// <summary>
        /// Input must be exactly 14 characters: a four-digit year, then two digits each for month,
        /// day, hour (0 to 23), minute and second. A non-numeric year becomes int.MinValue and
        /// fails the 1900 check. An invalid month, day or time makes the DateTime constructor
        /// throw, which is caught here.
        /// </summary>
        public static DateTime FTLDateTimeStringToDateTime(string strFtlDateTime,
                                                           DateTime oErrorDateTime)
        {
            if (String.IsNullOrEmpty(strFtlDateTime)) return oErrorDateTime;
            if (strFtlDateTime.Length != 14) return oErrorDateTime;

            int iJjjj           = StringToInt(strFtlDateTime.Substring(0,  4));  // yyyyMMddhhmmss
            int iMm             = StringToInt(strFtlDateTime.Substring(4,  2));
            int iDd             = StringToInt(strFtlDateTime.Substring(6,  2));
            int iHh             = StringToInt(strFtlDateTime.Substring(8,  2));
            int iMi             = StringToInt(strFtlDateTime.Substring(10, 2));
            int iSs             = StringToInt(strFtlDateTime.Substring(12, 2));

            if (iJjjj < 1900) return oErrorDateTime;

            try { return new DateTime(iJjjj, iMm, iDd, iHh, iMi, iSs); }
            catch { return oErrorDateTime; }
        }

        /// <summary>
        /// Reads positions 0-3, 5-6, 8-9, 11-12, 14-15 and 17-18. It does not check the separators
        /// between them and ignores anything after position 18, such as fractions or a zone suffix.
        /// Null or too-short text throws inside the try and yields DateTime.MinValue, as does any
        /// out-of-range field.
        /// </summary>
        public static DateTime XMLDateTimeToDateTime(string strXMLDateTime)
        {
            try
            {
                return new DateTime(StringToInt(strXMLDateTime.Substring(0, 4)),    // yyyy-MM-ddThh:mm:ss
                                    StringToInt(strXMLDateTime.Substring(5, 2)),
                                    StringToInt(strXMLDateTime.Substring(8, 2)),
                                    StringToInt(strXMLDateTime.Substring(11,2)),
                                    StringToInt(strXMLDateTime.Substring(14,2)),
                                    StringToInt(strXMLDateTime.Substring(17,2)));
            }
            catch { return DateTime.MinValue; }
        }

        /// <summary>
        /// Combines the calendar date of oDate with an hhmmss time and returns the latest such
        /// moment not after oDate. For example, oDate at 06:00 with "230000" gives 23:00 on the
        /// previous day, while "053000" gives 05:30 on the same day. The time of day of oDate is
        /// used only in that comparison.
        /// </summary>
        public static DateTime StartTimeStringToStartDateTime(string strStartTime,
                                                              DateTime oDate,
                                                              DateTime oErrorDateTime)
        {
            if (String.IsNullOrEmpty(strStartTime)) return oErrorDateTime;
            if (strStartTime.Length != 6) return oErrorDateTime;

            int iJjjj = oDate.Year;
            int iMm   = oDate.Month;
            int iDd   = oDate.Day;

            int iHh  = StringToInt(strStartTime.Substring(0, 2));   // hhmmss
            int iMi  = StringToInt(strStartTime.Substring(2, 2));
            int iSs  = StringToInt(strStartTime.Substring(4, 2));

            try
            {
                DateTime dtStartDateTimeCandidat = new DateTime(iJjjj, iMm, iDd, iHh, iMi, iSs);

                if (oDate >= dtStartDateTimeCandidat)
                    return dtStartDateTimeCandidat;

                // The candidate lies later in the day than oDate, so the start must belong to the
                // day before.
                return dtStartDateTimeCandidat.Subtract(new TimeSpan(1, 0, 0, 0));
            }
            catch
            {
                return oErrorDateTime;
            }
        }

        /// <summary>
        /// dtEndDateTime serves as the reference date, so the result never lies after it; failures
        /// give DateTime.MinValue.
        /// </summary>
        public static DateTime StartTimeStringToStartDateTime(string strValue,
                                                              DateTime dtEndDateTime)
        {
            return StartTimeStringToStartDateTime(strValue, dtEndDateTime, DateTime.MinValue);
        }

        /// <summary>
        /// Day and month are not zero-padded and seconds are left out. Day 3 of month 3 at 07:05
        /// gives "3.3." followed by the four-digit year and " - 07:05".
        /// </summary>
        public static string DateTimeToDateTimeString(DateTime oDateTime)
        {
            return oDateTime.Day.ToString() +
                   "." +
                   oDateTime.Month.ToString() +
                   "." +
                   oDateTime.Year.ToString("d4") +
                   " - " +
                   oDateTime.Hour.ToString("d2") +
                   ":" +
                   oDateTime.Minute.ToString("d2");
        }

        /// <summary>
        /// Always zero-padded: day 3 of month 3 gives "03.03." followed by the four-digit year.
        /// </summary>
        public static string DateTimeTo411DateString(DateTime oDateTime)
        {
            return oDateTime.Day.ToString("d2")    +
                   "."                             +
                   oDateTime.Month.ToString("d2")  +
                   "."                             +
                   oDateTime.Year.ToString("d4");
        }

        public static string DateTimeTo411TimeString(DateTime oDateTime)
        {
            return oDateTime.Hour.ToString("d2")   +
                   ":"                             +
                   oDateTime.Minute.ToString("d2") +
                   ":"                             +
                   oDateTime.Second.ToString("d2");
        }

        /// <summary>
        /// Emits the layout that XMLDateTimeToDateTime reads back, without fractional seconds or a
        /// time zone.
        /// </summary>
        public static string DateTimeToXMLDateTimeString(DateTime oDateTime)  // yyyy-MM-ddThh:mm:ss
        {
            return oDateTime.Year.ToString("d4") +
                   "-" +
                   oDateTime.Month.ToString("d2") +
                   "-" +
                   oDateTime.Day.ToString("d2") +
                   "T" +
                   oDateTime.Hour.ToString("d2") +
                   ":" +
                   oDateTime.Minute.ToString("d2") +
                   ":" +
                   oDateTime.Second.ToString("d2");
        }

        public static string DateTimeToXMTimeString(DateTime dtDateTime) // hh:mm:ss
        {
            return dtDateTime.Hour.ToString("d2") +
                   ":" +
                   dtDateTime.Minute.ToString("d2") +
                   ":" +
                   dtDateTime.Second.ToString("d2");
        }

        /// <summary>
        /// Hour is DateTime.Hour (0 to 23), so the time uses a 24-hour clock.
        /// </summary>
        public static string DateTimeToSQLDateTimeString(DateTime oDateTime)  // dd.MM.yyyy hh:mm:ss
        {
            return oDateTime.Day.ToString("d2") +
                   "."                          +
                   oDateTime.Month.ToString("d2")+
                   "."                          +
                   oDateTime.Year.ToString("d4")+
                   " "                          +
                   oDateTime.Hour.ToString("d2")+
                   ":"                          +
                   oDateTime.Minute.ToString("d2")+
                   ":"                          +
                   oDateTime.Second.ToString("d2");
        }

        /// <summary>
        /// Produces the 14-character layout that FTLDateTimeStringToDateTime expects. Years below
        /// 1000 are padded to four digits, but any year before 1900 is rejected when read back.
        /// </summary>
        public static string DateTimeToFTLDateTimeString(DateTime oDateTime)  // yyyyMMddhhmmss
        {
            return oDateTime.Year.ToString("d4") +
                   oDateTime.Month.ToString("d2") +
                   oDateTime.Day.ToString("d2") +
                   oDateTime.Hour.ToString("d2") +
                   oDateTime.Minute.ToString("d2") +
                   oDateTime.Second.ToString("d2");
        }

        public static string DateTimeToFTLDateString(DateTime oDateTime)
        {
            return oDateTime.Year.ToString("d4") +
                   oDateTime.Month.ToString("d2") +
                   oDateTime.Day.ToString("d2");
        }

        /// <summary>
        /// The six-digit result matches the hhmmss input that StartTimeStringToStartDateTime
        /// parses.
        /// </summary>
        public static string DateTimeToFTLTimeString(DateTime oDateTime)
        {
            return oDateTime.Hour.ToString("d2") +
                   oDateTime.Minute.ToString("d2") +
                   oDateTime.Second.ToString("d2");
        }
    }
}

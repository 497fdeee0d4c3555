/*
 * Helpers for strings written as "host:port", for folder paths and for service ids. Empty input
 * returns a fixed value instead of throwing.
 */
namespace BRIRARIA.Utils
{
    public static class Extensions
    {
        /// <summary>
        /// Get Part1 from forms : 192.168.40.1:8101
        /// </summary>
        public static string ToIp(this string remoteEndPoint) => string.IsNullOrEmpty(remoteEndPoint)
            ? string.Empty
            : remoteEndPoint.Split(new char[] { ':' })[0].Trim();

        /// <summary>
        /// Path = My Documents/Data ===> return My Documents/Data/
        /// </summary>
        public static string SlashAtTheEnd(this string path, string chr = "\\")
        {
            if (string.IsNullOrEmpty(path))
                return string.Empty;

            // The last character is compared as a string with chr, so a chr longer than one
            // character never matches and is always appended. For example, "C:\Data" becomes
            // "C:\Data\".
            return path.Substring(path.Length - 1, 1).Equals(chr)
                ? path
                : path + chr;
        }

        /// <summary>
        /// Get Part2 from forms : 192.168.40.1:8101
        /// </summary>
        /// <returns>Port</returns>
        public static int ToPort(this string remoteEndPoint)
        {
            if (string.IsNullOrEmpty(remoteEndPoint))
                return 0;

            var parts = remoteEndPoint.Split(new char[] { ':' });
            if (parts.Length > 1)
            {
                return int.Parse(parts[1].Trim());
            }
            return 0;
        }

        public static string ToCalcServiceId1(this string serviceId)
        {
            if (string.IsNullOrEmpty(serviceId))
                return "1";

            // "5" stays "5", while "1", "0" or a negative id gives an empty string.
            return int.Parse(serviceId) > 1
                ? serviceId
                : string.Empty;
        }

        // the extension forms of Common's helpers that parts 003 and 006 call
        public static string TrimAll(this string str, System.Collections.Generic.List<string> charToTrim, bool toUpperResult = false) => Common.TrimAll(str, charToTrim, toUpperResult);

        public static long GetNumericChars(this string inputString) => Common.GetNumericChars(inputString);
    }
}

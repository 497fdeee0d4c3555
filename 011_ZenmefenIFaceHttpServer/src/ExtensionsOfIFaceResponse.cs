/*
 * Parses the raw text of a device HTTP exchange into a FaceResponse. One helper pulls a 13-digit
 * serial number from a URL. ParseFaceResponse sorts each response line by its prefix into serial
 * number, command, return value, operation log lines and users. Users are matched by UserId across
 * lines, so fingerprint and attendance lines either fill a user created earlier or create a new
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zenmefen.IFaceHttpServer
{
    public static class ExtensionsOfIFaceResponse
    {
        /// <summary>
        /// Returns the first 13 digits in a row, or an empty string if there are none; a longer run
        /// is cut short, so "SN1234567890123456" yields "1234567890123".
        /// </summary>
        public static string FeatchDeviceSerialNumber(this string httpUrl)
        {
            var matches = Regex.Match(httpUrl, @"[0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9]", RegexOptions.IgnoreCase);
            var result = "";
            if (!string.IsNullOrEmpty(matches.Value)) result = matches.Value;
            return result;
        }

        public static FaceResponse ParseFaceResponse(this string response)
        {
            var result = new FaceResponse
            {
                Users = new List<IFaceUser>(),
                OpLogs = new List<string>()
            };
            // The text is split on '\n' only, so any '\r' stays on the line. Empty lines and exact
            // duplicate lines are dropped, and Distinct keeps the order lines were first seen, so
            // earlier lines still come first.
            var parts = response.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
            foreach (var part in parts)
            {
                if (part.StartsWith("OPLOG"))
                {
                    result.OpLogs.Add(part);
                }
                else if (part.StartsWith("USER PIN"))
                {
                    // UserId is the digits after "USER PIN="; int.Parse throws FormatException if
                    // there are none. NAME runs to the next tab or line break and Passwd to the
                    // next whitespace. A missing field leaves that property unset.
                    var user = new FaceUser
                    {
                        AttLogs = new List<IFaceAttlog>(),
                        UserId = int.Parse(Regex.Match(part, @"(?<=USER\sPIN=)\d+", RegexOptions.IgnoreCase).Value)
                    };
                    var matches = Regex.Match(part, @"(?<=NAME=)[^\t\r\n]+", RegexOptions.IgnoreCase);
                    if (!string.IsNullOrEmpty(matches.Value)) user.Username = matches.Value;

                    matches = Regex.Match(part, @"(?<=Passwd=)[^\s]+", RegexOptions.IgnoreCase);
                    if (!string.IsNullOrEmpty(matches.Value)) user.Password = matches.Value;

                    matches = Regex.Match(part, @"(?<=Grp=)\d+", RegexOptions.IgnoreCase);
                    if (!string.IsNullOrEmpty(matches.Value)) user.Group = int.Parse(matches.Value);
                    result.Users.Add(user);
                }
                else if (part.StartsWith("FP PIN"))
                {
                    int userId = int.Parse(Regex.Match(part, @"(?<=FP\sPIN=)\d+", RegexOptions.IgnoreCase).Value);
                    // A fingerprint line for an ID already in the list fills that user. Otherwise
                    // a new user holding only the ID is added, and a later USER PIN line for the
                    // same ID adds a second entry.
                    IFaceUser user = result.Users.FirstOrDefault(q => q.UserId == userId);
                    if (user == null)
                    {
                        user = new FaceUser
                        {
                            UserId = userId,
                            AttLogs = new List<IFaceAttlog>(),
                        };
                        result.Users.Add(user);
                    }
                    // TMP takes everything after "TMP=" to the end of the line.
                    var matches = Regex.Match(part, @"(?<=TMP=).*$", RegexOptions.IgnoreCase);
                    if (!string.IsNullOrEmpty(matches.Value)) user.TMP = matches.Value;
                }
                else if (Regex.IsMatch(part, @"^\d+"))
                {
                    // A line starting with digits is an attendance record: "5 2020-01-02 08:30:00
                    // 1" gives UserId 5, that date-time and Status 1. A line without such a
                    // date-time and a following status number throws FormatException.
                    int userId = int.Parse(Regex.Match(part, @"^\d+", RegexOptions.IgnoreCase).Value);
                    IFaceUser user = result.Users.FirstOrDefault(q => q.UserId == userId);
                    if (user == null)
                    {
                        user = new FaceUser
                        {
                            UserId = userId,
                            AttLogs = new List<IFaceAttlog>(),
                        };
                        result.Users.Add(user);
                    }
                    if (user.AttLogs == null)
                        user.AttLogs = new List<IFaceAttlog>();
                    var dateTime = DateTime.Parse(Regex.Match(part, @"(19|20)[0-9]{2}[- /.](0[1-9]|1[012])[- /.](0[1-9]|[12][0-9]|3[01])\s+(\d{2}:\d{2}:\d{2})", RegexOptions.IgnoreCase).Value);
                    int status = int.Parse(Regex.Match(part, @"(?<=(19|20)[0-9]{2}[- /.](0[1-9]|1[012])[- /.](0[1-9]|[12][0-9]|3[01])\s+(\d{2}:\d{2}:\d{2})\s+)\d+", RegexOptions.IgnoreCase).Value);
                    user.AttLogs.Add(new FaceAttlog
                    {
                        UserId = userId,
                        DateTime = dateTime,
                        Status = status
                    });
                }
                else if (part.StartsWith("SN=")) result.DeviceSerialNumber = part.Replace("SN=", "");
                else if (part.StartsWith("CMD=")) result.Command = part.Replace("CMD=", "");
                else if (part.StartsWith("Return=")) result.ReturnValue = int.Parse(part.Replace("Return=", ""));
            }

            // Lines matching no prefix are skipped; a Return= line whose remainder is not an
            // integer throws FormatException.
            return result;
        }
    }
}

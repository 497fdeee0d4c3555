/*
 * Returns a display name for an ApplicationType. When the UI culture is exactly en-US it is the
 * enum name itself; otherwise it is the member's Description attribute, or an empty string if
 * there is none.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace Briraria.LockAdaptor
{
    public static class ApplicationName
    {
        public static String GetApplicationName(ApplicationType applicationType)
        {
            try
            {
                if (Thread.CurrentThread.CurrentUICulture.Name.Equals("en-US"))
                {
                    return applicationType.ToString();
                }
                else
                {
                    DescriptionAttribute[] attributes = (DescriptionAttribute[])applicationType.GetType().
                                                    GetField(applicationType.ToString()).
                                                    GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        return attributes[0].Description;
                    }
                    else
                    { return String.Empty; }
                }

            }
            catch
            {
                // Reached, for example, when the value is not a named member, so GetField returns
                // null.
                return String.Empty;
            }
        }
    }
}

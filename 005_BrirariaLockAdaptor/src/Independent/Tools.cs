/*
 * Sets a file's creation, last-access and last-write times to one value, ignoring any failure.
 */
using System;
using System.IO;

namespace Briraria.LockAdaptor.Independent
{
    public static class Tools
    {
        public static void ChangeFileDateAttributes(string path, DateTime dateTime)
        {
            // Any exception stops the remaining timestamp updates and returns silently.
            try
            {
                File.SetCreationTime(path, dateTime);
                File.SetLastAccessTime(path, dateTime);
                File.SetLastWriteTime(path, dateTime);
            }
            catch { }
        }
    }

}

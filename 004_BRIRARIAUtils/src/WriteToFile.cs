/*
 * Appends text lines to files under one process-wide lock, and turns byte arrays into images.
 */
using System;
using System.Drawing;
using System.IO;

namespace BRIRARIA.Utils
{
    /// <summary>
    /// کلاس نوشتن فایل می باشد
    /// </summary>
    public static class WriteToFile
    {
        /// <summary>
        /// Static, so all Write calls in the process share it and their appends never interleave.
        /// </summary>
        private static readonly object Lock = new object();

        /// <summary>
        /// نوشتن فایل بر حسبب مسیر 
        /// </summary>
        /// <param name="filePath">مسیر فایل</param>
        /// <param name="value">مقدار</param>
        /// <returns></returns>
        public static bool Write(string filePath, string value)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new FileNotFoundException("File path is null or empty ", filePath);
            }

            var directoryName = Path.GetDirectoryName(filePath);
            // A bare file name has an empty directory part, so the check is skipped and the path
            // is taken relative to the current directory.
            if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
            {
                throw new FileNotFoundException("Directory not found ", filePath);
            }

            // A null or empty value writes nothing and returns false; the path checks above still
            // run first.
            if (string.IsNullOrEmpty(value))
                return false;

                
            lock (Lock)
            {
                try
                {
                    // Append mode creates the file if it is missing and adds to its end otherwise.
                    using (var fs = new StreamWriter(filePath, true))
                    {
                        fs.WriteLine(value);
                        fs.Flush();
                        fs.Close();
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    // Any I/O failure is rethrown as a plain Exception that carries only the
                    // original message.
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// تبدیل آرایه بایت به تصویر
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Image GetImage(byte[] data)
        {
            try
            {
                // Null, empty or undecodable data gives null instead of an exception.
                return Image.FromStream(new MemoryStream(data));
            }
            catch
            {
                return null;
            }
        }
    }
}

/*
 * Describes one target database column: its name, CLR data type, size, and read-only and key
 * flags. Export fields compare DataType to choose their output form and overwrite Size.
 */
using System;

namespace BRIRARIA.Utils
{
    public class DBField
    {
        #region Properties

        public string Name { get; set; }
        public string NameValue { get; set; }
        public Type DataType { get; set; }
        public int Size { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsKey { get; set; }

        #endregion

        #region Constructors

        public DBField(string name, Type dataType, int size, bool isReadOnly, bool isKey)
        {
            Name = name;
            // NameValue starts out equal to Name.
            NameValue = name;
            DataType = dataType;
            Size = size;
            IsReadOnly = isReadOnly;
            IsKey = isKey;
        }

        #endregion
    }
}

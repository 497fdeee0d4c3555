/*
 * Exports the clock record's ID as a fixed-width card number. Shorter values are left-padded with
 * FillChar, and longer ones keep only their last CardNumberLength characters. Length and fill
 * character round-trip through ToString and ParsData, and changing the length also resizes the
 * DBField.
 */
using System;
using BrirariaClocks;

namespace BRIRARIA.Utils
{
    public class DBExportFieldCardNumber : DBExportField
    {
        #region Fields

        private int _cardNumberLength;
        private char _fillChar;

        #endregion

        #region Properties

        public override DBExportFieldsType DBExportFieldType
        {
            get { return DBExportFieldsType.CardNumber; }
        }

        public int CardNumberLength
        {
            get { return _cardNumberLength; }
            set
            {
                _cardNumberLength = value;
                SetDbFieldSize(_cardNumberLength);

                _hasChanges = true;
            }
        }

        /// <summary>
        /// Reads and writes _cardNumberLength, the same value as CardNumberLength.
        /// </summary>
        public int HardwareSerialLength
        {
            get { return _cardNumberLength; }
            set
            {
                _cardNumberLength = value;
                SetDbFieldSize(_cardNumberLength);

                _hasChanges = true;
            }
        }

        public char FillChar
        {
            get { return _fillChar; }
            set
            {
                _fillChar = value;
                _hasChanges = true;
            }
        }

        #endregion

        #region Constructors

        public DBExportFieldCardNumber(DBField dbField, int cardNumberLength, char fillChar)
            : base(dbField)
        {
            _cardNumberLength = cardNumberLength;
            SetDbFieldSize(_cardNumberLength);


            _fillChar = fillChar;
            _hasChanges = true;
        }

        /// <summary>
        /// Defaults to ten characters filled with '0'.
        /// </summary>
        public DBExportFieldCardNumber(DBField dbField)
            : this(dbField, 10, '0')
        {
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return string.Format("{0}{1}{2}", _cardNumberLength.ToString(), DataSplitter, _fillChar);
        }

        /// <summary>
        /// Expects the ToString layout: length, then fill character. A parse failure is swallowed,
        /// and a length assigned before the failure is kept.
        /// </summary>
        public override void ParsData(string data)
        {
            string[] dataArrary = data.Split(DataSplitter);
            try
            {
                CardNumberLength = Int32.Parse(dataArrary[0]);
                FillChar = dataArrary[1][0];
            }
            catch
            {
            }
        }

        public override object GetValue(int hardwareId, int hardwareCode, ClockRecord clockRecord)
        {
            // Only string columns are padded or cut; any other column type gets the raw ID.
            if (DbField.DataType.Equals(typeof(string)))
            {
                string cardNumber = clockRecord.ID.ToString();
                if (cardNumber.Length < _cardNumberLength)
                {
                    // e.g. length 10, fill '0' and ID 12345 give "0000012345".
                    cardNumber = cardNumber.PadLeft(_cardNumberLength, _fillChar);
                }
                else
                {
                    // Keeps the rightmost characters, e.g. ID 12345678 with length 6 gives
                    // "345678"; a length of 0 yields an empty string.
                    int startIndex = cardNumber.Length - _cardNumberLength;
                    cardNumber = cardNumber.Substring(startIndex, _cardNumberLength);
                }

                // Trim strips whitespace only, so padding with a space fill character is removed
                // again while '0' padding stays.
                return cardNumber.Trim();
            }
            return clockRecord.ID;
        }

        #endregion
    }
}

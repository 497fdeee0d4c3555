/*
 * Abstract base for one column of an export of clock records. Each subclass turns a clock record,
 * plus a hardware id and code, into the value for its DBField, and shapes that value by the
 * field's DataType. A subclass's settings round-trip as text: ToString joins them with
 * DataSplitter and ParsData splits them again. Its setters raise HasChanges.
 */
namespace BRIRARIA.Utils
{
    public abstract class DBExportField : IHasChanges
    {
        #region Fields

        /// <summary>
        /// Control character with code 1, used to join and split the parts of each subclass's
        /// settings text.
        /// </summary>
        protected const char DataSplitter = (char)1;

        protected bool _hasChanges;
        protected bool _isCompound;
        protected bool _isUniqueId;
        protected string _deliminatedBy;

        private DBField _dbField;
        private string _winkarOutputResult;

        #endregion

        #region Properties

        public abstract DBExportFieldsType DBExportFieldType { get; }
        public bool HasChanges
        {
            get { return _hasChanges; }
            set { _hasChanges = value; }
        }

        public bool IsCompound
        {
            get { return _isCompound; }
            set { _isCompound = value; }
        }

        public bool IsUniqueID
        {
            get { return _isUniqueId; }
            set { _isUniqueId = value; }
        }

        public string DeliminatedBy
        {
            get { return _deliminatedBy; }
            set { _deliminatedBy = value; }
        }


        public DBField DbField
        {
            get { return _dbField; }
            set
            {
                _dbField = value;
                _hasChanges = true;
            }
        }

        public string WinkarOutputResult
        {
            get { return _winkarOutputResult; }
            set { _winkarOutputResult = value; }
        }

        #endregion

        #region Constructors

        public DBExportField(DBField dbField)
        {
            _dbField = dbField;
            _hasChanges = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes through the shared DBField reference, so any other holder of that DBField sees
        /// the new size; _dbField must not be null here.
        /// </summary>
        protected void SetDbFieldSize(int size)
        {
            _dbField.Size = size;
            _hasChanges = true;
        }

        public abstract void ParsData(string data);
        public abstract object GetValue(int hardwareId, int hardwareCode, BrirariaClocks.ClockRecord clockRecord);
        #endregion
    }
}

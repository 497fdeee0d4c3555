/*
 * Maps the EOSDBModel ClockRecordForUnsuccessful entity type onto an Entity Framework EntityObject
 * carrying the same eighteen scalar values as ClockRecord. Every type reference is written fully
 * qualified from global::, so the file relies on no using directives. Each setter calls an
 * On-prefixed partial Changing hook with the new value, reports the change, stores through
 * StructuralObject.SetValidValue, reports completion, and calls the On-prefixed Changed hook. The
 * static factory fills every property through those setters. The key, ClockRecordId, is the only
 * property whose setter does nothing when given its current value.
 */
namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    [global::System.Serializable()]
    [global::System.Data.Entity.Core.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName = "EOSDBModel", Name = "ClockRecordForUnsuccessful")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference = true)]
    public partial class ClockRecordForUnsuccessful : global::System.Data.Entity.Core.Objects.DataClasses.EntityObject
    {
        #region Fabrikna Metodu
        /// <summary>
        /// Create a new ClockRecordForUnsuccessful object.
        /// </summary>
        /// <param name="clockRecordId">Initial value of the ClockRecordId property.</param>
        /// <param name="hardwareGroupId">Initial value of the HardwareGroupId property.</param>
        /// <param name="hardwareId">Initial value of the HardwareId property.</param>
        /// <param name="hardwareAddress">Initial value of the HardwareAddress property.</param>
        /// <param name="hardwareCode">Initial value of the HardwareCode property.</param>
        /// <param name="recordId">Initial value of the RecordId property.</param>
        /// <param name="recordDateTime">Initial value of the RecordDateTime property.</param>
        /// <param name="recordRawData">Initial value of the RecordRawData property.</param>
        /// <param name="readPointer">Initial value of the ReadPointer property.</param>
        /// <param name="winKartIISP1">Initial value of the WinKartIISP1 property.</param>
        /// <param name="winKartIISP2">Initial value of the WinKartIISP2 property.</param>
        /// <param name="recordSource">Initial value of the RecordSource property.</param>
        /// <param name="ioType">Initial value of the IoType property.</param>
        /// <param name="isMission">Initial value of the IsMission property.</param>
        /// <param name="isVacation">Initial value of the IsVacation property.</param>
        /// <param name="absenceType">Initial value of the AbsenceType property.</param>
        /// <param name="limited">Initial value of the Limited property.</param>
        /// <param name="source">Initial value of the Source property.</param>
        public static ClockRecordForUnsuccessful CreateClockRecordForUnsuccessful(int clockRecordId, int hardwareGroupId, int hardwareId, int hardwareAddress, int hardwareCode, long recordId, global::System.DateTime recordDateTime, string recordRawData, int readPointer, int winKartIISP1, int winKartIISP2, byte recordSource, byte ioType, bool isMission, bool isVacation, byte absenceType, bool limited, bool source)
        {
            // The object is created outside any context, so the notifications from the assignments
            // below are not recorded by any state manager.
            ClockRecordForUnsuccessful clockRecordForUnsuccessful = new ClockRecordForUnsuccessful();
            // With _ClockRecordId starting at 0, a clockRecordId of 0 makes the setter's
            // inequality test false, so no hook or notification runs for the key. For 15 the full
            // sequence runs once.
            clockRecordForUnsuccessful.ClockRecordId = clockRecordId;
            clockRecordForUnsuccessful.HardwareGroupId = hardwareGroupId;
            clockRecordForUnsuccessful.HardwareId = hardwareId;
            clockRecordForUnsuccessful.HardwareAddress = hardwareAddress;
            clockRecordForUnsuccessful.HardwareCode = hardwareCode;
            clockRecordForUnsuccessful.RecordId = recordId;
            clockRecordForUnsuccessful.RecordDateTime = recordDateTime;
            // A null recordRawData makes the setter throw ConstraintException here, so the factory
            // ends without returning an object.
            clockRecordForUnsuccessful.RecordRawData = recordRawData;
            // readPointer precedes the two WinKartIISP values here, as in ClockRecord's factory
            // but unlike ClockRecord4Monitoring's. All three are int, so a misordered positional
            // call is not caught.
            clockRecordForUnsuccessful.ReadPointer = readPointer;
            clockRecordForUnsuccessful.WinKartIISP1 = winKartIISP1;
            clockRecordForUnsuccessful.WinKartIISP2 = winKartIISP2;
            clockRecordForUnsuccessful.RecordSource = recordSource;
            clockRecordForUnsuccessful.IoType = ioType;
            clockRecordForUnsuccessful.IsMission = isMission;
            clockRecordForUnsuccessful.IsVacation = isVacation;
            clockRecordForUnsuccessful.AbsenceType = absenceType;
            // Limited is set before Source here, the reverse of both sibling factories. Both are
            // bool, so a positional call copied from either sibling compiles with Limited and
            // Source exchanged.
            clockRecordForUnsuccessful.Limited = limited;
            clockRecordForUnsuccessful.Source = source;
            // The returned instance is detached and only reaches the database after a caller adds
            // it to a context.
            return clockRecordForUnsuccessful;
        }
        #endregion

        #region İlkel Özellikler
        /// <summary>
        /// ClockRecordId is the entity key of this type, and it is non-nullable like every property
        /// in the class.
        /// </summary>
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ClockRecordId
        {
            get
            {
                return _ClockRecordId;
            }
            set
            {
                // Only this setter compares before writing. Setting the key to its current value
                // returns without any effect, while all other setters run their full sequence on
                // every assignment.
                if (_ClockRecordId != value)
                {
                    // The hooks in this class carry an On prefix, unlike the sibling classes, so
                    // an implementation written for ClockRecord's ClockRecordIdChanging does not
                    // match here. Without a body elsewhere, the call does nothing.
                    OnClockRecordIdChanging(value);
                    // For an entity attached in any state other than Added, Entity Framework
                    // throws InvalidOperationException here because key values of tracked entities
                    // cannot change. The field then keeps its old value.
                    ReportPropertyChanging("ClockRecordId");
                    // SetValidValue returns a non-nullable int as given.
                    _ClockRecordId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    // This closes the pair opened by ReportPropertyChanging and must come after
                    // the store. It also raises PropertyChanged for bound listeners.
                    ReportPropertyChanged("ClockRecordId");
                    // This runs after the key is both stored and reported.
                    OnClockRecordIdChanged();
                }
            }
        }
        /// <summary>
        /// The field defaults to 0, the reason a factory call passing 0 leaves the key setter's
        /// body unexecuted.
        /// </summary>
        private int _ClockRecordId;
        /// <summary>
        /// The hook returns void and nothing checks its outcome, so it can stop the change only by
        /// throwing.
        /// </summary>
        partial void OnClockRecordIdChanging(int value);
        partial void OnClockRecordIdChanged();

        /// <summary>
        /// HardwareGroupId is not a key and can be changed on a tracked entity. Because the setter
        /// does not compare, every assignment fires both hooks and both notifications, even with
        /// the same value.
        /// </summary>
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int HardwareGroupId
        {
            get
            {
                return _HardwareGroupId;
            }
            set
            {
                OnHardwareGroupIdChanging(value);
                ReportPropertyChanging("HardwareGroupId");
                _HardwareGroupId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareGroupId");
                OnHardwareGroupIdChanged();
            }
        }
        private int _HardwareGroupId;
        partial void OnHardwareGroupIdChanging(int value);
        partial void OnHardwareGroupIdChanged();

        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int HardwareId
        {
            get
            {
                return _HardwareId;
            }
            set
            {
                // The same order applies to every non-key setter: hook, ReportPropertyChanging,
                // store, ReportPropertyChanged, hook. Moving the store outside the report pair
                // would leave listeners and the tracker with a stale value.
                OnHardwareIdChanging(value);
                ReportPropertyChanging("HardwareId");
                _HardwareId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareId");
                OnHardwareIdChanged();
            }
        }
        private int _HardwareId;
        partial void OnHardwareIdChanging(int value);
        partial void OnHardwareIdChanged();

        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int HardwareAddress
        {
            get
            {
                return _HardwareAddress;
            }
            set
            {
                OnHardwareAddressChanging(value);
                ReportPropertyChanging("HardwareAddress");
                _HardwareAddress = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareAddress");
                OnHardwareAddressChanged();
            }
        }
        private int _HardwareAddress;
        partial void OnHardwareAddressChanging(int value);
        partial void OnHardwareAddressChanged();

        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int HardwareCode
        {
            get
            {
                return _HardwareCode;
            }
            set
            {
                OnHardwareCodeChanging(value);
                ReportPropertyChanging("HardwareCode");
                _HardwareCode = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareCode");
                OnHardwareCodeChanged();
            }
        }
        private int _HardwareCode;
        partial void OnHardwareCodeChanging(int value);
        partial void OnHardwareCodeChanged();

        /// <summary>
        /// RecordId is 64-bit, unlike the other identifiers, so its hooks take long, and narrowing
        /// it to int needs an explicit cast.
        /// </summary>
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long RecordId
        {
            get
            {
                return _RecordId;
            }
            set
            {
                OnRecordIdChanging(value);
                ReportPropertyChanging("RecordId");
                _RecordId = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RecordId");
                OnRecordIdChanged();
            }
        }
        private long _RecordId;
        partial void OnRecordIdChanging(long value);
        partial void OnRecordIdChanged();

        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime RecordDateTime
        {
            get
            {
                return _RecordDateTime;
            }
            set
            {
                OnRecordDateTimeChanging(value);
                ReportPropertyChanging("RecordDateTime");
                _RecordDateTime = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RecordDateTime");
                OnRecordDateTimeChanged();
            }
        }
        /// <summary>
        /// The field holds DateTime.MinValue until something sets it.
        /// </summary>
        private global::System.DateTime _RecordDateTime;
        partial void OnRecordDateTimeChanging(global::System.DateTime value);
        partial void OnRecordDateTimeChanged();

        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RecordRawData
        {
            get
            {
                return _RecordRawData;
            }
            set
            {
                OnRecordRawDataChanging(value);
                ReportPropertyChanging("RecordRawData");
                // The false argument tells SetValidValue that null is not allowed, so null throws
                // ConstraintException. OnRecordRawDataChanging and ReportPropertyChanging have
                // already run by then, but the field keeps its previous value.
                _RecordRawData = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("RecordRawData");
                OnRecordRawDataChanged();
            }
        }
        /// <summary>
        /// The field starts as null, so an instance built with new instead of the factory reads
        /// null here until assigned.
        /// </summary>
        private string _RecordRawData;
        partial void OnRecordRawDataChanging(string value);
        partial void OnRecordRawDataChanged();

        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ReadPointer
        {
            get
            {
                return _ReadPointer;
            }
            set
            {
                OnReadPointerChanging(value);
                ReportPropertyChanging("ReadPointer");
                _ReadPointer = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ReadPointer");
                OnReadPointerChanged();
            }
        }
        private int _ReadPointer;
        partial void OnReadPointerChanging(int value);
        partial void OnReadPointerChanged();

        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int WinKartIISP1
        {
            get
            {
                return _WinKartIISP1;
            }
            set
            {
                OnWinKartIISP1Changing(value);
                ReportPropertyChanging("WinKartIISP1");
                _WinKartIISP1 = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("WinKartIISP1");
                OnWinKartIISP1Changed();
            }
        }
        private int _WinKartIISP1;
        partial void OnWinKartIISP1Changing(int value);
        partial void OnWinKartIISP1Changed();

        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int WinKartIISP2
        {
            get
            {
                return _WinKartIISP2;
            }
            set
            {
                OnWinKartIISP2Changing(value);
                ReportPropertyChanging("WinKartIISP2");
                _WinKartIISP2 = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("WinKartIISP2");
                OnWinKartIISP2Changed();
            }
        }
        private int _WinKartIISP2;
        partial void OnWinKartIISP2Changing(int value);
        partial void OnWinKartIISP2Changed();

        /// <summary>
        /// RecordSource is a byte, so it accepts 0 to 255. Passing an int needs a cast, and an
        /// unchecked cast of 256 stores 0.
        /// </summary>
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte RecordSource
        {
            get
            {
                return _RecordSource;
            }
            set
            {
                OnRecordSourceChanging(value);
                ReportPropertyChanging("RecordSource");
                _RecordSource = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RecordSource");
                OnRecordSourceChanged();
            }
        }
        private byte _RecordSource;
        partial void OnRecordSourceChanging(byte value);
        partial void OnRecordSourceChanged();

        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte IoType
        {
            get
            {
                return _IoType;
            }
            set
            {
                OnIoTypeChanging(value);
                ReportPropertyChanging("IoType");
                _IoType = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IoType");
                OnIoTypeChanged();
            }
        }
        private byte _IoType;
        partial void OnIoTypeChanging(byte value);
        partial void OnIoTypeChanged();

        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsMission
        {
            get
            {
                return _IsMission;
            }
            set
            {
                OnIsMissionChanging(value);
                ReportPropertyChanging("IsMission");
                _IsMission = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsMission");
                OnIsMissionChanged();
            }
        }
        private bool _IsMission;
        partial void OnIsMissionChanging(bool value);
        partial void OnIsMissionChanged();

        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsVacation
        {
            get
            {
                return _IsVacation;
            }
            set
            {
                OnIsVacationChanging(value);
                ReportPropertyChanging("IsVacation");
                _IsVacation = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsVacation");
                OnIsVacationChanged();
            }
        }
        private bool _IsVacation;
        partial void OnIsVacationChanging(bool value);
        partial void OnIsVacationChanged();

        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte AbsenceType
        {
            get
            {
                return _AbsenceType;
            }
            set
            {
                OnAbsenceTypeChanging(value);
                ReportPropertyChanging("AbsenceType");
                _AbsenceType = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AbsenceType");
                OnAbsenceTypeChanged();
            }
        }
        private byte _AbsenceType;
        partial void OnAbsenceTypeChanging(byte value);
        partial void OnAbsenceTypeChanged();

        /// <summary>
        /// Limited is declared before Source in this class, matching this factory's parameter
        /// order.
        /// </summary>
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Limited
        {
            get
            {
                return _Limited;
            }
            set
            {
                OnLimitedChanging(value);
                ReportPropertyChanging("Limited");
                _Limited = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Limited");
                OnLimitedChanged();
            }
        }
        /// <summary>
        /// The field defaults to false until assigned, like the other bool fields.
        /// </summary>
        private bool _Limited;
        partial void OnLimitedChanging(bool value);
        partial void OnLimitedChanged();

        /// <summary>
        /// Source is a bool separate from the byte RecordSource, and neither setter touches the
        /// other field.
        /// </summary>
        [global::System.Data.Entity.Core.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Source
        {
            get
            {
                return _Source;
            }
            set
            {
                OnSourceChanging(value);
                ReportPropertyChanging("Source");
                _Source = global::System.Data.Entity.Core.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Source");
                OnSourceChanged();
            }
        }
        /// <summary>
        /// The field is false until the factory or a caller sets it.
        /// </summary>
        private bool _Source;
        partial void OnSourceChanging(bool value);
        partial void OnSourceChanged();
        #endregion
    }
}

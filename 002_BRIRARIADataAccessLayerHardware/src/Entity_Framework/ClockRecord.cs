/*
 * Maps one row of the EOSDBModel ClockRecord entity type onto an Entity Framework EntityObject, so
 * that an object context can track, query and save it. Each of the eighteen scalar values sits in
 * a private backing field behind a public property. Each setter runs the same steps in the same
 * order: a partial Changing hook with the new value, ReportPropertyChanging, the store through
 * StructuralObject.SetValidValue, ReportPropertyChanged, and then a partial Changed hook. The
 * static factory fills a new instance through these setters, so building an object raises the same
 * notifications as editing it later. ClockRecordId is the only key property, and only its setter
 * skips all of this when the value is unchanged.
 */
namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    using System;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName = "EOSDBModel", Name = "ClockRecord")]
    [DataContract(IsReference = true)]
    public partial class ClockRecord : EntityObject
    {
        #region Fabrikna Metodu
        /// <summary>
        /// Create a new ClockRecord object.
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
        /// <param name="source">Initial value of the Source property.</param>
        /// <param name="limited">Initial value of the Limited property.</param> 
        public static ClockRecord CreateClockRecord(int clockRecordId, int hardwareGroupId, int hardwareId, int hardwareAddress, int hardwareCode, long recordId, global::System.DateTime recordDateTime, string recordRawData, int readPointer, int winKartIISP1, int winKartIISP2, byte recordSource, byte ioType, bool isMission, bool isVacation, byte absenceType, bool source, bool limited)
        {
            // A freshly constructed object is not attached to any context yet, so the
            // notifications raised by the assignments below reach no state manager.
            ClockRecord clockRecord = new ClockRecord();
            // The key setter compares against _ClockRecordId, which starts at 0, so passing
            // clockRecordId = 0 skips the setter body, and neither hook nor notification runs for
            // the key. A value such as 42 goes through the full sequence once.
            clockRecord.ClockRecordId = clockRecordId;
            clockRecord.HardwareGroupId = hardwareGroupId;
            clockRecord.HardwareId = hardwareId;
            clockRecord.HardwareAddress = hardwareAddress;
            clockRecord.HardwareCode = hardwareCode;
            clockRecord.RecordId = recordId;
            clockRecord.RecordDateTime = recordDateTime;
            // The RecordRawData setter rejects null with a ConstraintException, so a null
            // recordRawData makes the factory throw at this point and no object is returned.
            clockRecord.RecordRawData = recordRawData;
            // This factory takes readPointer before the two WinKartIISP values, but
            // ClockRecord4Monitoring's factory takes these three int parameters in a different
            // order. A positional call copied from one to the other still compiles and fills the
            // wrong fields.
            clockRecord.ReadPointer = readPointer;
            clockRecord.WinKartIISP1 = winKartIISP1;
            clockRecord.WinKartIISP2 = winKartIISP2;
            clockRecord.RecordSource = recordSource;
            clockRecord.IoType = ioType;
            clockRecord.IsMission = isMission;
            clockRecord.IsVacation = isVacation;
            clockRecord.AbsenceType = absenceType;
            // Source is assigned before Limited here. ClockRecordForUnsuccessful's factory takes
            // limited before source, and because both are bool, a positional call moved between
            // the two compiles with the values swapped.
            clockRecord.Source = source;
            clockRecord.Limited = limited;
            // The returned object is still detached, so it is only saved once a caller adds it to
            // a context.
            return clockRecord;

        }
        #endregion

        #region İlkel Özellikler
        /// <summary>
        /// EntityKeyProperty = true makes ClockRecordId the entity's identity in the model.
        /// IsNullable = false here and on every other property means each property must have a
        /// value in the model.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public int ClockRecordId
        {
            get
            {
                return _ClockRecordId;
            }
            set
            {
                // Only the key setter has this equality guard, so reassigning the current key does
                // nothing at all. Every other setter in this class runs its hooks and
                // notifications even when the new value equals the old one.
                if (_ClockRecordId != value)
                {
                    // The partial hook receives the proposed value before anything changes. If no
                    // other part of this partial class gives it a body, the call does nothing.
                    ClockRecordIdChanging(value);
                    // This tells the change tracker that the key is about to change. For an entity
                    // already attached in any state other than Added, Entity Framework throws
                    // InvalidOperationException here because key values cannot be modified, so the
                    // field keeps its old value.
                    ReportPropertyChanging("ClockRecordId");
                    // For a non-nullable int, SetValidValue hands the value back unchanged.
                    _ClockRecordId = StructuralObject.SetValidValue(value);
                    // This must come after the field write, pairing with ReportPropertyChanging
                    // above. It also raises PropertyChanged for any bound listener.
                    ReportPropertyChanged("ClockRecordId");
                    // This runs after the new value is stored and reported, so an implementation
                    // sees the final state.
                    ClockRecordIdChanged();
                }
            }
        }
        /// <summary>
        /// The field defaults to 0, which is why the factory's key assignment is skipped when it
        /// passes 0.
        /// </summary>
        private int _ClockRecordId;
        /// <summary>
        /// This hook returns nothing and the setter checks no outcome, so an implementation can
        /// stop the change only by throwing.
        /// </summary>
        partial void ClockRecordIdChanging(int value);
        partial void ClockRecordIdChanged();

        /// <summary>
        /// HardwareGroupId is not part of the key, so an attached entity may change it freely. Its
        /// setter has no equality check, so both hooks and both notifications fire on every
        /// assignment.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public int HardwareGroupId
        {
            get
            {
                return _HardwareGroupId;
            }
            set
            {
                HardwareGroupIdChanging(value);
                ReportPropertyChanging("HardwareGroupId");
                _HardwareGroupId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareGroupId");
                HardwareGroupIdChanged();
            }
        }
        private int _HardwareGroupId;
        partial void HardwareGroupIdChanging(int value);
        partial void HardwareGroupIdChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public int HardwareId
        {
            get
            {
                return _HardwareId;
            }
            set
            {
                HardwareIdChanging(value);
                ReportPropertyChanging("HardwareId");
                _HardwareId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareId");
                HardwareIdChanged();
            }
        }
        private int _HardwareId;
        partial void HardwareIdChanging(int value);
        partial void HardwareIdChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public int HardwareAddress
        {
            get
            {
                return _HardwareAddress;
            }
            set
            {
                HardwareAddressChanging(value);
                ReportPropertyChanging("HardwareAddress");
                _HardwareAddress = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareAddress");
                HardwareAddressChanged();
            }
        }
        private int _HardwareAddress;
        partial void HardwareAddressChanging(int value);
        partial void HardwareAddressChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public int HardwareCode
        {
            get
            {
                return _HardwareCode;
            }
            set
            {
                HardwareCodeChanging(value);
                ReportPropertyChanging("HardwareCode");
                _HardwareCode = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HardwareCode");
                HardwareCodeChanged();
            }
        }
        private int _HardwareCode;
        partial void HardwareCodeChanging(int value);
        partial void HardwareCodeChanged();

        /// <summary>
        /// RecordId is 64-bit, unlike the int identifiers around it, so its hooks take long. An int
        /// argument widens implicitly, but an int parameter receiving it would need a cast.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public long RecordId
        {
            get
            {
                return _RecordId;
            }
            set
            {
                RecordIdChanging(value);
                ReportPropertyChanging("RecordId");
                _RecordId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RecordId");
                RecordIdChanged();
            }
        }
        private long _RecordId;
        partial void RecordIdChanging(long value);
        partial void RecordIdChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.DateTime RecordDateTime
        {
            get
            {
                return _RecordDateTime;
            }
            set
            {
                RecordDateTimeChanging(value);
                ReportPropertyChanging("RecordDateTime");
                _RecordDateTime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RecordDateTime");
                RecordDateTimeChanged();
            }
        }
        /// <summary>
        /// The field holds DateTime.MinValue until something assigns it.
        /// </summary>
        private global::System.DateTime _RecordDateTime;
        partial void RecordDateTimeChanging(global::System.DateTime value);
        partial void RecordDateTimeChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public string RecordRawData
        {
            get
            {
                return _RecordRawData;
            }
            set
            {
                RecordRawDataChanging(value);
                ReportPropertyChanging("RecordRawData");
                // The false argument declares the string non-nullable, so SetValidValue throws
                // ConstraintException for null. By then RecordRawDataChanging and
                // ReportPropertyChanging have already run, but the field keeps its old value.
                _RecordRawData = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("RecordRawData");
                RecordRawDataChanged();
            }
        }
        /// <summary>
        /// The field starts as null, so an instance made with new instead of the factory reads null
        /// here until it is set, even though the setter would refuse null.
        /// </summary>
        private string _RecordRawData;
        partial void RecordRawDataChanging(string value);
        partial void RecordRawDataChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public int ReadPointer
        {
            get
            {
                return _ReadPointer;
            }
            set
            {
                ReadPointerChanging(value);
                ReportPropertyChanging("ReadPointer");
                _ReadPointer = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ReadPointer");
                ReadPointerChanged();
            }
        }
        private int _ReadPointer;
        partial void ReadPointerChanging(int value);
        partial void ReadPointerChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public int WinKartIISP1
        {
            get
            {
                return _WinKartIISP1;
            }
            set
            {
                WinKartIISP1Changing(value);
                ReportPropertyChanging("WinKartIISP1");
                _WinKartIISP1 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("WinKartIISP1");
                WinKartIISP1Changed();
            }
        }
        private int _WinKartIISP1;
        partial void WinKartIISP1Changing(int value);
        partial void WinKartIISP1Changed();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public int WinKartIISP2
        {
            get
            {
                return _WinKartIISP2;
            }
            set
            {
                WinKartIISP2Changing(value);
                ReportPropertyChanging("WinKartIISP2");
                _WinKartIISP2 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("WinKartIISP2");
                WinKartIISP2Changed();
            }
        }
        private int _WinKartIISP2;
        partial void WinKartIISP2Changing(int value);
        partial void WinKartIISP2Changed();

        /// <summary>
        /// RecordSource is a byte, so it holds 0 to 255. Callers with an int need an explicit cast,
        /// and an unchecked cast of 256 gives 0.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public byte RecordSource
        {
            get
            {
                return _RecordSource;
            }
            set
            {
                RecordSourceChanging(value);
                ReportPropertyChanging("RecordSource");
                _RecordSource = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RecordSource");
                RecordSourceChanged();
            }
        }
        private byte _RecordSource;
        partial void RecordSourceChanging(byte value);
        partial void RecordSourceChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public byte IoType
        {
            get
            {
                return _IoType;
            }
            set
            {
                IoTypeChanging(value);
                ReportPropertyChanging("IoType");
                _IoType = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IoType");
                IoTypeChanged();
            }
        }
        private byte _IoType;
        partial void IoTypeChanging(byte value);
        partial void IoTypeChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public bool IsMission
        {
            get
            {
                return _IsMission;
            }
            set
            {
                IsMissionChanging(value);
                ReportPropertyChanging("IsMission");
                _IsMission = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsMission");
                IsMissionChanged();
            }
        }
        private bool _IsMission;
        partial void IsMissionChanging(bool value);
        partial void IsMissionChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public bool IsVacation
        {
            get
            {
                return _IsVacation;
            }
            set
            {
                IsVacationChanging(value);
                ReportPropertyChanging("IsVacation");
                _IsVacation = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsVacation");
                IsVacationChanged();
            }
        }
        private bool _IsVacation;
        partial void IsVacationChanging(bool value);
        partial void IsVacationChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public byte AbsenceType
        {
            get
            {
                return _AbsenceType;
            }
            set
            {
                AbsenceTypeChanging(value);
                ReportPropertyChanging("AbsenceType");
                _AbsenceType = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AbsenceType");
                AbsenceTypeChanged();
            }
        }
        private byte _AbsenceType;
        partial void AbsenceTypeChanging(byte value);
        partial void AbsenceTypeChanged();

        /// <summary>
        /// Source is a separate bool column from the byte RecordSource above. Setting one never
        /// touches the other.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public bool Source
        {
            get
            {
                return _Source;
            }
            set
            {
                SourceChanging(value);
                ReportPropertyChanging("Source");
                _Source = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Source");
                SourceChanged();
            }
        }
        private bool _Source;
        partial void SourceChanging(bool value);
        partial void SourceChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public bool Limited
        {
            get
            {
                return _Limited;
            }
            set
            {
                LimitedChanging(value);
                ReportPropertyChanging("Limited");
                _Limited = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Limited");
                LimitedChanged();
            }
        }
        /// <summary>
        /// The field is false until assigned, as are IsMission, IsVacation and Source.
        /// </summary>
        private bool _Limited;
        partial void LimitedChanging(bool value);
        partial void LimitedChanged();
        #endregion
    }
}

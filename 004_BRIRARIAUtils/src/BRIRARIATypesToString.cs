/*
 * Turns enum values from the hardware, connection, calendar, export, scheduling, user and parking
 * settings, plus zero-based month numbers, into display text read from DaldeTixResource
 * properties. Each method is a separate static lookup with no shared state, so the methods can be
 * called in any order and from anywhere. When a method does not list a value, it falls back to the
 * enum's own ToString text, so a new enum member shows its identifier rather than failing.
 * MonthToString is the exception and gives an empty string instead.
 */
using BRIRARIA.DataAccessLayer.Hardware;
using BrirariaClocks;

namespace BRIRARIA.Utils
{
    public class BRIRARIATypesToString
    {
        /// <summary>
        /// Maps each hardware model to its HardwareTypes-prefixed resource text.
        /// HardwareTypesToString further down takes the same enum but uses a second set of keys for
        /// Clock through Suprema. SupremaBioLiteNet, ESeye and EClock_E500 use identical keys in
        /// both methods, so a caller sees the same text for those three whichever method it picks.
        /// </summary>
        public static string HardwareTypeToString(HardwareTypes hardwareType)
        {
            switch (hardwareType)
            {
                case HardwareTypes.Clock:
                    return DaldeTixResource.HardwareTypesClockStr;
                case HardwareTypes.Parking:
                    return DaldeTixResource.HardwareTypesParkingStr;
                case HardwareTypes.St_Face:
                    return DaldeTixResource.HardwareTypesStFaceStr;
                case HardwareTypes.Face120:
                    return DaldeTixResource.HardwareTypesFace120Str;
                case HardwareTypes.Hysoon110:
                    return DaldeTixResource.HardwareTypesHysoon110Str;
                case HardwareTypes.Virdi:
                    return DaldeTixResource.HardwareTypesVirdiStr;
                case HardwareTypes.DP:
                    return DaldeTixResource.HardwareTypesDPStr;
                case HardwareTypes.Suprema:
                    return DaldeTixResource.HardwareTypesSupremaStr;
                case HardwareTypes.SupremaBioLiteNet:
                    return DaldeTixResource.HardwareTypesSupremaBioLiteNetStr;
                case HardwareTypes.ESeye:
                    return DaldeTixResource.HardwareTypesESeye;
                case HardwareTypes.EClock_E500:
                    return DaldeTixResource.HardwareTypesEClock_E500;
                // Any member not listed above returns its identifier. A number cast into the enum
                // that has no named member returns that number as text, for example "99" for
                // (HardwareTypes)99 when 99 is undefined.
                default:
                    return hardwareType.ToString();
            }
        }

        /// <summary>
        /// The fully qualified name selects the hardware link enum (TCP/IP, serial port, modem),
        /// not the database-kind ConnectionType that DBExportFieldDbScript switches on.
        /// </summary>
        public static string ConnectionTypeToString(BRIRARIA.DataAccessLayer.Hardware.ConnectionType connectionType)
        {
            switch (connectionType)
            {
                case BRIRARIA.DataAccessLayer.Hardware.ConnectionType.TCPIP:
                    return DaldeTixResource.ConnectionTypeTcpIpStr;
                case BRIRARIA.DataAccessLayer.Hardware.ConnectionType.SerialPort:
                    return DaldeTixResource.ConnectionTypeSerialPortStr;
                case BRIRARIA.DataAccessLayer.Hardware.ConnectionType.Modem:
                    return DaldeTixResource.ConnectionTypeModemStr;
                default:
                    return connectionType.ToString();
            }
        }

        /// <summary>
        /// Names the two calendars, Solar and Christ, that dates can be shown in; unlisted values
        /// fall back to the identifier.
        /// </summary>
        public static string DateTypeToString(DateType dateType)
        {
            switch (dateType)
            {
                case DateType.Solar:
                    return DaldeTixResource.DateTypeSolarStr;
                case DateType.Christ:
                    return DaldeTixResource.DateTypeChristStr;
                default:
                    return dateType.ToString();
            }
        }

        /// <summary>
        /// Names the sources an export column can draw its value from; DbScript is the kind
        /// reported by DBExportFieldDbScript, whose value comes from running a SQL script.
        /// </summary>
        public static string DBExportFieldsTypeToString(DBExportFieldsType tp)
        {
            switch (tp)
            {
                //بومی سازی اطلاعات عمومی
                case DBExportFieldsType.InOutTime:
                    return DaldeTixResource.InOutTimeStr;
                case DBExportFieldsType.InOutDate:
                    return DaldeTixResource.InOutDateStr;
                case DBExportFieldsType.InOutType:
                    return DaldeTixResource.InOutTypeStr;
                case DBExportFieldsType.InOutState:
                    return DaldeTixResource.InOutStateStr;
                case DBExportFieldsType.CardNumber: 
                    return DaldeTixResource.CardNumberStr;
                case DBExportFieldsType.ClockNumber: 
                    return DaldeTixResource.ClockNumberStr;
                case DBExportFieldsType.ConstantString: 
                    return DaldeTixResource.ConstantStringStr;
                case DBExportFieldsType.SpecialData: 
                    return DaldeTixResource.SpecialDataStr;
                // Resource keys here do not always follow the member names: HardwareIP reads
                // IpAdressStr and HardwareSerial reads ClockSerialStr, so look up the text by the
                // key shown, not by the member name.
                case DBExportFieldsType.HardwareIP: 
                    return DaldeTixResource.IpAdressStr;
                case DBExportFieldsType.HardwareSerial:
                    return DaldeTixResource.ClockSerialStr;
                case DBExportFieldsType.DbScript:
                    return DaldeTixResource.DbScriptStr;
                default:
                    return tp.ToString();
            }
        }

        public static string DBExportSpecialDataTypeToString(DBExportSpecialDataType sdt)
        {
            switch (sdt)
            {
                //بومی سازی اطلاعات عمومی
                case DBExportSpecialDataType.RecordRawData:
                    return DaldeTixResource.RecordRawDataStr;
                // MVClockKey reads MVTypeStr, another key whose name differs from its member.
                case DBExportSpecialDataType.MVClockKey:
                    return DaldeTixResource.MVTypeStr;
                case DBExportSpecialDataType.IsFingerprint:
                    return DaldeTixResource.IsFingerprintStr;
                case DBExportSpecialDataType.HardwareCode:
                    return DaldeTixResource.HardwareCodeStr;
                case DBExportSpecialDataType.IoImage:
                    return DaldeTixResource.IoImageStr;
                default:
                    return sdt.ToString();
            }
        }

        /// <summary>
        /// Only Minute has translated text. Every other time format is shown by its enum
        /// identifier, so a format that needs translating must get its own branch here.
        /// </summary>
        public static string DBExportTimeFormatToString(DBExportTimeFormat tf)
        {
            if (tf == DBExportTimeFormat.Minute)
            {
                //بومی سازی اطلاعات عمومی
                return DaldeTixResource.MinuteStr;
            }
            return tf.ToString();
        }

        /// <summary>
        /// Follows the same pattern as the time format: only Custom is translated, and all other
        /// date formats show their identifiers.
        /// </summary>
        public static string DBExportDateFormatToString(DBExportDateFormat tf)
        {
            if (tf == DBExportDateFormat.Custom)
            {
                //بومی سازی اطلاعات عمومی
                return DaldeTixResource.CustomStr;
            }
            return tf.ToString();
        }

        /// <summary>
        /// Takes a zero-based month index, so 0 returns Month1Str and 11 returns Month12Str. A
        /// caller holding a one-based month number must subtract one first; otherwise every name
        /// shifts by a month and 12 comes back empty.
        /// </summary>
        public static string MonthToString(int monthId)
        {
            switch (monthId)
            {
                case 0:
                    //بومی سازی اطلاعات عمومی
                    return DaldeTixResource.Month1Str;
                case 1:
                    return DaldeTixResource.Month2Str;
                case 2:
                    return DaldeTixResource.Month3Str;
                case 3:
                    return DaldeTixResource.Month4Str;
                case 4:
                    return DaldeTixResource.Month5Str;
                case 5:
                    return DaldeTixResource.Month6Str;
                case 6:
                    return DaldeTixResource.Month7Str;
                case 7:
                    return DaldeTixResource.Month8Str;
                case 8:
                    return DaldeTixResource.Month9Str;
                case 9:
                    return DaldeTixResource.Month10Str;
                case 10:
                    return DaldeTixResource.Month11Str;
                case 11:
                    return DaldeTixResource.Month12Str;
                // Out-of-range indexes, such as 12 or -1, give an empty string rather than a
                // number, unlike the enum methods in this class.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps the four schedule periods, hourly through monthly, to their text.
        /// </summary>
        public static string ScheduleTypeToString(ScheduleType st)
        {
            switch (st)
            {
                case ScheduleType.Hourly:
                    return DaldeTixResource.HourlyStr;
                case ScheduleType.Daily:
                    return DaldeTixResource.DailyStr;
                case ScheduleType.Weekly:
                    return DaldeTixResource.WeeklyStr;
                case ScheduleType.Monthly:
                    return DaldeTixResource.MonthlyStr;
                default:
                    return st.ToString();
            }
        }

        /// <summary>
        /// Maps the off state and the three processing levels. A fourth level added to the enum
        /// would show as its identifier until a case is added here.
        /// </summary>
        public static string IntelligentIOStateProcessingToString(IntelligentIOStateProcessing iisp)
        {
            switch (iisp)
            {
                case IntelligentIOStateProcessing.Off:
                    return DaldeTixResource.OffStr;
                case IntelligentIOStateProcessing.IISPLevel1:
                    return DaldeTixResource.IISPLevel1Str;
                case IntelligentIOStateProcessing.IISPLevel2:
                    return DaldeTixResource.IISPLevel2Str;
                case IntelligentIOStateProcessing.IISPLevel3:
                    return DaldeTixResource.IISPLevel3Str;
                default:
                    return iisp.ToString();
            }
        }

        /// <summary>
        /// Covers the three service roles; any other user type shows its identifier.
        /// </summary>
        public static string UserTypeToString(UserType ut)
        {
            switch (ut)
            {
                case UserType.ServiceAdministrator:
                    return DaldeTixResource.ServiceAdministratorStr;
                case UserType.ServiceManager:
                    return DaldeTixResource.ServiceManagerStr;
                case UserType.ServiceMonitor:
                    return DaldeTixResource.ServiceMonitorStr;
                default:
                    return ut.ToString();
            }
        }

        /// <summary>
        /// A second mapping of HardwareTypes to text, using short keys such as ClockStr rather than
        /// HardwareTypesClockStr; see HardwareTypeToString for which members share keys between the
        /// two.
        /// </summary>
        public static string HardwareTypesToString(HardwareTypes ht)
        {
            switch (ht)
            {
                case HardwareTypes.Clock:
                    return DaldeTixResource.ClockStr;
                case HardwareTypes.Parking:
                    return DaldeTixResource.ParkingStr;
                case HardwareTypes.St_Face:
                    return DaldeTixResource.StFaceStr;
                case HardwareTypes.Face120:
                    return DaldeTixResource.Face120Str;
                case HardwareTypes.Hysoon110:
                    return DaldeTixResource.Hysoon110Str;
                case HardwareTypes.Virdi:
                    return DaldeTixResource.VirdiStr;
                case HardwareTypes.DP:
                    return DaldeTixResource.DPStr;
                case HardwareTypes.Suprema:
                    return DaldeTixResource.SupremaStr;
                case HardwareTypes.SupremaBioLiteNet:
                    return DaldeTixResource.HardwareTypesSupremaBioLiteNetStr;
                case HardwareTypes.ESeye:
                    return DaldeTixResource.HardwareTypesESeye;
                case HardwareTypes.EClock_E500:
                    return DaldeTixResource.HardwareTypesEClock_E500;
                default:
                    return ht.ToString();
            }
        }

        /// <summary>
        /// Maps who may enter the parking: members only, non-members only, everyone automatically,
        /// or everyone with additional data.
        /// </summary>
        public static string ParkingEntranceTypeToString(ParkingEntranceType pet)
        {
            switch (pet)
            {
                case ParkingEntranceType.OnlyMembers:
                    return DaldeTixResource.OnlyMembersStr;
                case ParkingEntranceType.OnlyNonMembers:
                    return DaldeTixResource.OnlyNonMembersStr;
                case ParkingEntranceType.AllAutomatic:
                    return DaldeTixResource.AllAutomaticStr;
                case ParkingEntranceType.AllWithAdditionalData:
                    return DaldeTixResource.AllWithAdditionalDataStr;
                default:
                    return pet.ToString();
            }
        }
        /// <summary>
        /// Maps the exit modes, which pair who leaves (members or everyone) with either calculation
        /// or free mode.
        /// </summary>
        public static string ParkingExitTypeToString(ParkingExitType pet)
        {
            switch (pet)
            {
                case ParkingExitType.MembersWithCalculation:
                    return DaldeTixResource.MembersWithCalculationStr;
                case ParkingExitType.MembersFreeMode:
                    return DaldeTixResource.MembersFreeModeStr;
                case ParkingExitType.AllFreeMode:
                    return DaldeTixResource.AllFreeModeStr;
                case ParkingExitType.AllWithCalculation:
                    return DaldeTixResource.AllWithCalculationStr;
                default:
                    return pet.ToString();
            }
        }
    }
}

/*
 * The enum data contracts that the reference's classes use and that the repository lacks (the service's
 * schema is not in it). Written from their uses: members only where the repository shows the values.
 * RecordIOType and IOSourceType: the values part 006 writes into the service's IORecord table (0 unknown,
 * 1 enter, 2 exit; source 0 for a clock) and the names of part 002's PersistIoRecordReturnTypes. CardType:
 * 1 vacation, 2 mission, as parts 002 and 006 store special cards. DeviceModuleType: the modules that
 * PersistIoRecordEntry flags (Card, FingerPrint, Camera). ObjectState: the states of the self-tracking
 * change tracker that ObjectChangeTracker carries. The others are only held or listed as known types; no
 * code reads a member of them, and their members are not known.
 */
namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RecordIOType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum RecordIOType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Enter = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Exit = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IOSourceType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum IOSourceType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Device = 0,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CardType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum CardType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Vacation = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Mission = 2,
    }
    
    [System.FlagsAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceModuleType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum DeviceModuleType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Card = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FingerPrint = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Camera = 4,
    }
    
    [System.FlagsAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ObjectState", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data")]
    public enum ObjectState : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unchanged = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Added = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Modified = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Deleted = 8,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ComputeQtyValueOn", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum ComputeQtyValueOn : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IntervalType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum IntervalType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CalendarType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum CalendarType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VacationConversionType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum VacationConversionType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MethodHolidaysType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum MethodHolidaysType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WorkgroupType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum WorkgroupType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VacationKind", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum VacationKind : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MissionType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum MissionType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UiWorkDayState", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum UiWorkDayState : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AllocationSuppershiftState", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum AllocationSuppershiftState : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VacationDeficitPeriority", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum VacationDeficitPeriority : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AllocationSupershiftType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum AllocationSupershiftType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PrivalinHardwareType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum PrivalinHardwareType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WorkgroupShiftAllocationCopyModeType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum WorkgroupShiftAllocationCopyModeType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VacationWorkgroupPeriodRuleType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum VacationWorkgroupPeriodRuleType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VacationWorkgroupIntervalRuleType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum VacationWorkgroupIntervalRuleType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MissionWorkgroupPeriodRuleType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum MissionWorkgroupPeriodRuleType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MissionWorkgroupIntervalRuleType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum MissionWorkgroupIntervalRuleType : int {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IOWorkgroupPeriodRuleType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem")]
    public enum IOWorkgroupPeriodRuleType : int {
    }
}

using System;

namespace Briraria.LockAdaptor.BrirariaLicenseService {

    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum ApplicationType {
        
        /// <remarks/>
        UnKnown,
        
        /// <remarks/>
        School,
        
        /// <remarks/>
        Club,
        
        /// <remarks/>
        WinService,
        
        /// <remarks/>
        WebKart,
        
        /// <remarks/>
        WinKartNew,
        
        /// <remarks/>
        Camera,
        
        /// <remarks/>
        Bioka,
        
        /// <remarks/>
        Restaurant,
        
        /// <remarks/>
        Parking,
        
        /// <remarks/>
        Kiosk,
        
        /// <remarks/>
        Mifare,
        
        /// <remarks/>
        PublicSystems,
        
        /// <remarks/>
        FaceManagement,
        
        /// <remarks/>
        Wintas,
        
        /// <remarks/>
        OfflinePose,
        
        /// <remarks/>
        SmsService,
        
        /// <remarks/>
        AccessControl,
        
        /// <remarks/>
        Parkometer,
        
        /// <remarks/>
        ParkometerService,
        
        /// <remarks/>
        WinKartNewCalcService,
        
        /// <remarks/>
        GuardSystem,
        
        /// <remarks/>
        PRIVALINEmployee,
        
        /// <remarks/>
        PRIVALINTimeAttendance,
        
        /// <remarks/>
        PRIVALINEmployeeService,
        
        /// <remarks/>
        PRIVALINTimeAttendanceService,
        
        /// <remarks/>
        PRIVALINWebEmployee,
        
        /// <remarks/>
        PRIVALINWebTimeAttendance,
        
        /// <remarks/>
        WinPay,

        /// <remarks/>
        STP,
    }
}

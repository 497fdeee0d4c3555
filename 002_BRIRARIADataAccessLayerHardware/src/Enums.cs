namespace BRIRARIA.DataAccessLayer.Hardware
{
    /// <summary>
    /// نوع پروتكل اتصال سخت افزار
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// اينترنت
        /// </summary>
        TcpIp,
        /// <summary>
        /// پورت سريال
        /// </summary>
        SerialPort,
        /// <summary>
        /// مودم
        /// </summary>
        Modem,

        // names used by parts 003 and 004 for the same links
        TCPIP = TcpIp,
        Serial = SerialPort
    }

    /// <summary>
    /// نوع واقعي تجهيزات
    /// </summary>
    public enum HardwareTypes
    {
        // ساعت های حضور و غیاب
        Clock,

        // حفاظت پارکینگ
        Parking,

        // متن چهره
        StFace,

        // چهره دو اسکنره
        Face120,

        Hysoon110,
        Virdi,
        PW1500,
        Biostation,
        BioLiteNet,
        Face122,
        EClock_E500,

        // types named by parts 003 and 004 that the list above lacks
        StFaceZ,
        StClockH,
        StSmart,
        Finger,
        Face,
        All,
        EClock,
        StFace160,
        Face100,
        StFace710,
        StFace110,
        StFace_S1_S2,
        StFace_F1_F2,
        StFace_12F,
        WebControl,
        SIRIT2000,
        KintechT9,
        ControllerVX8,
        FingerTec,
        ZK9500,
        Leopard,

        // other names of the types above (parts 003 and 004); stored values stay as they are
        StElite_119 = Clock,
        Classic = Clock,
        StShine = Clock,
        HandReaderParking = Parking,
        St_Face = StFace,
        StFace_3500 = StFace,
        StFace_3500_Z = StFaceZ,
        StFace120 = Face120,
        DP = PW1500,
        PwClock = PW1500,
        Suprema = Biostation,
        BioStation = Biostation,
        SupremaBioLiteNet = BioLiteNet,
        ESeye = Face122,
        StESeye = Face122
    }

    /// <summary>
    /// انواع نام تجهيزات
    /// </summary>
    public enum HardwareTypesName
    {
        STShine,
        STVision,
        Parking,
        STFace710,
        STFace110,
        STFace120,
        STFace160,
        Hysoon,
        StElite_S1,
        StElite_S2,
        StElite_F1,
        StElite_F2,
        StElite_LS1,
        StElite_LS2,
        StElite_LF1,
        StElite_LF2,
        StElite_H1,
        StElite_H2,
    }

    /// <summary>
    /// انواع تجهيزات در خط فرمان
    /// </summary>
    public enum HardwareTypesNameTemplate
    {
        StShine,
        StVision,
        STFace710_STFace110,
        StFace120_StFace120M,
        StFace160_StFace160T_StFace130,
        StEliteF1_StEliteLF1_StEliteH1,
        StEliteF2_StEliteLF2_StEliteH2,
        StEliteS_StEliteLS1_StEliteH1,
        StEliteS2_StEliteLS2_StEliteH2,
        ESeye
    }

    /// <summary>
    /// انواع عملكرد پارکينگ براي وروديهاي اتومات
    /// </summary>
    public enum ParkingEntranceType
    {
        /// <summary>
        /// فقط اعضاء داراي كارت اجازه ورود دارند
        /// </summary>
        OnlyMembers,

        /// <summary>
        /// فقط مسافران غير عضو مجاز به ورود مي شوند
        /// </summary>
        OnlyNonMembers,

        /// <summary>
        /// كليه وروديها بطور اتومات اجازه فعاليت دارند
        /// </summary>
        AllAutomatic,

        /// <summary>
        /// كليه وروديها جزء در صورتي كه مهمان باشند در صورت درخواست اپراتور و همچنين غير عضو باشند
        /// در صورت ثبت اظافات مرتبط اجازه فعاليت دارند
        /// </summary>
        AllWithAdditionalData
    }

    /// <summary>
    /// انواع عملكرد پارکينگ براي خروجی های اتومات
    /// </summary>
    public enum ParkingExitType
    {
        /// <summary>
        /// اعضاء داراي كارت بدون محاسبه خروج مي كنند
        /// مشتريان نيز بر اساس نظر اپراتور خروج مي كنند
        /// </summary>
        MembersWithCalculation,

        /// <summary>
        /// كليه اعضاء بدون محاسبه و مشتريان پس از محاسبه خروج مي كنند
        /// </summary>
        MembersFreeMode,

        /// <summary>
        /// كليه مسافران اعم از عضو و مشتري بدون پرداخت حق توقف آزاد از پارکينگ خارج مي شوند
        /// </summary>
        AllFreeMode,

        /// <summary>
        /// كليه مسافران اعم از عضو و مشتري <u>پس از محاسبه</u> از پارکينگ خارج مي شوند
        /// </summary>
        AllWithCalculation
    }

    /// <summary>
    /// انواع عملكرد پارکينگ براي ورودي هاي نيمه اتومات
    /// </summary>
    public enum ParkingIOState
    {
        /// <summary>
        /// فقط ورود
        /// </summary>
        Entrance,

        /// <summary>
        /// فقط خروج
        /// </summary>
        Exit,

        /// <summary>
        /// ورود و خروج
        /// </summary>
        In_Out
    }

    /// <summary>
    /// مقادیر بازگشت از رویداد
    /// </summary>
    public enum PersistIoRecordReturnTypes
    {
        Unknown,
        Enter,
        Exit,
        Error,
        Repeated,
        Vacation,
        Mission
    }
    
    /// <summary>
    /// تعریف برنامه زمانی مربوط به ویزا مامورین- سفارشگران - پذیرندگان و ...
    /// </summary>
    public enum ScheduleType
    {
        /// <summary>
        /// هر چند ساعت یکبار، سیستم وضعیت ویزا فرد را چک میکند
        /// </summary>
        Hourly,

        /// <summary>
        /// هر روز در زمان مشخص سیستم وضعیت ویزا فرد را چک میکند
        /// </summary>
        Daily,
        
        /// <summary>
        /// هر هفته در روز مشخصی وضعیت ویزا را چک میکند
        /// </summary>
        Weekly,
        
        /// <summary>
        /// هر ماه در روز مشخصی وضعیت ویزا را چک میکند
        /// </summary>
        Monthly,

        // part 003's name of the hourly (every N hours, for a duration) schedule
        DurationInterval = Hourly
    }

    /// <summary>
    /// پردازش هوشمند وضعیت تردد
    /// </summary>
    public enum IntelligentIOStateProcessing
    {
        /// <summary>
        /// خاموش
        /// </summary>
        Off = 0,

        /// <summary>
        /// سطح 1 - خروجی های بدون ورود - زیر سیستم ورود و خروج
        /// </summary>
        Level1,

        /// <summary>
        /// سطح 2 - چند ورودی های متوالی - تردد های طولانی
        /// </summary>
        Level2,

        /// <summary>
        /// سطح 3 - ترکیب دو سطح فوق
        /// </summary>
        Level3,

        // names used by parts 003 and 004 for the levels above
        None = Off,
        Disabled = Off,
        IISPLevel1 = Level1,
        IISPLevel2 = Level2,
        IISPLevel3 = Level3,
        ProcessingLevel1First = Level1,
        ProcessingLevel2First = Level2,
        EachThereIsOwnIO = Level1,
        FirstIn_LastOut = Level2,
        OneWay = Level3
    }

    /// <summary>
    /// نوع مجوز کاربر
    /// </summary>
    public enum UserType
    {
        ServiceAdministrator,
        ServiceManager,
        ServiceMonitor,

        // part 003's name of the user limited to his own hardwares
        Clerk = ServiceMonitor
    }
}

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
        Modem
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
        EClock_E500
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
        Monthly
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
        Level3
    }

    /// <summary>
    /// نوع مجوز کاربر
    /// </summary>
    public enum UserType
    {
        ServiceAdministrator,
        ServiceManager,
        ServiceMonitor
    }
}

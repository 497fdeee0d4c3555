/*
 * Enumerations of choices, several carrying Description attributes with display text or underscore
 * masks for dates and times, and some with extra names that share another member's value.
 */
using System.ComponentModel;

namespace BRIRARIA.Utils
{
    public enum SQLServerLoginType { [Description("استفاده از سيستم كاربري ويندوز")]        UseWindowsAuthentication, [Description("استفاده از سيستم كاربري سرور")] UseSQLServerAuthentication,
        /// <summary>
        /// SQLServerIntegratedLogin equals UseWindowsAuthentication (0), so ToString on 0 may yield
        /// either name.
        /// </summary>
        SQLServerIntegratedLogin = UseWindowsAuthentication }

    public enum PersianDateFormat    { [Description("__/__/____")]    yyyymmdd10, [Description("__/__/__")]    yyyymmdd8,    [Description("__/__/__")] yymmdd8, [Description("__/__/_")] yymmdd6, [Description("__/_")] mmdd5, [Description("_/_")] mmdd4,
        /// <summary>
        /// These aliases add no values: StringPersian is 0, yyyyMMdd is 1 (yyyymmdd8),
        /// StringPersianWithPadding is 2 and StringLongPersian is 4.
        /// </summary>
        StringPersian = yyyymmdd10, StringPersianWithPadding = yymmdd8, StringLongPersian = mmdd5, yyyyMMdd = yyyymmdd8 }

    public enum DBExportTimeFormat { [Description("__:__")] HHMM, [Description("_____")] Minute, [Description("__")] HH, [Description("__")] MM }

    public enum DBExportSpecialDataType { [Description("داده خام")] RecordRawData, [Description("كليد ريز و درشت ساعت")] MVClockKey, [Description("نتيجه اثر انگشت")] IsFingerprint, [Description("كد ريز سخت افزار")] HardwareCode, [Description("تصوير ساعت هاي ورودي و خروجي")] IoImage }
}

using System;
using System.Drawing;
using BrirariaClocks;
namespace BRIRARIA.Utils
{
    /// <summary>
    /// کلاس ساختاری داده های فردی
    /// </summary>
    public class UserData
    {
        /// <summary>
        /// شماره پرسنلی
        /// </summary>
        public string UserNo { get; set; }
        /// <summary>
        /// نام فردی
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// تصویر فردی
        /// </summary>
        public Image UserImage { get; set; }
        public string ExData1 { get; set; }
        /// <summary>
        /// تصویر ورود و خروج 
        /// </summary>
        public Image IoImage { get; set; }
        /// <summary>
        /// تاریخ پایان مرخصی 
        /// </summary>
        public DateTime? JobEndDate { get; set; }
        /// <summary>
        /// وضعیت ورود و خروج
        /// </summary>
        public IOType IoType { get; set; }
        public DateTime LastDataRead {get;set;}

        public UserData()
        {
            this.IoType = IOType.Unknown;
        }
    }
}

using BrirariaClocks;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BRIRARIA.DataAccessLayer.Hardware
{
    /// <summary>
    /// DataAccessLayer class for UiIoApprovedList
    /// </summary>
    public class UiIoApprovedList
    {
        /// <summary>
        /// Id
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// PerNo
        /// </summary>
        public string PerNo { get; set; }
        /// <summary>
        /// FullName
        /// </summary>
        public string FullName { get; set; }
        /// <summary>
        /// KartNo
        /// </summary>
        public string KartNo { get; set; }
        /// <summary>
        /// Section
        /// </summary>
        public string Section { get; set; }
        /// <summary>
        /// WorkGroup
        /// </summary>
        public string WorkGroup { get; set; }
        /// <summary>
        /// Checked
        /// </summary>
        public bool Checked { get; set; }
    }
}

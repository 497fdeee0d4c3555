/*
 * Two card kinds valued 1 and 2; 0, the default, has no name.
 */
using System.ComponentModel;

namespace BRIRARIA.Utils
{
    public enum SpecialCardEnum
    {
        [Description("خريچاك مرخصی استعلاجي")] Vacation = 1,
        [Description("خريچاك مأموريت رسمی")] Mission = 2
    }
}

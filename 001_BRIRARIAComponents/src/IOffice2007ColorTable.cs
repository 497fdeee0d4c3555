/*
 * Declares read-only colors a palette supplies for status strip borders and text, and for grid
 * lines, headers, alternating rows and selected rows.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace BRIRARIA.Components
{
    public interface IOffice2007ColorTable
    {
        /// <summary>
        /// Every member is get-only, so callers can read colors through this interface but never
        /// set them.
        /// </summary>
        Color StatusStripBorderDark { get;  }
        Color StatusStripBorderLight { get;  }
        Color TextStatusStripItem { get; }
        Color GridColor { get; }
        Color EmptyGridColor { get; }
        Color GridColumnHeaderDarkColor { get; }
        Color GridColumnHeaderLightColor { get; }
        Color GridColumnHeaderBorderColor { get; }
        Color GridAlternatingRowsBackColor { get; }
        Color GridSelectedRowBackColor { get; }        
    }
}

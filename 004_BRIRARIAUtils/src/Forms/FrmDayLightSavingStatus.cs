/*
 * A fixed dialog for choosing whether daylight saving is active. Both radio buttons share one
 * handler that enables OK once either is checked, and OK copies rbActivate's state into
 * DaylightSavingStatusActive for the caller.
 */
using System;
using System.Windows.Forms;

namespace BRIRARIA.Utils.Forms
{
    public partial class FrmDayLightSavingStatus : Form
    {
        public bool DaylightSavingStatusActive { get; set; }

        public FrmDayLightSavingStatus()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            DaylightSavingStatusActive = rbActivate.Checked;
            this.DialogResult = DialogResult.OK;
        }

        private void rbActivate_CheckedChanged(object sender, EventArgs e)
        {
            btnOk.Enabled = rbActivate.Checked || rbInactivate.Checked;
        }
    }
}

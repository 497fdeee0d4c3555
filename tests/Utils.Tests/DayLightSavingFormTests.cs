using System.Linq;
using System.Windows.Forms;
using BRIRARIA.Utils.Forms;
using Xunit;

// The daylight-saving on/off dialog, laid out from its resources (run under Xvfb).
public class DayLightSavingFormTests
{
    [Fact]
    public void OpensAndReturnsTheChosenState()
    {
        using (var form = new FrmDayLightSavingStatus())
        {
            form.Show();
            var controls = form.Controls.Cast<Control>().ToDictionary(c => c.Name);
            Assert.Equal("تغيير وضعيت ساعت تابستاني", form.Text);
            Assert.Equal("فعال", controls["rbActivate"].Text);
            Assert.False(controls["rbActivate"].Bounds.IntersectsWith(controls["rbInactivate"].Bounds));
            Assert.False(controls["btnOk"].Enabled);

            ((RadioButton)controls["rbInactivate"]).Checked = true;
            Assert.True(controls["btnOk"].Enabled);
            ((RadioButton)controls["rbActivate"]).Checked = true;
            ((Button)controls["btnOk"]).PerformClick();
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.True(form.DaylightSavingStatusActive);
        }
    }
}

/*
 * Checks that FormSet1stScript lists the items put into its ComboBox1 in sorted order. It then
 * checks the dialog twice, with the form answered by a MailListTests timer on an STA thread: OK
 * returns OK and keeps the chosen item in ComboBox1.Text, and Button2 returns Cancel.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SolvoTor.Tests {
    public class FormSet1stScriptTests
    {
        [Fact]
        public void ScriptsAreSortedAndOKGivesTheChoice() {
            MailListTests.OnWindowThread(() => {
                using (FormSet1stScript form = new FormSet1stScript()) {
                    form.ComboBox1.Items.AddRange(new object[] { "start", "backup", "mail" });
                    // "start", "backup", "mail" must read back as backup, mail, start, so index 1
                    // below is "mail".
                    Assert.Equal(new object[] { "backup", "mail", "start" }, form.ComboBox1.Items.Cast<object>());

                    DialogResult result;
                    using (MailListTests.Answer<FormSet1stScript>(dialog => {
                        dialog.ComboBox1.SelectedIndex = 1;
                        dialog.Button1.PerformClick();
                    })) {
                        result = form.ShowDialog();
                    }
                    Assert.Equal(DialogResult.OK, result);
                    Assert.Equal("mail", form.ComboBox1.Text);

                    using (MailListTests.Answer<FormSet1stScript>(dialog => dialog.Button2.PerformClick())) {
                        result = form.ShowDialog();
                    }
                    Assert.Equal(DialogResult.Cancel, result);
                }
            });
        }
    }
}

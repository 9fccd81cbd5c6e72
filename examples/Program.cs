using System;
using System.Windows.Forms;

namespace SolvoTor.Examples {
    /// <summary>
    /// Fills FormSet1stScript with the script names given on the command line, shows it, and
    /// prints the name chosen with OK, or "Cancelled".
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args) {
            using (FormSet1stScript form = new FormSet1stScript()) {
                // ComboBox1 is internal to the dialog, so it is reached by its name.
                ComboBox scripts = (ComboBox)form.Controls["ComboBox1"];
                scripts.Items.AddRange(args);
                if (form.ShowDialog() == DialogResult.OK) {
                    Console.WriteLine(scripts.Text);
                } else {
                    Console.WriteLine("Cancelled");
                }
            }
        }
    }
}

using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SolvoTor {
    [Microsoft.VisualBasic.CompilerServices.StandardModule()]
    internal sealed class Module1
    {
        [STAThread()]
        public static void Main() {
            // The list is modal: its Close button (DialogResult.Cancel) ends the program.
            new FrmMailList().ShowDialog();
        }

        /// <summary>
        /// The value <paramref name="key"/> under HKEY_CURRENT_USER\Software\SolvoTor\<paramref name="section"/>
        /// (section "" is that key itself), or <paramref name="defaultValue"/> when it is absent.
        /// </summary>
        public static string RegGetSetting(string section, string key, string defaultValue) {
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(section == "" ? @"Software\SolvoTor" : @"Software\SolvoTor\" + section)) {
                if (regKey == null) {
                    return defaultValue;
                }
                return regKey.GetValue(key, defaultValue).ToString();
            }
        }
    }
}

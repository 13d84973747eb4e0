using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Forms;

namespace PritaTix.MainPage
{
    class WinFormControls
    {
        /// <summary>
        /// Returns four slots, of which [2] holds the chosen file name and [3] the full path; with
        /// ShowName false, [0] holds the path and [1] the name as well. They are "" when nothing is
        /// picked, which the callers store (an empty link name turns the link off), and the whole
        /// result is null if building the dialog throws.
        /// </summary>
        public static string[] SelectLinkFile(bool ShowName)
        {
            string[] source = new string[4];
            try
            {
                OpenFileDialog OpenBasicDialog = new OpenFileDialog()
                {
                    FileName = string.Empty,
                    Filter = Language.Text240 + " (*.exe) | *.exe",
                    DefaultExt = "exe"
                };
                try
                {
                    // A dialog failure is swallowed and leaves FileName empty, which is then
                    // treated as a cancel.
                    OpenBasicDialog.ShowDialog();
                }
                catch (Exception) { }

                if (OpenBasicDialog.FileName != string.Empty)
                { 
                    source[2] = OpenBasicDialog.SafeFileName;
                    source[3] = OpenBasicDialog.FileName;
                }
                else
                {
                    source[2] = "";
                    source[3] = "";
                }
                if (!ShowName)
                {
                    source[0] = source[3];
                    source[1] = source[2];
                }

                return source;
                    
            }
            catch (Exception) 
            {
                return null;
            }
        }
    }
}

// Stand-in for "PelbeRex OSD.exe", the on-screen display program that ships beside PritaTix.exe
// and is not part of these sources. It does only what PritaTix relies on: it publishes its window
// handle under HKCU\Software\PelbeRex\GAMING MOUSE\OSDHandle, and when it is sent message 0xFFFF
// with a profile slot (0–9) in wParam it shows that profile's number for two seconds, while the
// OSD value there is "TRUE". PritaTix kills it when it closes.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PelbeRexOSD
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            using (OSDForm Form = new OSDForm())
            {
                Application.Run();
            }
        }
    }

    class OSDForm : Form
    {
        private const int WM_PROFILE = 0xFFFF;
        private const string KeyPath = @"Software\PelbeRex\GAMING MOUSE";
        private readonly Label Number = new Label();
        private readonly Timer HideTimer = new Timer();

        public OSDForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(220, 60);
            Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - Width - 20, Screen.PrimaryScreen.WorkingArea.Bottom - Height - 20);
            BackColor = Color.Black;
            Number.Dock = DockStyle.Fill;
            Number.ForeColor = Color.WhiteSmoke;
            Number.Font = new Font(FontFamily.GenericSansSerif, 18f);
            Number.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(Number);
            HideTimer.Interval = 2000;
            HideTimer.Tick += (s, e) => { HideTimer.Stop(); Hide(); };
            // 先建立視窗 handle,讓 PritaTix 找得到
            CreateHandle();
            using (RegistryKey Key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                Key.SetValue("OSDHandle", Handle.ToInt32().ToString());
            }
        }

        protected override bool ShowWithoutActivation => true;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_PROFILE)
            {
                using (RegistryKey Key = Registry.CurrentUser.OpenSubKey(KeyPath))
                {
                    if (Key != null && Convert.ToString(Key.GetValue("OSD")) == "TRUE")
                    {
                        Number.Text = "Profile " + (m.WParam.ToInt32() + 1);
                        Show();
                        HideTimer.Stop();
                        HideTimer.Start();
                    }
                }
                return;
            }
            base.WndProc(ref m);
        }
    }
}

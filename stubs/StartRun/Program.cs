// Stand-in for "StartRun.exe", the launcher that PritaTix's "load on start-up" menu item registers
// under HKCU\Software\Microsoft\Windows\CurrentVersion\Run; it is not part of these sources. It
// starts PritaTix.exe from its own folder quietly ("true": no settings window at log-on) with the
// chosen language's list index, which Language keeps in HKCU\Software\PelbeRex\GAMING MOUSE.
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace StartRun
{
    static class Program
    {
        static void Main()
        {
            string Index = "0";
            using (RegistryKey Key = Registry.CurrentUser.OpenSubKey(@"Software\PelbeRex\GAMING MOUSE"))
            {
                if (Key != null && Key.GetValue("Language") != null)
                {
                    Index = Key.GetValue("Language").ToString();
                }
            }
            string Folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            Process.Start(new ProcessStartInfo(Path.Combine(Folder, "PritaTix.exe"), "true " + Index) { WorkingDirectory = Folder });
        }
    }
}

using System;
using System.Windows;
using Microsoft.Win32;

namespace PritaTix {
    /// <summary>
    /// The entry point of PritaTix.exe. The program lives in the tray: MainWindow is shown once,
    /// unseen, so that its Loaded handler does the start-up work and every settings window can
    /// use it as Owner. The process ends through the tray's Exit.
    /// </summary>
    public partial class App : Application {
        /// <summary>
        /// The command line, at least two entries long: [0] "true" when started quietly at log-on
        /// (StartRun.exe), [1] the start-up language list index (the last chosen one when the
        /// command line has none). Other missing entries stay null.
        /// </summary>
        public static string[] Args = new string[2];

        private void Application_Startup(object sender, StartupEventArgs e) {
            Args = new string[Math.Max(2, e.Args.Length)];
            e.Args.CopyTo(Args, 0);
            if (Args[1] == null) { //沒有給語言就用上次選的
                Args[1] = Convert.ToString(Registry.CurrentUser.OpenSubKey(@"Software\PelbeRex\GAMING MOUSE")?.GetValue("Language"));
            }
            MainWindow StartWindow = new MainWindow(); //單一執行個體檢查在建構子
            StartWindow.WindowStyle = WindowStyle.None;
            StartWindow.ResizeMode = ResizeMode.NoResize;
            StartWindow.ShowInTaskbar = false;
            StartWindow.ShowActivated = false;
            StartWindow.Width = 0;
            StartWindow.Height = 0;
            StartWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            StartWindow.Show(); //Loaded 只在 Show 之後觸發
        }
    }
}

namespace PritaTix.MainPage
{
    /// <summary>
    /// 共用狀態: the values the tray window and the model windows hand to each other.
    /// </summary>
    public static class Define
    {
        /// <summary>目前的Profile (0-based)</summary>
        public static byte NowProfile = 0;
        /// <summary>滑鼠HID path: the collection of the 9-byte feature reports</summary>
        public static string MouseDevice = "";
        /// <summary>HID path of the same mouse's long feature reports (78 / 2053 bytes)</summary>
        public static string HIDDevice = "";
        /// <summary>Profile/Macro folders, each with a trailing backslash</summary>
        public static string ProfileFolder = "";
        public static string MacroFolder = "";
        /// <summary>Registry subkey and folder name of the open model</summary>
        public static string ModelName = "";
        /// <summary>Pause in ms after every SetFeature</summary>
        public static int CommandDelay = 10;
        /// <summary>VID/PID/bcdDevice as hex without prefix, the version upper-case with 4 digits</summary>
        public static string DeviceVID = "";
        public static string DevicePID = "";
        public static string DeviceVersion = "";
        /// <summary>Feature report lengths of MouseDevice and HIDDevice</summary>
        public static string MReportLength = "";
        public static string KReportLength = "";
        /// <summary>Last position of the open main window</summary>
        public static double Top = 0;
        public static double Left = 0;
        /// <summary>不透明度 of a main window while one of its dialogs is open</summary>
        public static double Opacity = 0.5;
        /// <summary>Repeat count chosen in the MacroCount dialog</summary>
        public static byte RepeatCount = 1;
        /// <summary>Value name under HKCU\...\CurrentVersion\Run (開機啟動)</summary>
        public static string RegString = "PritaTix";
        /// <summary>WM_INPUT, also used for the notifications posted between the windows</summary>
        public static int WndMsg = 0x00FF;
    }
}

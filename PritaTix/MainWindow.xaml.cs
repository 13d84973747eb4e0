/*
 * Runs a tray-resident controller for one or more HID mice. A one-shot timer rescans devices at
 * start and on device-change messages; ListDevice fills the shared Device columns, names each row
 * and rebuilds the tray menu, and ShowWindow reads the selected mouse's firmware version to open
 * either a settings window or an update dialog. A second timer starts a worker thread every two
 * seconds that matches the foreground program against per-model profile links in the current
 * user's registry and sends profile-switch reports. Callers copy one Device row into
 * MainPage.Define before ShowWindow runs, and Device is read by both the UI thread and that worker
 * thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Diagnostics;

namespace PritaTix {
    public partial class MainWindow : System.Windows.Window {
        /// <summary>
        /// Model sequences used only by CheckISPPASSWord, which tries them in the order V2, VENTUS,
        /// THERON, L10M and sends one only when the shared opening exchange asks for it.
        /// </summary>
        private byte[] V2ISPPASSWordByte = new byte[] { 0x00, 0x02, 0xAA, 0x55, 0x00, 0x20, 0x14, 0x04, 0x16 };
        private byte[] VENTUSISPPASSWordByte = new byte[] { 0x00, 0x02, 0xAA, 0x55, 0x00, 0x20, 0x14, 0x01, 0x20 };
        private byte[] THERONISPPASSWordByte = new byte[] { 0x00, 0x02, 0xAA, 0x55, 0x00, 0x20, 0x11, 0x09, 0x28 };
        private byte[] L10MISPPASSWordByte = new byte[] { 0x00, 0x02, 0xAA, 0x55, 0x00, 0x20, 0x11, 0x10, 0x24 };
        /// <summary>
        /// Scale matrix from MainPage.SclaeForm.Scale(), assigned in StartWindow_Loaded; every tray
        /// item width and font size is divided by M11 and every height by M22.
        /// </summary>
        private System.Windows.Media.Matrix m;
        /// <summary>
        /// Parallel ArrayList columns with one row per device at the same index in every column;
        /// ListDevice discards the whole array when the nine columns used differ in length.
        /// </summary>
        internal static ArrayList[] Device;
        private RegistryKey Regkey;
        /// <summary>
        /// Device count seen by the previous ListDevice pass; a different count marks the scan as a
        /// change and closes the open tray menu.
        /// </summary>
        private int beforeCount;
        /// <summary>
        /// HID path that FlashLED_Tick and Mouse_Leave send to, set by Mouse_Enter from the hovered
        /// submenu entry or the only device.
        /// </summary>
        private string FDevice;
        /// <summary>
        /// Last window handle read by one of the Send*ProfileNumber methods; each call overwrites
        /// it before sending.
        /// </summary>
        private IntPtr OSDHandle;
		/// <summary>
		/// Row index in Device of the mouse chosen from the multi-device submenu, or -1 when none
		/// is chosen; ListDevice resets it whenever the device set changes.
		/// </summary>
		private int NowDevice = -1;
		
        /// <summary>
        /// The open settings window for the selected mouse; ShowWindow closes it and builds a new
        /// one on each call.
        /// </summary>
        private Window MWindow;
        /// <summary>
        /// Non-null while ShowUpdateWindow's modal dialog is open; ShowWindow returns at once in
        /// that state and ListDevice takes its update-specific paths.
        /// </summary>
        private Window Update;
        /// <summary>
        /// Worker thread running LinkFunction; LinkToProgram_Tick replaces it every two seconds.
        /// </summary>
        private System.Threading.Thread Link;
        /// <summary>
        /// The current Warning dialog; ShowPopWindow closes it before opening a new one.
        /// </summary>
        private Window PopWindow;
        /// <summary>
        /// Used as a one-shot: each tick stops it and runs ListDevice, and WndProc and ListDevice
        /// restart it to schedule a rescan.
        /// </summary>
        private DispatcherTimer StartListDevice = new DispatcherTimer();//計時器
        /// <summary>
        /// Ticks every 500 ms while a submenu entry is hovered, resending a report to FDevice.
        /// </summary>
        private DispatcherTimer FlashLED = new DispatcherTimer();//計時器
        /// <summary>
        /// Ticks every two seconds to start a LinkFunction pass; ShowUpdateWindow can stop it
        /// during firmware updates.
        /// </summary>
        private DispatcherTimer LinkToProgram = new DispatcherTimer();//計時器
        /// <summary>
        /// Right-click menu of the tray icon; its items are replaced wholesale by ListDevice
        /// depending on how many mice are present.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip SystemIcoMenu = new System.Windows.Forms.ContextMenuStrip();
        /// <summary>
        /// CurrentApp is the program the last linking pass acted on and NowApp the foreground
        /// program of the current pass; both are written only by LinkFunction on the worker thread.
        /// </summary>
        string CurrentApp = "";
        string NowApp = "";

        #region 資料宣告

        /// <summary>
        /// Created once in SetWinFormControl; StartWindow_Closing hides it so the icon does not
        /// stay in the notification area after exit.
        /// </summary>
        internal static System.Windows.Forms.NotifyIcon notifyIcon = null;

        /// <summary>
        /// Tray menu items shared across handlers; MouseX's Text doubles as the model key that
        /// ShowWindow dispatches on, and ListDevice may replace MouseX with a new instance.
        /// </summary>
        internal static System.Windows.Forms.ToolStripMenuItem Exit = new System.Windows.Forms.ToolStripMenuItem();
        internal static System.Windows.Forms.ToolStripMenuItem Web = new System.Windows.Forms.ToolStripMenuItem();
        internal static System.Windows.Forms.ToolStripMenuItem MouseX = new System.Windows.Forms.ToolStripMenuItem();
        internal static System.Windows.Forms.ToolStripMenuItem OSD = new System.Windows.Forms.ToolStripMenuItem();
        internal static System.Windows.Forms.ToolStripMenuItem AppStart = new System.Windows.Forms.ToolStripMenuItem();
        #endregion
        //********************************
        private const string L10MWiress = "PelbeRex Level 10 M Hybrid ADVANCED";
        /// <summary>
        /// Display names that ListDevice writes into Device column 4 and that ShowWindow compares
        /// MouseX.Text against; most ...Boot constants hold the same text as their partner, so both
        /// comparisons match the same rows, and L10MWiress is the name ListDevice gives the
        /// wireless rows.
        /// </summary>
        private const string VOLOS = "PelbeRex VOLOS";
        private const string VENTUSX = "PelbeRex VENTUS X";
        private const string VENTUSXBoot = "PelbeRex VENTUS X";
        private const string VENTUSXPLUS = "PelbeRex VENTUS X PLUS";
        private const string VENTUSXPLUSBoot = "PelbeRex VENTUS X PLUS";
        private const string VENTUSXOP = "PelbeRex VENTUS X - Optical";
        /// <summary>
        /// Unlike the other pairs, this text differs from VENTUSXOP, and it is the one ListDevice
        /// assigns to version 4700 rows.
        /// </summary>
        private const string VENTUSXOPBoot = "PelbeRex VENTU X - Optical";
        private const string VENTUSR = "PelbeRex VENTUS R";
        private const string VENTUSRBoot = "PelbeRex VENTUS R";
        private const string VENTUSZ = "PelbeRex VENTUS Z";
        private const string VENTUSZBoot = "PelbeRex VENTUS Z";
        private const string L10MAIR = "PelbeRex Level 10 M Advanced";
        private const string L10MAIRBoot = "PelbeRex Level 10 M Advanced";
        private const string THERON = "PelbeRex THERON";
        private const string THERONInfrared = "PelbeRex THERON Infrared";
        private const string L10M = "PelbeRex Level 10 M";
        private const string BLACKV2 = "PelbeRex BLACK V2";
        private const string BLACKV2FP = "PelbeRex BLACK FP";
        private const string VENTUS = "PelbeRex VENTUS";
        /// <summary>
        /// Name of a mouse reporting through its bootloader; ShowWindow finds its model with
        /// CheckISPPASSWord instead of by name.
        /// </summary>
        private const string SONIXBoot = "Mouse Bootloader";
        /// <summary>
        /// Shown by ShowPopWindow before every prompted update; only a yes opens the model's update
        /// dialog.
        /// </summary>
        private const string FirmwareOutOfDate = "Your mouse firmware version is out of date. To update now, click''OK''.";
        //********************************

        /// <summary>
        /// 視窗建構子
        /// </summary>
        public MainWindow() {
            InitializeComponent(); //初始化元件
            // A second copy finds at least two processes with its own name (itself and the running
            // one) and exits with code 0 before loading languages or creating a tray icon.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1) {
                Environment.Exit(0);
                return;
            }
            // Must run before LanguageSelect and before SetWinFormControl, because the tray
            // tooltip and every menu label are read from MainPage.Language.
            MainPage.Language.LoadLanguageFile();
            try {
                try {
                    // App.Args[1] is parsed as a language index; for example arguments {"true",
                    // "2"} select index 2, while a missing second argument or non-numeric text
                    // throws and drops to the fallback.
                    MainPage.Language.LanguageSelect(Convert.ToInt32(PritaTix.App.Args[1]), true); //語言初始化
                }
                catch (SystemException) {
                    MainPage.Language.LanguageSelect(0, true); //預設改成English
                }
            }
            catch (SystemException) {
            }
            // Runs before StartWindow_Loaded assigns m, so the items sized here use m's default
            // value, while items built later in ListDevice use the scaled matrix.
            SetWinFormControl();
        }
        /// <summary>
        /// 處理裝置變更訊息
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
            // Only message 0x0219 with wParam 0x0007 is acted on, and only when no scan is
            // pending, so a burst of such messages produces a single ListDevice call 5 s after the
            // first, the interval StartListDevice_Tick leaves on the timer.
            if (Msg == 0x0219) {
                int code = wParam.ToInt32();
                if (code == 0x0007 && !StartListDevice.IsEnabled) {
                    StartListDevice.Start();
                }
            }
            // Returning zero without setting handled leaves the message to WPF's normal
            // processing.
            return IntPtr.Zero;
        }
        /// <summary>
        /// WinForm視窗控制項初始化
        /// </summary>
        private void SetWinFormControl() {
            //--設定視窗的通知主類別
            notifyIcon = new System.Windows.Forms.NotifyIcon(); //WinFormUI模型的通知類別
            notifyIcon.BalloonTipText = MainPage.Language.BonusName; //氣球提示文字
            notifyIcon.Text = MainPage.Language.BonusName; //顯示工具提示文本
            notifyIcon.Icon = Properties.Resources.MS6; //通知區圖示
            // The menu starts with only OSD, Web and Exit; ListDevice later replaces the items
            // with a list that also holds AppStart, and MouseX when at least one mouse is found.
            notifyIcon.ContextMenuStrip = SystemIcoMenu; //右鍵選單
            notifyIcon.Visible = true; //通知器是否對用戶顯示
            notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(notifyIcon_MouseDoubleClick); //雙擊圖示開啟視窗

            // Sizes divide fixed bases by the scale factors and truncate to int; for example with
            // M11 = M22 = 1.25 a 150 by 22 item becomes 120 by 17 (22 / 1.25 = 17.6).
            SystemIcoMenu.Size = new System.Drawing.Size((int)(150 / m.M11), (int)(22 / m.M22));//常用項目分割的間距寬度
            SystemIcoMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { OSD, Web, Exit });
            SystemIcoMenu.BackColor = System.Drawing.Color.White;
            SystemIcoMenu.Renderer = new MainPage.GridStrip.GridStripRenderer();
            //--設定視窗通知主上的控制項
            Exit.Text = MainPage.Language.ReturnToolTipMultiLan("Exit");//離開
            // Uses the Exit item's Name as the family name and 10 divided by M11 as the size, so
            // at M11 = 1.25 the text is 8 in the item's existing font unit.
            Exit.Font = new System.Drawing.Font(Exit.Name, (float)(10 / m.M11), Exit.Font.Style, Exit.Font.Unit);
            Exit.Size = new System.Drawing.Size((int)(150 / m.M11), (int)(22 / m.M22));//常用項目分割的間距寬度
            Exit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Exit.ForeColor = System.Drawing.Color.WhiteSmoke;
            Exit.Click += new EventHandler(Exit_Click);

            Web.Text = MainPage.Language.ReturnToolTipMultiLan("Go to PelbeRex Website");
            Web.Font = new System.Drawing.Font(Exit.Name, (float)(10 / m.M11), Exit.Font.Style, Exit.Font.Unit);
            Web.Size = new System.Drawing.Size((int)(150 / m.M11), (int)(22 / m.M22));
            Web.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Web.ForeColor = System.Drawing.Color.WhiteSmoke;
            Web.Click += new EventHandler(Web_Click);

            // MouseX gets no handler here; ListDevice attaches Mouse2_Click when it places MouseX
            // in the menu, and its Text is later overwritten with the selected mouse's display
            // name.
            MouseX.Text = MainPage.Language.ReturnToolTipMultiLan("Load Configuration");
            MouseX.Font = new System.Drawing.Font(Exit.Name, (float)(10 / m.M11), Exit.Font.Style, Exit.Font.Unit);
            MouseX.Size = new System.Drawing.Size((int)(150 / m.M11), (int)(22 / m.M22));
            MouseX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            MouseX.ForeColor = System.Drawing.Color.WhiteSmoke;

            OSD.Text = MainPage.Language.ReturnToolTipMultiLan("Disable OSD");
            OSD.Font = new System.Drawing.Font(Exit.Name, (float)(10 / m.M11), Exit.Font.Style, Exit.Font.Unit);
            OSD.Size = new System.Drawing.Size((int)(150 / m.M11), (int)(22 / m.M22));
            OSD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            OSD.ForeColor = System.Drawing.Color.WhiteSmoke;
            OSD.Click += new EventHandler(OSD_Click);

            // AppStart's label is set in StartWindow_Loaded from the Run key, and the item only
            // joins the menu when ListDevice rebuilds it.
            AppStart.Font = new System.Drawing.Font(AppStart.Name, (float)(10 / m.M11), AppStart.Font.Style, AppStart.Font.Unit);
            AppStart.Size = new System.Drawing.Size((int)(150 / m.M11), (int)(22 / m.M22));
            AppStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            AppStart.ForeColor = System.Drawing.Color.WhiteSmoke;
            AppStart.Click += new EventHandler(AppStart_Click);

            // A 1 ms first interval makes the initial scan run as soon as StartWindow_Loaded has
            // returned; StartListDevice_Tick raises it to 5 s for every later start.
            StartListDevice.Interval = new TimeSpan(0, 0, 0, 0, 1);
            StartListDevice.Tick += new EventHandler(StartListDevice_Tick);

            // Paired with Mouse_Enter and Mouse_Leave: the timer starts on hover and stops on
            // leave or on a failed send.
            FlashLED.Interval = new TimeSpan(0, 0, 0, 0, 500);
            FlashLED.Tick += new EventHandler(FlashLED_Tick);

            // Starts LinkFunction on a new thread every two seconds, keeping the registry and
            // device I/O off the UI thread.
            LinkToProgram.Interval = new TimeSpan(0, 0, 0, 2, 0);
            LinkToProgram.Tick += new EventHandler(LinkToProgram_Tick);
        }
        /// <summary>
        /// WinForm右下角圖示的滑鼠點擊事件
        /// </summary>
        /// <param name="sender">WinForm右下角圖示</param>
        /// <param name="e">滑鼠按鈕</param>
        private void notifyIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
            // All four tests are needed before reading row 0: Device stays null until the first
            // scan, and a listing with no first column leaves Device[0] null.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && Device != null && Device[0] != null && Device[0].Count != 0) {
                if (MWindow != null) {//顯示中
                    try {
                        // Show on a window that has already been closed throws, which lands in the
                        // catch and rebuilds the window through ShowWindow.
                        MWindow.Show();
                    }
                    catch (SystemException) {
                        MWindow = null;
                        ShowWindow();
                    }
                }
                else {// 初始化視窗
                    // Always loads row 0 whatever the device count; ShowWindow reads these Define
                    // fields, so they must all be set before it runs.
                    MainPage.Define.MouseDevice = Device[0][0].ToString();//滑鼠HID path
                    MainPage.Define.HIDDevice = Device[1][0].ToString();//系統鍵盤HID path
                    MainPage.Define.DeviceVID = Device[6][0].ToString();
                    MainPage.Define.DevicePID = Device[7][0].ToString();
                    MainPage.Define.MReportLength = Device[2][0].ToString();
                    MainPage.Define.KReportLength = Device[3][0].ToString();
                    MainPage.Define.DeviceVersion = Device[8][0].ToString();
                    // Setting MouseX.Text to the row's display name is what selects the model
                    // branch inside ShowWindow.
                    MouseX.Text = Device[4][0].ToString();
                    ShowWindow();
                }
            }
        }

        /// <summary>
        /// 右下角程式按下離開按鈕
        /// </summary>
        private void Exit_Click(object sender, EventArgs e) {
            Environment.Exit(0);
        }
        /// <summary>
        /// 右下角按下前往我們的網站按鈕
        /// </summary>
        private void Web_Click(object sender, EventArgs e) {
            Process.Start("http://www.mousevendor.example/");
        }
        /// <summary>
        /// 右下角按下程式啟動時載入按鈕
        /// </summary>
        private void AppStart_Click(object sender, EventArgs e) {
            // Walks HKCU Software\Microsoft\Windows\CurrentVersion\Run with write access; whether
            // the value named MainPage.Define.RegString exists decides the current state.
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("Microsoft", true);
            Regkey = Regkey.OpenSubKey("Windows", true);
            Regkey = Regkey.OpenSubKey("CurrentVersion", true);
            Regkey = Regkey.OpenSubKey("Run", true);
            // A present value means load on startup is on, so the click deletes it and the label
            // offers to enable; an absent value is written instead.
            if (Regkey.GetValue(MainPage.Define.RegString) != null) {
                AppStart.Text = MainPage.Language.ReturnToolTipMultiLan("Enable load on startup");
                Regkey.DeleteValue(MainPage.Define.RegString);
            }
            else {
                AppStart.Text = MainPage.Language.ReturnToolTipMultiLan("Disable load on startup");
                // The path is wrapped in quotes so a folder containing spaces is still read as one
                // path; the entry launches StartRun.exe from the application folder, not this
                // executable.
                Regkey.SetValue(MainPage.Define.RegString, "\"" + System.Windows.Forms.Application.StartupPath + "\\StartRun.exe" + "\"");
            }
        }
        /// <summary>
        /// 右下角按下OSD控制按鈕
        /// </summary>
        private void OSD_Click(object sender, EventArgs e) {
            // The CreateSubKey calls make sure the vendor key and its GAMING MOUSE child exist, so
            // the final OpenSubKey chain finds them for a user who has never run the program.
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.CreateSubKey("PelbeRex");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.CreateSubKey("GAMING MOUSE");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.OpenSubKey("GAMING MOUSE", true);
            // A missing OSD value is first stored as TRUE, so on a fresh profile the first click
            // turns the OSD off.
            if (Regkey.GetValue("OSD") == null) {
                Regkey.SetValue("OSD", "TRUE");
            }
            // Any stored text other than TRUE counts as off; turning on stores TRUE before trying
            // to launch the OSD program from the application folder.
            if (Regkey.GetValue("OSD").ToString() == "TRUE") {
                // Turning off only stores FALSE and relabels the item; no running OSD process is
                // stopped here.
                Regkey.SetValue("OSD", "FALSE");
                OSD.Text = MainPage.Language.ReturnToolTipMultiLan("Enable OSD");
            }
            else {
                try {
                    Regkey.SetValue("OSD", "TRUE");
                    Process.Start(System.Windows.Forms.Application.StartupPath + "\\PelbeRex OSD.exe");
                    OSD.Text = MainPage.Language.ReturnToolTipMultiLan("Disable OSD");
                }
                catch (SystemException) { }
            }
        }
        /// <summary>
        /// mouse右鍵點Icon其中一台滑鼠時
        /// </summary>
        /// <param name="sender">右鍵其中一台mouse的Icon</param>
        /// <param name="e"></param>
        private void Mouse_Click(object sender, System.Windows.Forms.MouseEventArgs e) {
            // Handles MouseUp on a submenu entry built by ListDevice for several mice; only the
            // left button selects.
            if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                // Stops hover flashing so FlashLED_Tick no longer sends to FDevice while the
                // chosen mouse's window opens.
                FlashLED.Stop();
                System.Windows.Forms.ToolStripItem R = (System.Windows.Forms.ToolStripItem)sender;//拿出發現多台時的mouse的icon的物件
                // MouseX takes the clicked entry's text so ShowWindow picks that model's branch.
                MouseX.Text = R.Text;
                // Any open update dialog is closed first; if Close throws, the reference is simply
                // dropped.
                if (Update != null) {
                    try {
                        Update.Close();
                    }
                    catch (SystemException) {
                        Update = null;
                    }
                }
                // Finds the entry's position by reference; ListDevice added entries in row order,
                // so the position is the row index, and clicking the second entry gives x = 1 and
                // loads column values at index 1.
                for (int x = 0; MouseX.DropDownItems.Count > x; x++) {
                    if (R == MouseX.DropDownItems[x]) {
                        // Kept so ListDevice can reload this row into Define once an update dialog
                        // has finished.
                        NowDevice = x;
                        MainPage.Define.MouseDevice = Device[0][x].ToString();//滑鼠HID path
                        MainPage.Define.HIDDevice = Device[1][x].ToString();//系統鍵盤HID path
                        MainPage.Define.DeviceVID = Device[6][x].ToString();
                        MainPage.Define.DevicePID = Device[7][x].ToString();
                        MainPage.Define.MReportLength = Device[2][x].ToString();//滑鼠 HID 長度
                        MainPage.Define.KReportLength = Device[3][x].ToString();//系統鍵盤 HID 長度
                        MainPage.Define.DeviceVersion = Device[8][x].ToString();//Device VarsionID
                        ShowWindow();
                        break;
                    }
                }
                // With no submenu entries and a single device the loop above matched nothing, so
                // the only row is loaded instead.
                if (MouseX.DropDownItems.Count == 0 && Device[0].Count == 1) {
                    MainPage.Define.MouseDevice = Device[0][0].ToString();//滑鼠HID path
                    MainPage.Define.HIDDevice = Device[1][0].ToString();//系統鍵盤HID path
                    MainPage.Define.DeviceVID = Device[6][0].ToString();
                    MainPage.Define.DevicePID = Device[7][0].ToString();
                    MainPage.Define.MReportLength = Device[2][0].ToString();//滑鼠 HID 長度
                    MainPage.Define.KReportLength = Device[3][0].ToString();//系統鍵盤 HID 長度
                    MainPage.Define.DeviceVersion = Device[8][0].ToString();//Device VarsionID
                    ShowWindow();
                }
            }
        }
        /// <summary>
        /// Records which path FlashLED_Tick targets: the hovered entry's row, or the only row when
        /// there is no submenu; the timer then starts.
        /// </summary>
        private void Mouse_Enter(object sender, EventArgs e) {
            System.Windows.Forms.ToolStripItem R = (System.Windows.Forms.ToolStripItem)sender;
            for (int x = 0; MouseX.DropDownItems.Count > x; x++) {
                if (R == MouseX.DropDownItems[x]) {
                    FDevice = Device[0][x].ToString();
                    break;
                }
            }
            if (MouseX.DropDownItems.Count == 0 && Device[0].Count == 1) {
                FDevice = Device[0][0].ToString();
            }
            FlashLED.Start();
        }
        private void Mouse_Leave(object sender, EventArgs e) {
            // Stopping the timer first means no tick follows the report below, which differs from
            // the tick's report only in its last byte (0x03 instead of 0x02).
            FlashLED.Stop();
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x03, 0x03, 0x03 }, FDevice, 9);
        }
        /// <summary>
        /// Handles MouseUp on MouseX itself: closes an update dialog, re-shows the current settings
        /// window, or with one device and no window loads row 0 and opens it; with several devices
        /// and no window it does nothing, since selection then goes through the submenu.
        /// </summary>
        private void Mouse2_Click(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                if (Update != null) {
                    try {
                        Update.Close();
                    }
                    catch (SystemException) {
                        Update = null;
                    }
                }
                if (MWindow != null) {//顯示中
                    try {
                        MWindow.Show();
                    }
                    catch (SystemException) {
                        MWindow = null;
                        ShowWindow();
                    }
                }
                else {// 初始化視窗
                    if (MouseX.DropDownItems.Count == 0 && Device[0].Count == 1) {
                        MainPage.Define.MouseDevice = Device[0][0].ToString();//滑鼠HID path
                        MainPage.Define.HIDDevice = Device[1][0].ToString();//系統鍵盤HID path
                        MainPage.Define.DeviceVID = Device[6][0].ToString();
                        MainPage.Define.DevicePID = Device[7][0].ToString();
                        MainPage.Define.MReportLength = Device[2][0].ToString();
                        MainPage.Define.KReportLength = Device[3][0].ToString();
                        MainPage.Define.DeviceVersion = Device[8][0].ToString();
                        ShowWindow();
                    }
                }
            }
        }
        /// <summary>
        /// A false result from SetFeature stops the timer, so a path that no longer accepts reports
        /// is not retried every 500 ms.
        /// </summary>
        private void FlashLED_Tick(object sender, EventArgs e) {
            if (FDevice != "") {
                if (MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x03, 0x03, 0x02 }, FDevice, 9) == false) {
                    FlashLED.Stop();
                }
            }
        }
        /// <summary>
        /// Rebuilds device state from a fresh HID listing. Columns by index: 0 mouse HID path, 1
        /// keyboard HID path, 2 and 3 report lengths, 4 display name, 6 VID, 7 PID, 8 version, with
        /// 5 only kept aligned. Steps run in order: validate, drop duplicate rows, rename, decide
        /// whether anything changed, then rebuild the tray menu and possibly open a window for a
        /// lone mouse.
        /// </summary>
        private void ListDevice() {
            Device = MainPage.HIDFunction.ListForHidDevice();
            // A listing without a first column returns without restarting the timer, so the next
            // scan comes only from a device-change message.
            if (Device[0] == null) {
                return;
            }
            // Every later step indexes all columns by the same row, so a length mismatch discards
            // the listing, closes the settings window, leaves a menu without MouseX and schedules
            // a rescan 5 s later.
            if (Device[0].Count != Device[1].Count || Device[1].Count != Device[2].Count || Device[2].Count != Device[3].Count || Device[3].Count != Device[4].Count || Device[4].Count != Device[5].Count || Device[5].Count != Device[6].Count || Device[6].Count != Device[7].Count || Device[7].Count != Device[8].Count) {
                Device = null;
                NowDevice = -1;
                if (MWindow != null) {
                    MWindow.Close();
                    MWindow = null;
                }
                SystemIcoMenu.Items.Clear();
                SystemIcoMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { AppStart, OSD, Web, Exit });
                StartListDevice.Start();
                return;
            }
            // If any row has version 2600 or 2601, every D001 row is removed from all nine
            // columns, and j-- re-checks the index the next row shifted into; for example versions
            // [2600, D001, D001, 3200] become [2600, 3200]. Setting i to Count ends the outer
            // loop, since one pass has already removed them all.
            for (int i = 0; Device[0].Count > i; i++) {//拔除無線滑鼠接機器跳出來的有線DFU
                if (Device[8][i].ToString() == "2600" || Device[8][i].ToString() == "2601") {
                    for (int j = 0; Device[0].Count > j; j++) {
                        if (Device[8][j].ToString() == "D001") {
                            Device[0].RemoveAt(j);
                            Device[1].RemoveAt(j);
                            Device[2].RemoveAt(j);
                            Device[3].RemoveAt(j);
                            Device[4].RemoveAt(j);
                            Device[5].RemoveAt(j);
                            Device[6].RemoveAt(j);
                            Device[7].RemoveAt(j);
                            Device[8].RemoveAt(j);
                            j--;
                        }
                    }
                    i = Device[0].Count;
                }
            }
            // Overwrites column 4 by version (column 8), and in one case by PID (column 7) plus
            // version; versions not listed keep the name from the HID listing, and ShowWindow
            // dispatches on exactly these strings.
            for (int i = 0; Device[8].Count > i; i++) {
                if (Convert.ToString(Device[8][i]) == "2600" || Convert.ToString(Device[8][i]) == "2601" || Convert.ToString(Device[8][i]) == "D001" || (Convert.ToString(Device[7][i]) == "7300" && Convert.ToString(Device[8][i]) == "0001")) {
                    Device[4][i] = L10MWiress;
                }
                else if (Convert.ToString(Device[8][i]) == "2200" || Convert.ToString(Device[8][i]) == "2201") {
                    Device[4][i] = VOLOS;
                }
                else if (Convert.ToString(Device[8][i]) == "3002") {
                    // Version 3002 covers two models, so the device is asked: after the fixed
                    // request, a nonzero byte 2 in the reply names the row BLACKV2 and zero names
                    // it BLACKV2FP. This exchange runs on every scan for such a row.
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDF, 0xED, 0x00, 0x00, 0x00 }, Device[0][i].ToString(), 9);
                    byte[] get = MainPage.Functions.GetFeature(0, Device[0][i].ToString(), 9);
                    if (get[2] != 0) {
                        Device[4][i] = BLACKV2;
                    }
                    else {
                        Device[4][i] = BLACKV2FP;
                    }
                }
                else if (Convert.ToString(Device[8][i]) == "4501") {
                    // Several branches assign literals equal to the L10MAIR, VENTUSZ, VENTUSX and
                    // VENTUSXPLUS constants, so ShowWindow's comparisons match them.
                    Device[4][i] = "PelbeRex Level 10 M Advanced";
                }
                else if (Convert.ToString(Device[8][i]) == "4500") {
                    Device[4][i] = "PelbeRex Level 10 M Advanced";
                }
                else if (Convert.ToString(Device[8][i]) == "3900") {
                    Device[4][i] = "PelbeRex VENTUS Z";
                }
                else if (Convert.ToString(Device[8][i]) == "3200") {
                    Device[4][i] = "PelbeRex VENTUS X";
                }
                else if (Convert.ToString(Device[8][i]) == "4400") {
                    Device[4][i] = "PelbeRex VENTUS R";
                }
                else if (Convert.ToString(Device[8][i]) == "2002") {
                    Device[4][i] = L10M;
                }
                else if (Convert.ToString(Device[8][i]) == "4700") {
                    Device[4][i] = VENTUSXOPBoot;
                }
                else if (Convert.ToString(Device[8][i]) == "4100") {
                    Device[4][i] = "PelbeRex VENTUS X PLUS";
                }
            }
            // Only the last pass acts: if the previously selected path is the last row and the
            // count is unchanged, the scan counts as no change and returns; otherwise NowDevice is
            // cleared and the settings window closed. Example: two mice, beforeCount 2,
            // MouseDevice equal to row 1's path returns; equal to row 0's path closes the window.
            for (int x = 0; Device[0].Count > x; x++) {
                if (MainPage.Define.MouseDevice == Device[0][x].ToString()) {
                    if ((Device[0].Count - 1) == x) {
                        if (beforeCount == Device[0].Count) {
                            return;
                        }
                    }
                }
                if ((Device[0].Count - 1) == x) {
                    NowDevice = -1;
                    if (MWindow != null) {
                        MWindow.Close();
                        MWindow = null;
                    }
                }
            }
            // A changed count is recorded and the open tray menu is closed before its items are
            // replaced.
            if (beforeCount != Device[0].Count) {
                NowDevice = -1;
                beforeCount = Device[0].Count;
                SystemIcoMenu.Close();
            }
            // With no devices the menu drops MouseX; an exception from Close is ignored and the
            // reference cleared anyway.
            if (Device[0].Count == 0) {
                NowDevice = -1;
                if (MWindow != null) {
                    try {
                        MWindow.Close();
                    }
                    catch (Exception) {
                    }
                    MWindow = null;
                }
                SystemIcoMenu.Items.Clear();
                SystemIcoMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { AppStart, OSD, Web, Exit });
            }
            else {
                // A lone device gets a fresh MouseX without a submenu, so clicking it goes
                // straight to Mouse2_Click, and Define is loaded from row 0 so no choice is
                // needed.
                if (Device[0].Count == 1) {
                    try {
                        if (Update != null && NowDevice == 0) {
                            if (MainPage.Define.MouseDevice == Device[0][0].ToString()) {
                                return;
                            }
                            else {
                                // When an update dialog is open for another path, it is closed and
                                // the same single-device setup as the else branch runs.
                                Update.Close();
                                Update = null;
                                // MouseX is replaced rather than reused, so handlers and submenu
                                // entries from the old item are not carried over; font, size and
                                // colours must therefore be set again.
                                MouseX = null;
                                MouseX = new System.Windows.Forms.ToolStripMenuItem();
                                MouseX.DropDownItems.Clear();
                                MouseX.Text = Device[4][0].ToString();
                                MouseX.Font = new System.Drawing.Font(Exit.Name, (float)(10 / m.M11), Exit.Font.Style, Exit.Font.Unit);
                                MouseX.Size = new System.Drawing.Size((int)(150 / m.M11), (int)(22 / m.M22));
                                MouseX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                                MouseX.ForeColor = System.Drawing.Color.WhiteSmoke;
                                MouseX.MouseUp += new System.Windows.Forms.MouseEventHandler(Mouse2_Click);
                                MainPage.Define.MouseDevice = Device[0][0].ToString();
                                MainPage.Define.HIDDevice = Device[1][0].ToString();
                                MainPage.Define.DeviceVID = Device[6][0].ToString();
                                MainPage.Define.DevicePID = Device[7][0].ToString();
                                MainPage.Define.MReportLength = Device[2][0].ToString();
                                MainPage.Define.KReportLength = Device[3][0].ToString();
                                MainPage.Define.DeviceVersion = Device[8][0].ToString();
                                SystemIcoMenu.Items.Clear();
                                SystemIcoMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { MouseX, AppStart, OSD, Web, Exit });
                                // App.Args[0] equal to "true" suppresses opening the window
                                // exactly once: the flag is flipped to "false", so later scans do
                                // open it.
                                if (App.Args[0] == "true") {
                                    App.Args[0] = "false";
                                    return;
                                }
                                else {
                                    ShowWindow();
                                    return;
                                }
                            }
                        }
                        else {
                            // Same rebuild as the branch above; the static MouseX now refers to
                            // the new item, which handlers that read MouseX.Text see from here on.
                            MouseX = null;
                            MouseX = new System.Windows.Forms.ToolStripMenuItem();
                            MouseX.DropDownItems.Clear();
                            MouseX.Text = Device[4][0].ToString();
                            MouseX.Font = new System.Drawing.Font(Exit.Name, (float)(10 / m.M11), Exit.Font.Style, Exit.Font.Unit);
                            MouseX.Size = new System.Drawing.Size((int)(150 / m.M11), (int)(22 / m.M22));
                            MouseX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                            MouseX.ForeColor = System.Drawing.Color.WhiteSmoke;
                            MouseX.MouseUp += new System.Windows.Forms.MouseEventHandler(Mouse2_Click);
                            // Marks the lone row as selected, matching the row that Define is
                            // loaded from.
                            NowDevice = 0;
                            MainPage.Define.MouseDevice = Device[0][0].ToString();//滑鼠HID path
                            MainPage.Define.HIDDevice = Device[1][0].ToString();//系統鍵盤HID path
                            MainPage.Define.DeviceVID = Device[6][0].ToString();
                            MainPage.Define.DevicePID = Device[7][0].ToString();
                            MainPage.Define.MReportLength = Device[2][0].ToString();
                            MainPage.Define.KReportLength = Device[3][0].ToString();
                            MainPage.Define.DeviceVersion = Device[8][0].ToString();//Device VarsionID
                            SystemIcoMenu.Items.Clear();
                            SystemIcoMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { MouseX, AppStart, OSD, Web, Exit });
                            // Same one-time suppression through App.Args[0] as in the branch
                            // above.
                            if (App.Args[0] == "true") {
                                App.Args[0] = "false";
                                return;
                            }
                            else {
                                ShowWindow();
                                return;
                            }
                        }
                    }
                    catch (SystemException) { }
                }
                else {
                    // Several devices and no update dialog: the submenu is rebuilt with one entry
                    // per row in row order, which Mouse_Click and Mouse_Enter rely on to map an
                    // entry back to its row.
                    if (Device[0].Count > 1 && Update == null) {
                        MouseX.DropDownItems.Clear();
                        if (MWindow == null) {
                            // The label returns to the generic prompt only when no settings window
                            // is open; otherwise it keeps the open mouse's name.
                            MouseX.Text = MainPage.Language.ReturnToolTipMultiLan("Load Configuration");
                        }
                        for (int x = 0; Device[0].Count > x; x++) {
                            System.Windows.Forms.ToolStripItem A = new System.Windows.Forms.ToolStripMenuItem();
                            A.Font = new System.Drawing.Font(Exit.Name, (float)(10 / m.M11), Exit.Font.Style, Exit.Font.Unit);
                            A.Size = new System.Drawing.Size((int)(150 / m.M11), (int)(22 / m.M22));
                            A.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                            A.ForeColor = System.Drawing.Color.WhiteSmoke;
                            A.Text = Device[4][x].ToString();
                            // MouseUp supplies the pressed button, which Click would not, letting
                            // Mouse_Click ignore right clicks; MouseEnter and MouseLeave drive the
                            // hover flashing.
                            A.MouseUp += new System.Windows.Forms.MouseEventHandler(Mouse_Click);
                            A.MouseEnter += new System.EventHandler(Mouse_Enter);
                            A.MouseLeave += new System.EventHandler(Mouse_Leave);
                            MouseX.DropDownItems.Add(A);
                        }
                        SystemIcoMenu.Items.Clear();
                        MouseX.MouseUp += new System.Windows.Forms.MouseEventHandler(Mouse2_Click);
                        SystemIcoMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { MouseX, AppStart, OSD, Web, Exit });
                    }
                    else if (Device[0].Count > 1 && Update != null && Update.IsActive == false) {
                        Update = null;
                        MouseX.Text = Device[4][NowDevice].ToString();
                        MainPage.Define.MouseDevice = Device[0][NowDevice].ToString();//滑鼠HID path
                        MainPage.Define.HIDDevice = Device[1][NowDevice].ToString();//系統鍵盤HID path
                        MainPage.Define.DeviceVID = Device[6][NowDevice].ToString();
                        MainPage.Define.DevicePID = Device[7][NowDevice].ToString();
                        MainPage.Define.MReportLength = Device[2][NowDevice].ToString();//滑鼠 HID 長度
                        MainPage.Define.KReportLength = Device[3][NowDevice].ToString();//系統鍵盤 HID 長度
                        MainPage.Define.DeviceVersion = Device[8][NowDevice].ToString();//Device VarsionID
                        if (App.Args[0] == "true") {
                            App.Args[0] = "false";
                            return;
                        }
                        else {
                            ShowWindow();
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Raising the interval to 5 s and stopping before the scan makes each Start a single
        /// delayed scan, and lets WndProc tell from IsEnabled whether one is already pending.
        /// </summary>
        private void StartListDevice_Tick(object sender, EventArgs e) {
            StartListDevice.Interval = new TimeSpan(0, 0, 0, 5, 0);
            StartListDevice.Stop();
            ListDevice();
        }
        /// <summary>
        /// 判斷為黑V2滑鼠還是VENTUS
        /// </summary>
        private string CheckISPPASSWord() {
            // Tries four models in a fixed order. Each try sends the same two fixed reports and
            // reads a reply; if byte 6 is 0x03 it sends that model's sequence and reads again.
            // Bytes 5 to 8 all equal to 0xFA accept the model, and if no try passes, "" is
            // returned and ShowWindow opens nothing.
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xAA, 0x55, 0xA5, 0x5A, 0xFF, 0x00, 0x33, 0xCC }, MainPage.Define.MouseDevice, 9);//SPI
            MainPage.Functions.SetFeature(new byte[] { 0x00, 0x01, 0xAA, 0x55, 0x00, 0x00, 0x00, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
            byte[] get = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            // Without byte 6 equal to 0x03 the model sequence is not sent, and the first reply
            // alone is tested for the four 0xFA bytes.
            if (get[6] == 0x03) {
                MainPage.Functions.SetFeature(V2ISPPASSWordByte, MainPage.Define.MouseDevice, 9);
                get = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            }
            if (get[5] == 0xFA && get[6] == 0xFA && get[7] == 0xFA && get[8] == 0xFA) {
                return BLACKV2;
            }
            else {
                // Each later try starts over with the same two fixed reports before testing its
                // own sequence.
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xAA, 0x55, 0xA5, 0x5A, 0xFF, 0x00, 0x33, 0xCC }, MainPage.Define.MouseDevice, 9);//SPI
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0x01, 0xAA, 0x55, 0x00, 0x00, 0x00, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
                get = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                if (get[6] == 0x03) {
                    MainPage.Functions.SetFeature(VENTUSISPPASSWordByte, MainPage.Define.MouseDevice, 9);
                    get = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                }
                if (get[5] == 0xFA && get[6] == 0xFA && get[7] == 0xFA && get[8] == 0xFA) {
                    return VENTUS;
                }
                else {
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xAA, 0x55, 0xA5, 0x5A, 0xFF, 0x00, 0x33, 0xCC }, MainPage.Define.MouseDevice, 9);//SPI
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0x01, 0xAA, 0x55, 0x00, 0x00, 0x00, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
                    get = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                    if (get[6] == 0x03) {
                        MainPage.Functions.SetFeature(THERONISPPASSWordByte, MainPage.Define.MouseDevice, 9);
                        get = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                    }
                    if (get[5] == 0xFA && get[6] == 0xFA && get[7] == 0xFA && get[8] == 0xFA) {
                        return THERON;
                    }
                    else {
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xAA, 0x55, 0xA5, 0x5A, 0xFF, 0x00, 0x33, 0xCC }, MainPage.Define.MouseDevice, 9);//SPI
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0x01, 0xAA, 0x55, 0x00, 0x00, 0x00, 0x00, 0x00 }, MainPage.Define.MouseDevice, 9);
                        get = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                        if (get[6] == 0x03) {
                            MainPage.Functions.SetFeature(L10MISPPASSWordByte, MainPage.Define.MouseDevice, 9);
                            get = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
                        }
                        if (get[5] == 0xFA && get[6] == 0xFA && get[7] == 0xFA && get[8] == 0xFA) {
                            return L10M;
                        }
                    }
                }
            }
            // Reached only when none of the four tries matched.
            return "";
        }
        /// <summary>
        /// 顯示一個視窗叫穿回確認視窗
        /// </summary>
        private bool ShowPopWindow(string Title, string Message) {
            // Any previous dialog is closed and replaced, so a single Warning window is shown;
            // ShowDialog blocks until the user answers, and the answer is returned as true or
            // false.
            if (PopWindow != null) {
                try {
                    PopWindow.Close();
                    PopWindow = null;
                }
                catch (SystemException) { }
                PopWindow = new Warning.Warning(Title, Message);
                PopWindow.ShowDialog();
            }
            else {
                PopWindow = new Warning.Warning(Title, Message);
                PopWindow.ShowDialog();
            }
            return PopWindow.DialogResult.Value;
        }
        /// <summary>
        /// Same flow as ShowPopWindow with the WarningOneB dialog.
        /// </summary>
        private bool ShowOnePopWindow(string Title, string Message) {
            if (PopWindow != null) {
                try {
                    PopWindow.Close();
                    PopWindow = null;
                }
                catch (SystemException) { }
                PopWindow = new Warning.WarningOneB(Title, Message);
                PopWindow.ShowDialog();
            }
            else {
                PopWindow = new Warning.WarningOneB(Title, Message);
                PopWindow.ShowDialog();
            }
            return PopWindow.DialogResult.Value;
        }
        /// <summary>
        /// 讀取滑鼠韌體版本,最多讀五次,直到指定位元組等於期望值(Index小於0時固定讀五次)
        /// </summary>
        private byte[] ReadFirmwareVersion(int Index, byte Expected, out int Times) {
            byte[] get;
            // Times counts reads so callers can tell an early stop from exhaustion. With Index 2
            // and Expected 0x10, a first reply with byte 2 = 0x10 stops at Times 1; five replies
            // of 0x0E end at Times 5, and so do five replies of 0x12, since only equality stops
            // early, which is why callers add a less-than test.
            Times = 0;
            do {
                Times++;
                // Each pass writes the version request to the selected mouse path and reads its
                // reply; only the last reply is returned.
                MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x08, 0x00 }, MainPage.Define.MouseDevice, 9);
                get = MainPage.Functions.GetFeature(0, MainPage.Define.MouseDevice, 9);
            } while (Times != 5 && (Index < 0 || get[Index] != Expected));
            return get;
        }
        /// <summary>
        /// 顯示韌體更新視窗,回傳是否更新成功
        /// </summary>
        private bool ShowUpdateWindow(Window UpdateWindow, bool StopLink) {
            // Update stays set for the whole modal run, which makes ShowWindow return at once and
            // routes ListDevice into its update-aware paths.
            Update = UpdateWindow;
            Update.Owner = this;
            // Disabled while the dialog is up so the tray item cannot start another selection.
            MouseX.Enabled = false;
            // True stops profile linking during the update; it is not restarted here, so it
            // resumes only when a ShowWindow branch that calls LinkToProgram.Start runs again.
            if (StopLink) {
                LinkToProgram.Stop();
            }
            Update.ShowDialog();
            MouseX.Enabled = true;
            // A dialog closed without a result counts as false, so only an explicit true reports
            // success; the SONIXBoot callers rescan only on true.
            bool Result = Update.DialogResult.HasValue && Update.DialogResult.Value;
            Update = null;
            return Result;
        }
        /// <summary>
        /// 依目前選擇的滑鼠檢查韌體版本,並開啟對應的設定視窗或韌體更新視窗
        /// </summary>
        private void ShowWindow() {
            // Returns while an update dialog runs; otherwise closes any settings window so each
            // branch opens a fresh one, then dispatches on MouseX.Text, which callers must set
            // together with Define beforehand.
            if (Update != null) {
                return;
            }
            if (MWindow != null) {
                MWindow.Close();
                MWindow = null;
                GC.Collect();
            }
            int Times;
            byte[] get;
            // Pattern for the older models: read byte 2 until it equals the current version; after
            // five reads with byte 2 still lower, the user is asked, and a yes opens the update
            // dialog instead of the settings window. A no falls through to the settings window.
            if (MouseX.Text == VENTUS) {
                get = ReadFirmwareVersion(2, 0x10, out Times);
                // && stops at the first false test, so an up-to-date mouse never sees the prompt.
                if (Times == 5 && get[2] < 0x10 && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUS(Convert.ToInt32(MainPage.Define.DeviceVID, 16), Convert.ToInt32(MainPage.Define.DevicePID, 16), MainPage.Language.VENTUSFW), true);
                    return;
                }
                Update = null;
                LinkToProgram.Stop();
                MouseX.Text = VENTUS;
                MWindow = new WindowControl.VENTUS.VENTUS();
                MWindow.Owner = this;
                MWindow.Show();
                LinkToProgram.Start();
            }
            else if (MouseX.Text == BLACKV2) {
                // Same flow as VENTUS with threshold 0x09; BLACKV2 and BLACKV2FP share the BLACKV2
                // update dialog but pass different firmware text and open different settings
                // windows.
                get = ReadFirmwareVersion(2, 0x09, out Times);
                if (Times == 5 && get[2] < 0x09 && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.BLACKV2(Convert.ToInt32(MainPage.Define.DeviceVID, 16), Convert.ToInt32(MainPage.Define.DevicePID, 16), MainPage.Language.BLACKV2FW), true);
                    return;
                }
                Update = null;
                LinkToProgram.Stop();
                MouseX.Text = BLACKV2;
                if (MWindow == null) {
                    MWindow = new WindowControl.FBLACKV2.BLACKV2();
                    MWindow.Owner = this;
                    MWindow.Show();
                }
                LinkToProgram.Start();
            }
            else if (MouseX.Text == BLACKV2FP) {
                get = ReadFirmwareVersion(2, 0x09, out Times);
                if (Times == 5 && get[2] < 0x09 && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.BLACKV2(Convert.ToInt32(MainPage.Define.DeviceVID, 16), Convert.ToInt32(MainPage.Define.DevicePID, 16), MainPage.Language.BLACKV2FPFW), true);
                    return;
                }
                Update = null;
                LinkToProgram.Stop();
                MouseX.Text = BLACKV2FP;
                if (MWindow == null) {
                    MWindow = new WindowControl.BLACKV2FP.BLACKV2FP();
                    MWindow.Owner = this;
                    MWindow.Show();
                }
                LinkToProgram.Start();
            }
            else if (MouseX.Text == L10MWiress) {
                // Index -1 always takes five reads, and only the last reply is tested; Times is
                // not used in this branch.
                get = ReadFirmwareVersion(-1, 0x00, out Times);
                // Versions 2600 and 2601 are judged by bytes 1 and 4, with a threshold chosen by
                // the PID text inside the keyboard-interface path; any other PID returns without
                // opening a window.
                if (MainPage.Define.DeviceVersion == "2600" || MainPage.Define.DeviceVersion == "2601") {
                    if (MainPage.Define.HIDDevice.Contains("pid_1002")) {
                        // Example: with pid_1002, a reply with byte 1 = 0xB0 and byte 4 = 0x1F is
                        // out of date (0x1F < 0x20) and prompts, while byte 4 = 0x20 opens the
                        // settings window.
                        if ((get[4] < 0x20 || get[1] != 0xB0) && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                            ShowUpdateWindow(new WindowControl.FirmwareUpdate.L10M58Mouse(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.WL10MFW), true);
                            return;
                        }
                    }
                    else if (MainPage.Define.HIDDevice.Contains("pid_1008")) {
                        if ((get[4] < 0x9E || get[1] != 0xB0) && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                            ShowUpdateWindow(new WindowControl.FirmwareUpdate.L10MMouse(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.WL10MFW), true);
                            return;
                        }
                    }
                    else {
                        return;
                    }
                }
                else if ((get[3] < 0x8D && get[3] >= 0x80) || get[3] < 0x0A || get[2] != 0xAA) {
                    // Creates each parent key in turn down to Level 10 M Wireless under GAMING
                    // MOUSE, then reopens that key writable for the type value.
                    RegistryKey DongleKey = Registry.CurrentUser;
                    DongleKey = DongleKey.OpenSubKey("Software", true);
                    DongleKey = DongleKey.CreateSubKey("PelbeRex");
                    DongleKey = Registry.CurrentUser;
                    DongleKey = DongleKey.OpenSubKey("Software", true);
                    DongleKey = DongleKey.OpenSubKey("PelbeRex", true);
                    DongleKey = DongleKey.CreateSubKey("GAMING MOUSE");
                    DongleKey = Registry.CurrentUser;
                    DongleKey = DongleKey.OpenSubKey("Software", true);
                    DongleKey = DongleKey.OpenSubKey("PelbeRex", true);
                    DongleKey = DongleKey.OpenSubKey("GAMING MOUSE", true);
                    DongleKey = DongleKey.CreateSubKey("Level 10 M Wireless");
                    DongleKey = Registry.CurrentUser;
                    DongleKey = DongleKey.OpenSubKey("Software", true);
                    DongleKey = DongleKey.OpenSubKey("PelbeRex", true);
                    DongleKey = DongleKey.OpenSubKey("GAMING MOUSE", true);
                    DongleKey = DongleKey.OpenSubKey("Level 10 M Wireless", true);
                    // Byte 3 exactly 0x80, or byte 2 not 0xAA, writes no type and leaves any
                    // earlier value. Example: 0xAA with 0x85 writes 2.4, and 0xAA with 0x05 writes
                    // 5.8.
                    if (get[3] > 0x80 && get[2] == 0xAA) {//2.4G接收器
                        DongleKey.SetValue("WL10MDongleType", "2.4");
                    }
                    else if (get[3] < 0x80 && get[2] == 0xAA) {//5.8G接收器
                        DongleKey.SetValue("WL10MDongleType", "5.8");
                    }
                    // A declined prompt falls through and opens the settings window anyway.
                    if (ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                        ShowUpdateWindow(new WindowControl.FirmwareUpdate.L10MDongle(Convert.ToInt32(MainPage.Define.DeviceVID, 16), Convert.ToInt32(MainPage.Define.DevicePID, 16), MainPage.Language.WL10MFW), true);
                        return;
                    }
                }
                Update = null;
                LinkToProgram.Stop();
                MouseX.Text = L10MWiress;
                MWindow = new WindowControl.WirelessLevel10M.WirelessLevel10M();
                MWindow.Owner = this;
                MWindow.Show();
                LinkToProgram.Start();
            }
            else if (MouseX.Text == THERON) {
                // Same flow as VENTUS with threshold 0x07.
                get = ReadFirmwareVersion(2, 0x07, out Times);
                if (Times == 5 && get[2] < 0x07 && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.THERON(Convert.ToInt32(MainPage.Define.DeviceVID, 16), Convert.ToInt32(MainPage.Define.DevicePID, 16), MainPage.Language.THERONFW), true);
                    return;
                }
                Update = null;
                LinkToProgram.Stop();
                MouseX.Text = THERON;
                if (MWindow == null) {
                    MWindow = new WindowControl.THERON.THERON();
                    MWindow.Owner = this;
                    MWindow.Show();
                }
                LinkToProgram.Start();
            }
            else if (MouseX.Text == THERONInfrared) {
                get = ReadFirmwareVersion(2, 0x04, out Times);
                if (Times == 5 && get[2] < 0x04 && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.THERON(Convert.ToInt32(MainPage.Define.DeviceVID, 16), Convert.ToInt32(MainPage.Define.DevicePID, 16), MainPage.Language.THERONFW), true);
                    return;
                }
                Update = null;
                LinkToProgram.Stop();
                // THERONInfrared uses its own threshold (0x04) but shares THERON's update dialog
                // and settings window, and MouseX is relabeled THERON.
                MouseX.Text = THERON;
                if (MWindow == null) {
                    MWindow = new WindowControl.THERON.THERON();
                    MWindow.Owner = this;
                    MWindow.Show();
                }
                LinkToProgram.Start();
            }
            else if (MouseX.Text == L10M) {
                // Same flow as VENTUS with threshold 0x21 and the L10M dialog.
                get = ReadFirmwareVersion(2, 0x21, out Times);
                if (Times == 5 && get[2] < 0x21 && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.L10M(Convert.ToInt32(MainPage.Define.DeviceVID, 16), Convert.ToInt32(MainPage.Define.DevicePID, 16), MainPage.Language.L10MFW), true);
                    return;
                }
                Update = null;
                LinkToProgram.Stop();
                MouseX.Text = L10M;
                if (MWindow == null) {
                    MWindow = new WindowControl.L10M.L10M();
                    MWindow.Owner = this;
                    MWindow.Show();
                }
                LinkToProgram.Start();
            }
            else if (MouseX.Text == VENTUSX || MouseX.Text == VENTUSXBoot) {
                // DeviceVersion is hex text, so "3200" parses to 0x3200; ListDevice names version
                // 3200 rows VENTUSX, so such a row goes straight to the update dialog without a
                // version read.
                if (Convert.ToInt32(MainPage.Define.DeviceVersion, 16) == 0x3200) {//Bootloader模式
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSX(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSXFW), true);
                    return;
                }
                // Byte 1 must reach 0xB0 within five reads; if it never does, the update dialog
                // opens without a prompt, and only with 0xB0 is byte 4 compared with the
                // threshold.
                get = ReadFirmwareVersion(1, 0xB0, out Times);
                if (Times == 5 && get[1] != 0xB0) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSX(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSXFW), true);
                    return;
                }
                // Example: byte 1 0xB0 with byte 4 0x09 is below 0x0A and prompts; byte 4 0x0A
                // opens the settings window.
                if (get[1] == 0xB0 && get[4] < 0x0A && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    // The prompted update passes false, so profile linking keeps running; this
                    // branch never calls LinkToProgram.Start or Stop itself.
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSX(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSXFW), false);
                    return;
                }
                Update = null;
                if (MWindow == null) {
                    MWindow = new WindowControl.FVENTUSX.VENTUSX();
                    MWindow.Owner = this;
                    MWindow.Show();
                }
            }
            else if (MouseX.Text == VENTUSXPLUS || MouseX.Text == VENTUSXPLUSBoot) {
                // Same flow as the VENTUSX branch with version 0x4100, threshold 0x08 and the
                // VENTUSXBLUE dialog and window.
                if (Convert.ToInt32(MainPage.Define.DeviceVersion, 16) == 0x4100) {//Bootloader模式
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSXBLUE(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSXBLUEFW), true);
                    return;
                }
                get = ReadFirmwareVersion(1, 0xB0, out Times);
                if (Times == 5 && get[1] != 0xB0) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSXBLUE(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSXBLUEFW), true);
                    return;
                }
                if (get[1] == 0xB0 && get[4] < 0x08 && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSXBLUE(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSXBLUEFW), false);
                    return;
                }
                Update = null;
                if (MWindow == null) {
                    MWindow = new WindowControl.VENTUSXBLUE.VENTUSXBLUE();
                    MWindow.Owner = this;
                    MWindow.Show();
                }
            }
            else if (MouseX.Text == VOLOS) {
                // VOLOS has no version shortcut; it starts with the 0xB0 test and uses threshold
                // 0x2F.
                get = ReadFirmwareVersion(1, 0xB0, out Times);
                if (Times == 5 && get[1] != 0xB0) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VOLOS(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VOLOSFW), true);
                    return;
                }
                if (get[1] == 0xB0 && get[4] < 0x2F && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VOLOS(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VOLOSFW), false);
                    return;
                }
                Update = null;
                if (MWindow == null) {
                    MWindow = new WindowControl.VOLOS.VOLOS();
                    MWindow.Owner = this;
                    MWindow.Show();
                }
            }
            else if (MouseX.Text == L10MAIR || MouseX.Text == L10MAIRBoot) {
                // Same flow as the VENTUSX branch with version 0x4500 and threshold 0x13.
                if (Convert.ToInt32(MainPage.Define.DeviceVersion, 16) == 0x4500) {//Bootloader模式
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.L10MAIR(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.L10MAIRFW), true);
                    return;
                }
                get = ReadFirmwareVersion(1, 0xB0, out Times);
                if (Times == 5 && get[1] != 0xB0) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.L10MAIR(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.L10MAIRFW), true);
                    return;
                }
                if (get[1] == 0xB0 && get[4] < 0x13 && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.L10MAIR(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.L10MAIRFW), false);
                    return;
                }
                Update = null;
                if (MWindow == null) {
                    MWindow = new WindowControl.L10MAIR.L10MAIR();
                    MWindow.Owner = this;
                    MWindow.Show();
                }
            }
            else if (MouseX.Text == VENTUSZ || MouseX.Text == VENTUSZBoot) {
                // Same flow with version 0x3900 and threshold 0x0C.
                if (Convert.ToInt32(MainPage.Define.DeviceVersion, 16) == 0x3900) {//Bootloader模式
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSZ(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSZFW), true);
                    return;
                }
                get = ReadFirmwareVersion(1, 0xB0, out Times);
                if (Times == 5 && get[1] != 0xB0) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSZ(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSZFW), true);
                    return;
                }
                if (get[1] == 0xB0 && get[4] < 0x0C && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSZ(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSZFW), false);
                    return;
                }
                Update = null;
                if (MWindow == null) {
                    MWindow = new WindowControl.VENTUSZ.VENTUSZ();
                    MWindow.Owner = this;
                    MWindow.Show();
                }
            }
            else if (MouseX.Text == VENTUSR || MouseX.Text == VENTUSRBoot) {
                // Same flow with version 0x4400 and threshold 0x0A.
                if (Convert.ToInt32(MainPage.Define.DeviceVersion, 16) == 0x4400) {//Bootloader模式
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSR(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSRFW), true);
                    return;
                }
                get = ReadFirmwareVersion(1, 0xB0, out Times);
                if (Times == 5 && get[1] != 0xB0) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSR(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSRFW), true);
                    return;
                }
                if (get[1] == 0xB0 && get[4] < 0x0A && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSR(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSRFW), false);
                    return;
                }
                Update = null;
                if (MWindow == null) {
                    MWindow = new WindowControl.VENTUSR.VENTUSR();
                    MWindow.Owner = this;
                    MWindow.Show();
                }
            }
            else if (MouseX.Text == VENTUSXOP || MouseX.Text == VENTUSXOPBoot) {
                // Version 0x4700 is the one ListDevice maps to VENTUSXOPBoot, so those rows go
                // straight to the update dialog; the threshold further down is 0x08.
                if (Convert.ToInt32(MainPage.Define.DeviceVersion, 16) == 0x4700) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSXOP(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSXOPFW), true);
                    return;
                }
                get = ReadFirmwareVersion(1, 0xB0, out Times);
                if (Times == 5 && get[1] != 0xB0) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSXOP(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSXOPFW), true);
                    return;
                }
                if (get[1] == 0xB0 && get[4] < 0x08 && ShowPopWindow("Warning!", FirmwareOutOfDate)) {
                    ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUSXOP(MainPage.Define.HIDDevice, MainPage.Define.MouseDevice, MainPage.Language.VENTUSXOPFW), false);
                    return;
                }
                Update = null;
                if (MWindow == null) {
                    MWindow = new WindowControl.VENTUSXOP.VENTUSXOP();
                    MWindow.Owner = this;
                    MWindow.Show();
                }
            }
            else if (MouseX.Text == SONIXBoot) {//Bootloader中的滑鼠,依密碼判斷型號後直接更新
                // The model is found only through the password exchange; each match opens its
                // update dialog at once, and a successful update schedules a rescan. An empty
                // result opens nothing.
                string ISPDevice = CheckISPPASSWord();
                if (ISPDevice == BLACKV2) {
                    if (ShowUpdateWindow(new WindowControl.FirmwareUpdate.BLACKV2(Convert.ToInt32(MainPage.Define.DeviceVID, 16), Convert.ToInt32(MainPage.Define.DevicePID, 16), MainPage.Language.BLACKV2FW), true)) {
                        StartListDevice.Start();
                    }
                }
                else if (ISPDevice == VENTUS) {
                    if (ShowUpdateWindow(new WindowControl.FirmwareUpdate.VENTUS(Convert.ToInt32(MainPage.Define.DeviceVID, 16), Convert.ToInt32(MainPage.Define.DevicePID, 16), MainPage.Language.VENTUSFW), true)) {
                        StartListDevice.Start();
                    }
                }
                else if (ISPDevice == THERON) {
                    if (ShowUpdateWindow(new WindowControl.FirmwareUpdate.THERON(Convert.ToInt32(MainPage.Define.DeviceVID, 16), Convert.ToInt32(MainPage.Define.DevicePID, 16), MainPage.Language.THERONFW), true)) {
                        StartListDevice.Start();
                    }
                }
                else if (ISPDevice == L10M) {
                    if (ShowUpdateWindow(new WindowControl.FirmwareUpdate.L10M(Convert.ToInt32(MainPage.Define.DeviceVID, 16), Convert.ToInt32(MainPage.Define.DevicePID, 16), MainPage.Language.L10MFW), true)) {
                        StartListDevice.Start();
                    }
                }
            }
        }
        /// <summary>
        /// Runs once the window exists: settles any pending update report, schedules the first
        /// scan, hooks window messages through the window handle, sets m, labels AppStart and OSD
        /// from the registry, launches the OSD program and starts profile linking.
        /// </summary>
        private void StartWindow_Loaded(object sender, RoutedEventArgs e) {
            if (GetRegSetting("LiveUpdate", "Command Center").ToUpper() == "TRUE") {//代表之前有按yes做update過,所以現在開啟要先看目前有沒有成功更新上去
                if (GetRegSetting("CurrentVersion", "Command Center").ToUpper() != LiveUpdate.CenterVersion) {//不相等代表還沒更新上去
                    // Reports the stored version to the server; whatever the reply, both registry
                    // flags are cleared so the report is sent once, while a WebException leaves
                    // them set for the next start.
                    string versionContent = LiveUpdate.encodingBase64(LiveUpdate.GetUpdateOKinfo(LiveUpdate.ProductType, GetRegSetting("CurrentVersion", "Command Center").ToUpper()));//將資料檔Encoding
                    try {
                        using (System.Net.WebClient Client = new System.Net.WebClient()) {
                            Client.Headers["Content-Type"] = LiveUpdate.ContentType;
                            // UploadString sends a POST and blocks this handler, and so the UI
                            // thread, until the reply arrives.
                            string result = Client.UploadString(LiveUpdate.getVersionV1Url, "POST", versionContent);
                            string[] data;//伺服器回傳的資料
                            // Flattens the reply by dropping tabs, line breaks, braces and
                            // backslashes and turning quotes into spaces, then splits on commas;
                            // for example {"code":"001"} becomes " code : 001 ", so data[0]
                            // contains 001.
                            data = result.Replace("\t", "").Replace("\r", "").Replace("\n", "").Replace("{", "").Replace("}", "").Replace('"', ' ').Replace(@"\", "").Split(',');
                            if (data[0].Contains("001") == true) {//上傳不成功
                                SetRegSetting("LiveUpdate", "FALSE", "Command Center");
                                SetRegSetting("CurrentVersion", "", "Command Center");
                            }
                            else {
                                SetRegSetting("LiveUpdate", "FALSE", "Command Center");
                                SetRegSetting("CurrentVersion", "", "Command Center");
                            }
                        }
                    }
                    catch (System.Net.WebException) {
                    }
                }
                else {//如果沒有Update的話就改會FALSE
                    // When the stored version already equals CenterVersion the flags are cleared
                    // and a normal update check runs.
                    SetRegSetting("CurrentVersion", "", "Command Center");
                    SetRegSetting("LiveUpdate", "FALSE", "Command Center");
                    LiveUpdate.CheckUpdate();
                }
            }
            else {
                LiveUpdate.CheckUpdate();
            }
            // DispatcherTimer ticks on this same thread, so the first tick cannot run before this
            // handler returns, and m is set before the first ListDevice.
            StartListDevice.Start();
            // Hooks WndProc into this window's message loop so device-change messages reach it.
            HwndSource hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            hwndSource.AddHook(new HwndSourceHook(WndProc));//添加一个WndProc方法,以便截获windows的消息
            // Scale factors for every tray item built from here on, including all of ListDevice's.
            m = MainPage.SclaeForm.Scale();
            Regkey = Registry.CurrentUser;
            // Any of the caught exceptions, such as missing rights on the Run key, disables
            // AppStart and leaves the enable label.
            try {
                Regkey = Regkey.OpenSubKey("Software", true);
                Regkey = Regkey.OpenSubKey("Microsoft", true);
                Regkey = Regkey.OpenSubKey("Windows", true);
                Regkey = Regkey.OpenSubKey("CurrentVersion", true);
                Regkey = Regkey.OpenSubKey("Run", true);
                if (Regkey.GetValue(MainPage.Define.RegString) == null) {
                    AppStart.Text = MainPage.Language.ReturnToolTipMultiLan("Enable load on startup");
                }
                else {
                    AppStart.Text = MainPage.Language.ReturnToolTipMultiLan("Disable load on startup");
                }
            }
            catch (System.Security.SecurityException) {
                AppStart.Enabled = false;
                AppStart.Text = MainPage.Language.ReturnToolTipMultiLan("Enable load on startup");
            }
            catch (ArgumentNullException) {
                AppStart.Enabled = false;
                AppStart.Text = MainPage.Language.ReturnToolTipMultiLan("Enable load on startup");
            }
            catch (ObjectDisposedException) {
                AppStart.Enabled = false;
                AppStart.Text = MainPage.Language.ReturnToolTipMultiLan("Enable load on startup");
            }
            catch (IOException) {
                AppStart.Enabled = false;
                AppStart.Text = MainPage.Language.ReturnToolTipMultiLan("Enable load on startup");
            }
            // Same key setup and OSD default as OSD_Click, but only relabels; the OSD program is
            // launched below whatever the stored value is.
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.CreateSubKey("PelbeRex");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.CreateSubKey("GAMING MOUSE");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.OpenSubKey("GAMING MOUSE", true);
            if (Regkey.GetValue("OSD") == null) {
                Regkey.SetValue("OSD", "TRUE");
            }
            if (Regkey.GetValue("OSD").ToString() == "TRUE") {
                try {
                    OSD.Text = MainPage.Language.ReturnToolTipMultiLan("Disable OSD");
                }
                catch (SystemException) {
                }
            }
            else {
                OSD.Text = MainPage.Language.ReturnToolTipMultiLan("Enable OSD");
            }
            Process.Start(System.Windows.Forms.Application.StartupPath + "\\PelbeRex OSD.exe");
            LinkToProgram.Start();
        }

        /// <summary>
        /// Stops the polling and hides the tray icon before exit so the icon does not linger. Kills
        /// the first process named "PelbeRex OSD", started at Loaded or OSD_Click.
        /// </summary>
        private void StartWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            LinkToProgram.Stop();
            if (notifyIcon != null) {
                notifyIcon.Visible = false;
                try {
                    Process Kill = Process.GetCurrentProcess();
                    Process[] Prog = Process.GetProcessesByName("PelbeRex OSD");
                    if (Prog.Length >= 1) {
                        Prog[0].Kill();
                    }
                }
                catch (Exception) {
                }
            }
        }
        /// <summary>
        /// 取得註冊表的相關設定
        /// </summary>
        private string GetRegSetting(string Key, string Model) {
            // Reads HKCU Software, then the vendor key, then GAMING MOUSE, then Model, then the
            // value Key; the Model value compared below is instead read directly under the vendor
            // key. Missing keys are created along the way, so reading also creates them.
            string ReturnValue = "";
            try {
                if (Model != "Command Center") {
                    Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
                    Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey("GAMING MOUSE");
                    // GetValue returns null for a missing value and ToString on it throws, so a
                    // missing value and any other SystemException both yield "".
                    ReturnValue = Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).CreateSubKey(Model).GetValue(Key).ToString();
                }
                else {
                    Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
                    ReturnValue = Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey(Model).GetValue(Key).ToString();
                }
            }
            catch (SystemException) {
                return "";
            }
            return ReturnValue;
        }
        /// <summary>
        /// 寫入註冊表的相關設定
        /// </summary>
        private bool SetRegSetting(string Key, string Value, string Model) {
            // Writes to the same key GetRegSetting reads, creating missing keys first; false means
            // a SystemException such as missing rights stopped the write.
            try {
                if (Model != "Command Center") {
                    Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
                    Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey("GAMING MOUSE");
                    Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).OpenSubKey("GAMING MOUSE", true).CreateSubKey(Model).SetValue(Key, Value);
                }
                else {
                    Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("PelbeRex");
                    Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("PelbeRex", true).CreateSubKey(Model).SetValue(Key, Value);
                }
            }
            catch (SystemException) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks slots 0 to 9 in order and returns the first whose LinkName equals AppName, as
        /// {name, LinkON text, slot digit}. Example: Profile3LinkName "game.exe" with AppName
        /// "game.exe" gives {"game.exe", Profile3LinkON, "3"}. With no match, three "" are returned. A slot with a
        /// missing value gets "" and "FALSE" written, so after one call all ten slots exist.
        /// </summary>
        private string[] GetLinkProfileData(string ModelName, string AppName) {
            // Creates the vendor, GAMING MOUSE and ModelName keys if missing, then reopens
            // ModelName for reading.
            RegistryKey LinkKey = Registry.CurrentUser;
            LinkKey = LinkKey.OpenSubKey("Software", true);
            LinkKey = LinkKey.CreateSubKey("PelbeRex");
            LinkKey = Registry.CurrentUser;
            LinkKey = LinkKey.OpenSubKey("Software", true);
            LinkKey = LinkKey.OpenSubKey("PelbeRex", true);
            LinkKey = LinkKey.CreateSubKey("GAMING MOUSE");
            LinkKey = Registry.CurrentUser;
            LinkKey = LinkKey.OpenSubKey("Software", true);
            LinkKey = LinkKey.OpenSubKey("PelbeRex", true);
            LinkKey = LinkKey.OpenSubKey("GAMING MOUSE", true);
            LinkKey = LinkKey.CreateSubKey(ModelName);
            LinkKey = Registry.CurrentUser;
            LinkKey = LinkKey.OpenSubKey("Software", true);
            LinkKey = LinkKey.OpenSubKey("PelbeRex", true);
            LinkKey = LinkKey.OpenSubKey("GAMING MOUSE", true);
            // Opened read-only; defaults for missing slots are written through SetRegSetting,
            // which opens its own writable path to this same key.
            LinkKey = LinkKey.OpenSubKey(ModelName);
            string[] ReturnValue = new string[] { "", "", "" };
            try {
                // A missing value makes GetValue return null and ToString throw, which is how each
                // catch detects an absent slot.
                ReturnValue[0] = LinkKey.GetValue("Profile0LinkName").ToString();
                ReturnValue[1] = LinkKey.GetValue("Profile0LinkON").ToString();
                ReturnValue[2] = "0";
                // Exact, case-sensitive comparison with AppName, which LinkFunction builds as
                // process name plus .exe.
                if (ReturnValue[0] == AppName) {
                    return ReturnValue;
                }
                else {
                    ReturnValue = new string[] { "", "", "" };
                }
            }
            catch (SystemException) {
                SetRegSetting("Profile0LinkName", "", ModelName);
                SetRegSetting("Profile0LinkON", "FALSE", ModelName);
            }
            try {
                ReturnValue[0] = LinkKey.GetValue("Profile1LinkName").ToString();
                ReturnValue[1] = LinkKey.GetValue("Profile1LinkON").ToString();
                ReturnValue[2] = "1";
                if (ReturnValue[0] == AppName) {
                    return ReturnValue;
                }
                else {
                    ReturnValue = new string[] { "", "", "" };
                }
            }
            catch (SystemException) {
                SetRegSetting("Profile1LinkName", "", ModelName);
                SetRegSetting("Profile1LinkON", "FALSE", ModelName);
            }
            try {
                ReturnValue[0] = LinkKey.GetValue("Profile2LinkName").ToString();
                ReturnValue[1] = LinkKey.GetValue("Profile2LinkON").ToString();
                ReturnValue[2] = "2";
                if (ReturnValue[0] == AppName) {
                    return ReturnValue;
                }
                else {
                    ReturnValue = new string[] { "", "", "" };
                }
            }
            catch (SystemException) {
                SetRegSetting("Profile2LinkName", "", ModelName);
                SetRegSetting("Profile2LinkON", "FALSE", ModelName);
            }
            try {
                ReturnValue[0] = LinkKey.GetValue("Profile3LinkName").ToString();
                ReturnValue[1] = LinkKey.GetValue("Profile3LinkON").ToString();
                ReturnValue[2] = "3";
                if (ReturnValue[0] == AppName) {
                    return ReturnValue;
                }
                else {
                    ReturnValue = new string[] { "", "", "" };
                }
            }
            catch (SystemException) {
                SetRegSetting("Profile3LinkName", "", ModelName);
                SetRegSetting("Profile3LinkON", "FALSE", ModelName);
            }
            try {
                ReturnValue[0] = LinkKey.GetValue("Profile4LinkName").ToString();
                ReturnValue[1] = LinkKey.GetValue("Profile4LinkON").ToString();
                ReturnValue[2] = "4";
                if (ReturnValue[0] == AppName) {
                    return ReturnValue;
                }
                else {
                    ReturnValue = new string[] { "", "", "" };
                }
            }
            catch (SystemException) {
                SetRegSetting("Profile4LinkName", "", ModelName);
                SetRegSetting("Profile4LinkON", "FALSE", ModelName);
            }
            try {
                ReturnValue[0] = LinkKey.GetValue("Profile5LinkName").ToString();
                ReturnValue[1] = LinkKey.GetValue("Profile5LinkON").ToString();
                ReturnValue[2] = "5";
                if (ReturnValue[0] == AppName) {
                    return ReturnValue;
                }
                else {
                    ReturnValue = new string[] { "", "", "" };
                }
            }
            catch (SystemException) {
                SetRegSetting("Profile5LinkName", "", ModelName);
                SetRegSetting("Profile5LinkON", "FALSE", ModelName);
            }
            try {
                ReturnValue[0] = LinkKey.GetValue("Profile6LinkName").ToString();
                ReturnValue[1] = LinkKey.GetValue("Profile6LinkON").ToString();
                ReturnValue[2] = "6";
                if (ReturnValue[0] == AppName) {
                    return ReturnValue;
                }
                else {
                    ReturnValue = new string[] { "", "", "" };
                }
            }
            catch (SystemException) {
                SetRegSetting("Profile6LinkName", "", ModelName);
                SetRegSetting("Profile6LinkON", "FALSE", ModelName);
            }
            try {
                ReturnValue[0] = LinkKey.GetValue("Profile7LinkName").ToString();
                ReturnValue[1] = LinkKey.GetValue("Profile7LinkON").ToString();
                ReturnValue[2] = "7";
                if (ReturnValue[0] == AppName) {
                    return ReturnValue;
                }
                else {
                    ReturnValue = new string[] { "", "", "" };
                }
            }
            catch (SystemException) {
                SetRegSetting("Profile7LinkName", "", ModelName);
                SetRegSetting("Profile7LinkON", "FALSE", ModelName);
            }
            try {
                ReturnValue[0] = LinkKey.GetValue("Profile8LinkName").ToString();
                ReturnValue[1] = LinkKey.GetValue("Profile8LinkON").ToString();
                ReturnValue[2] = "8";
                if (ReturnValue[0] == AppName) {
                    return ReturnValue;
                }
                else {
                    ReturnValue = new string[] { "", "", "" };
                }
            }
            catch (SystemException) {
                SetRegSetting("Profile8LinkName", "", ModelName);
                SetRegSetting("Profile8LinkON", "FALSE", ModelName);
            }
            try {
                ReturnValue[0] = LinkKey.GetValue("Profile9LinkName").ToString();
                ReturnValue[1] = LinkKey.GetValue("Profile9LinkON").ToString();
                ReturnValue[2] = "9";
                if (ReturnValue[0] == AppName) {
                    return ReturnValue;
                }
                else {
                    ReturnValue = new string[] { "", "", "" };
                }
            }
            catch (SystemException) {
                SetRegSetting("Profile9LinkName", "", ModelName);
                SetRegSetting("Profile9LinkON", "FALSE", ModelName);
            }
            // Reached when no slot name equals AppName.
            ReturnValue = new string[] { "", "", "" };
            return ReturnValue;
        }
        /// <summary>
        /// Reads a window handle stored as a number under GAMING MOUSE and sends message 0xFFFF
        /// with the profile number as wParam; with no stored handle nothing is sent. SendMessage
        /// waits until the target window has handled it, which here blocks the linking thread, not
        /// the UI.
        /// </summary>
        private void SendProfileNumber(int Num) {
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.CreateSubKey("PelbeRex");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.CreateSubKey("GAMING MOUSE");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.OpenSubKey("GAMING MOUSE", true);
            if (Regkey.GetValue("OSDHandle") != null) {
                // A stored number that does not fit in 32 bits makes Convert.ToInt32 throw, which
                // ends the current LinkFunction pass through its catch.
                OSDHandle = (IntPtr)Convert.ToInt32(Regkey.GetValue("OSDHandle"));
                MainPage.NativeMethods.SendMessage(OSDHandle, 0xFFFF, (IntPtr)Num, IntPtr.Zero);
            }
        }
        /// <summary>
        /// Same as SendProfileNumber, reading the BLACKV2Handle value.
        /// </summary>
        private void SendBLACKV2ProfileNumber(int Num) {
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.CreateSubKey("PelbeRex");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.CreateSubKey("GAMING MOUSE");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.OpenSubKey("GAMING MOUSE", true);
            if (Regkey.GetValue("BLACKV2Handle") != null) {
                OSDHandle = (IntPtr)Convert.ToInt32(Regkey.GetValue("BLACKV2Handle"));
                MainPage.NativeMethods.SendMessage(OSDHandle, 0xFFFF, (IntPtr)Num, IntPtr.Zero);
            }
        }
        /// <summary>
        /// Same as SendProfileNumber, reading the VENTUSHandle value.
        /// </summary>
        private void SendVENTUSProfileNumber(int Num) {
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.CreateSubKey("PelbeRex");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.CreateSubKey("GAMING MOUSE");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.OpenSubKey("GAMING MOUSE", true);
            if (Regkey.GetValue("VENTUSHandle") != null) {
                OSDHandle = (IntPtr)Convert.ToInt32(Regkey.GetValue("VENTUSHandle"));
                MainPage.NativeMethods.SendMessage(OSDHandle, 0xFFFF, (IntPtr)Num, IntPtr.Zero);
            }
        }
        /// <summary>
        /// Same as SendProfileNumber, reading the THERONHandle value.
        /// </summary>
        private void SendTHERONProfileNumber(int Num) {
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.CreateSubKey("PelbeRex");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.CreateSubKey("GAMING MOUSE");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.OpenSubKey("GAMING MOUSE", true);
            if (Regkey.GetValue("THERONHandle") != null) {
                OSDHandle = (IntPtr)Convert.ToInt32(Regkey.GetValue("THERONHandle"));
                MainPage.NativeMethods.SendMessage(OSDHandle, 0xFFFF, (IntPtr)Num, IntPtr.Zero);
            }
        }
        /// <summary>
        /// Same as SendProfileNumber, reading the L10MHandle value.
        /// </summary>
        private void SendL10MProfileNumber(int Num) {
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.CreateSubKey("PelbeRex");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.CreateSubKey("GAMING MOUSE");
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey("PelbeRex", true);
            Regkey = Regkey.OpenSubKey("GAMING MOUSE", true);
            if (Regkey.GetValue("L10MHandle") != null) {
                OSDHandle = (IntPtr)Convert.ToInt32(Regkey.GetValue("L10MHandle"));
                MainPage.NativeMethods.SendMessage(OSDHandle, 0xFFFF, (IntPtr)Num, IntPtr.Zero);
            }
        }
        /// <summary>
        /// Runs on the worker thread started by LinkToProgram_Tick. It finds the foreground
        /// window's process, then for each device looks up a slot linked to that program under the
        /// model's registry key and, when linking is on and the program changed since the last
        /// pass, tells the mouse to switch to that slot. Any SystemException ends the pass
        /// silently.
        /// </summary>
        private void LinkFunction() {
            try {
                uint processId;
                // Gets the foreground window's owning process id; if that process exits before
                // GetProcessById, the call throws and the pass ends in the catch.
                MainPage.NativeMethods.GetWindowThreadProcessId(MainPage.NativeMethods.GetForegroundWindow(), out processId);
                Process myProcess = Process.GetProcessById((int)processId);
                NowApp = myProcess.ProcessName + ".exe"; //連結名稱存的是檔名(含 .exe)
                if (myProcess != null && Device[0].Count > 0) {
                    string[] Data;
                    for (int y = 0; Device[0].Count > y; y++) {
                        // PID text is parsed as hex, so "1007" becomes 0x1007; a VOLOS row is
                        // mapped to -1 so it reaches default whatever its PID.
                        switch (Device[4][y].ToString() == VOLOS ? -1 : Convert.ToInt32(Device[7][y].ToString(), 16)) {//DevicePID (VOLOS 以名稱判斷)
                            case 0x1007:
                                Data = GetLinkProfileData("VENTUSX", NowApp);
                                // Only a slot whose ON value is exactly TRUE switches. Example:
                                // game.exe in slot 3 with CurrentApp "" sends 00 C4 07 03 to this
                                // row's path; after the last row CurrentApp becomes game.exe, so
                                // later passes send nothing until focus moves.
                                if (Data[1] == "TRUE") {
                                    if (CurrentApp != NowApp) {
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, Convert.ToByte(Data[2]) }, Device[0][y], 9);
                                    }
                                }
                                else {
                                    // Without an active link CurrentApp takes the slot's name,
                                    // which is "" when no slot matched; for the last row the
                                    // assignment after the switch overrides it.
                                    CurrentApp = Data[0];
                                }
                                break;
                            case 0x1012:
                                Data = GetLinkProfileData("VENTUSXPLUS", NowApp);
                                if (Data[1] == "TRUE") {
                                    if (CurrentApp != NowApp) {
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, Convert.ToByte(Data[2]) }, Device[0][y], 9);
                                    }
                                }
                                else {
                                    CurrentApp = Data[0];
                                }
                                break;
                            case 0x1015:
                                Data = GetLinkProfileData("VENTUSXOP", NowApp);
                                if (Data[1] == "TRUE") {
                                    if (CurrentApp != NowApp) {
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, Convert.ToByte(Data[2]) }, Device[0][y], 9);
                                    }
                                }
                                else {
                                    CurrentApp = Data[0];
                                }
                                break;
                            // PIDs 0x1002, 0x1008 and 0x7300 share the wireless model key and the
                            // one-report switch.
                            case 0x1002:
                            case 0x1008:
                            case 0x7300://版本 0001 的接收器,ListDevice 也命名為 L10MWiress
                                Data = GetLinkProfileData("Level 10 M Wireless", NowApp);
                                if (Data[1] == "TRUE") {
                                    if (CurrentApp != NowApp) {
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, Convert.ToByte(Data[2]) }, Device[0][y], 9);
                                    }
                                }
                                else {
                                    CurrentApp = Data[0];
                                }
                                break;
                            case 0x1009:
                                Data = GetLinkProfileData("VENTUSZ", NowApp);
                                if (Data[1] == "TRUE") {
                                    if (CurrentApp != NowApp) {
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, Convert.ToByte(Data[2]) }, Device[0][y], 9);
                                    }
                                }
                                else {
                                    CurrentApp = Data[0];
                                }
                                break;
                            case 0x1010:
                                Data = GetLinkProfileData("VENTUSR", NowApp);
                                if (Data[1] == "TRUE") {
                                    if (CurrentApp != NowApp) {
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, Convert.ToByte(Data[2]) }, Device[0][y], 9);
                                    }
                                }
                                else {
                                    CurrentApp = Data[0];
                                }
                                break;
                            case 0x1014:
                                // GetLinkProfileData reads and creates exactly this key name,
                                // Level 10 M ADVANCE, which differs from the display names.
                                Data = GetLinkProfileData("Level 10 M ADVANCE", NowApp);
                                if (Data[1] == "TRUE") {
                                    if (CurrentApp != NowApp) {
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, Convert.ToByte(Data[2]) }, Device[0][y], 9);
                                    }
                                }
                                else {
                                    CurrentApp = Data[0];
                                }
                                break;
                            case 0x1006:
                                Data = GetLinkProfileData("BLACK V2", NowApp);
                                if (Data[1] == "TRUE") {
                                    if (CurrentApp != NowApp) {
                                        // Besides the device reports, this model's slot is also
                                        // sent to the windows whose handles are stored in the
                                        // registry.
                                        SendProfileNumber(Convert.ToInt32(Data[2]));
                                        SendBLACKV2ProfileNumber(Convert.ToInt32(Data[2]));
                                        // Base 16 gives the same byte as decimal for slot digits 0
                                        // to 9; the following report's third byte is "05" followed
                                        // by the slot digit read as hex, so slot 3 gives 0x53.
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, Convert.ToByte(Data[2], 16), 0x00, 0x00, 0x00, 0x00 }, Device[0][y], 9);
                                        //LED OSD
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, 0x8C, Convert.ToByte("05" + Data[2], 16), 0x00 }, Device[0][y], 9);
                                    }
                                }
                                else {
                                    CurrentApp = Data[0];
                                }
                                break;
                            case 0x1004:
                                Data = GetLinkProfileData("VENTUS", NowApp);
                                if (Data[1] == "TRUE") {
                                    if (CurrentApp != NowApp) {
                                        SendProfileNumber(Convert.ToInt32(Data[2]));
                                        SendVENTUSProfileNumber(Convert.ToInt32(Data[2]));
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, Convert.ToByte(Data[2], 16), 0x00, 0x00, 0x00, 0x00 }, Device[0][y], 9);
                                        //LED OSD
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, 0x8C, Convert.ToByte("05" + Data[2], 16), 0x00 }, Device[0][y], 9);
                                    }
                                }
                                else {
                                    CurrentApp = Data[0];
                                }
                                break;
                            case 0x0200:
                                Data = GetLinkProfileData("THERON", NowApp);
                                if (Data[1] == "TRUE") {
                                    if (CurrentApp != NowApp) {
                                        SendProfileNumber(Convert.ToInt32(Data[2]));
                                        SendTHERONProfileNumber(Convert.ToInt32(Data[2]));
                                        //LED OSD
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, 0x8C, Convert.ToByte("05" + Data[2], 16), 0x00 }, Device[0][y], 9);
                                        // THERON's switch sends the registry messages and the 0xDE
                                        // report, then an 0xC4 report with zero bytes, and never
                                        // the 0xC4 07 slot report.
                                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x00, 0x00, 0x00 }, Device[0][y], 9);
                                    }
                                }
                                else {
                                    CurrentApp = Data[0];
                                }
                                break;
                            // PID 0x0219 covers two kinds of row: version D001 uses the wireless
                            // key and the one-report switch, any other version uses the Level 10 M
                            // key with the registry messages and two reports.
                            case 0x0219://L10M Hybrid
                                if (Convert.ToInt32(Device[8][y].ToString(), 16) == 0xD001) {
                                    Data = GetLinkProfileData("Level 10 M Wireless", NowApp);
                                    if (Data[1] == "TRUE") {
                                        if (CurrentApp != NowApp) {
                                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, Convert.ToByte(Data[2]) }, Device[0][y], 9);
                                        }
                                    }
                                    else {
                                        CurrentApp = Data[0];
                                    }
                                }
                                else {
                                    Data = GetLinkProfileData("Level 10 M", NowApp);
                                    if (Data[1] == "TRUE") {
                                        if (CurrentApp != NowApp) {
                                            SendProfileNumber(Convert.ToInt32(Data[2]));
                                            SendL10MProfileNumber(Convert.ToInt32(Data[2]));
                                            //LED OSD
                                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xDE, 0x8C, Convert.ToByte("05" + Data[2], 16), 0x00 }, Device[0][y], 9);
                                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x00, 0x00, 0x00 }, Device[0][y], 9);
                                        }
                                    }
                                    else {
                                        CurrentApp = Data[0];
                                    }
                                }
                                break;
                            default:
                                // VOLOS is known by its version (2200/2201) and so by its name;
                                // its PID is VENTUS X's (1007, which its window listens to), so
                                // the switch sends it here by name before any PID case.
                                if (Device[4][y].ToString() == VOLOS) {
                                    Data = GetLinkProfileData("VOLOS", NowApp);
                                    if (Data[1] == "TRUE") {
                                        if (CurrentApp != NowApp) {
                                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x07, Convert.ToByte(Data[2]) }, Device[0][y], 9);
                                        }
                                    }
                                    else {
                                        CurrentApp = Data[0];
                                    }
                                }
                                break;
                        }
                        // After the last row CurrentApp becomes NowApp, so a program triggers its
                        // switch once per focus change rather than every two seconds.
                        if (Device[0].Count - 1 == y) {
                            CurrentApp = NowApp;
                        }
                    }
                }
            }
            catch (SystemException) {
            }
        }
        private void LinkToProgram_Tick(object sender, EventArgs e) {
            // A previous worker whose state is exactly Running is aborted before a new one starts;
            // a worker in any other state, such as waiting, is left alone.
            if (Link != null && Link.ThreadState == System.Threading.ThreadState.Running) {
                Link.Abort();
                Link = null;
            }
            Link = new System.Threading.Thread(LinkFunction);
            Link.Start();
        }
    }
}

using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using PritaTix.EEPROM;

namespace PritaTix.MainPage
{
    public static class Functions
    {
        #region HID Feature Report
        /// <summary>
        /// One report at a time: the tray window and the model windows' worker threads share the
        /// mouse.
        /// </summary>
        private static readonly object HIDLock = new object();

        /// <summary>
        /// 寫入Feature Report. Data[0] is the report ID; the report is zero-padded (or cut) to
        /// Length, then on to the collection's longest feature report. Waits Define.CommandDelay
        /// ms afterwards. Returns false on any failure, never throws.
        /// </summary>
        public static bool SetFeature(byte[] Data, string Path, uint Length)
        {
            bool Result = false;
            lock (HIDLock)
            {
                try
                {
                    using (SafeFileHandle Handle = HIDFunction.OpenDevice(Path))
                    {
                        byte[] Report = new byte[HIDFunction.FeatureLength(Handle, Length)];
                        Array.Copy(Data, Report, Math.Min(Data.Length, (int)Length));
                        Result = !Handle.IsInvalid && HIDFunction.HidD_SetFeature(Handle, Report, Report.Length);
                    }
                }
                catch (Exception) { }
                Thread.Sleep(Define.CommandDelay);
            }
            return Result;
        }

        /// <summary>
        /// The path as MainWindow hands it over, straight from the device lists.
        /// </summary>
        public static bool SetFeature(byte[] Data, object Path, uint Length)
        {
            return SetFeature(Data, Path?.ToString(), Length);
        }

        /// <summary>
        /// 讀取Feature Report. Always returns byte[Length] with [0] = ReportID; all else zero when
        /// the read fails.
        /// </summary>
        public static byte[] GetFeature(byte ReportID, string Path, uint Length)
        {
            byte[] Report;
            ReadFeature(ReportID, Path, Length, out Report);
            return Report;
        }

        private static bool ReadFeature(byte ReportID, string Path, uint Length, out byte[] Report)
        {
            bool Result = false;
            Report = new byte[Length];
            Report[0] = ReportID;
            lock (HIDLock)
            {
                try
                {
                    using (SafeFileHandle Handle = HIDFunction.OpenDevice(Path))
                    {
                        byte[] Buffer = new byte[HIDFunction.FeatureLength(Handle, Length)];
                        Buffer[0] = ReportID;
                        Result = !Handle.IsInvalid && HIDFunction.HidD_GetFeature(Handle, Buffer, Buffer.Length);
                        Array.Copy(Buffer, Report, Report.Length);
                    }
                }
                catch (Exception) { }
            }
            if (!Result)
            {
                Array.Clear(Report, 0, Report.Length);
                Report[0] = ReportID;
            }
            return Result;
        }

        /// <summary>
        /// Long reports. Mode 0: send the 9-byte request Data to SetPath, wait WaitTime ms, then
        /// read report ReportID of ReportLength bytes from GetPath. Mode 1: send Data, padded to
        /// ReportLength, to SetPath and wait WaitTime ms. A failed read or write comes back as
        /// ReportLength bytes of 0xFF.
        /// </summary>
        public static byte[] HIDSetFeature(byte[] Data, string SetPath, string GetPath, int Length, byte ReportID, byte Mode, uint ReportLength, int WaitTime)
        {
            byte[] Report;
            bool Result;
            if (Mode == 0)
            {
                SetFeature(Data, SetPath, 9);
                Thread.Sleep(WaitTime);
                Result = ReadFeature(ReportID, GetPath, ReportLength, out Report);
            }
            else
            {
                Result = SetFeature(Data, SetPath, ReportLength);
                Thread.Sleep(WaitTime);
                Report = new byte[ReportLength];
            }
            if (!Result)
            {
                for (int i = 0; Report.Length > i; i++)
                {
                    Report[i] = 0xFF;
                }
            }
            return Report;
        }
        #endregion

        #region DPI
        /// <summary>
        /// 顯示DPI: the sliders count steps of 100 DPI.
        /// </summary>
        public static string PathDPIValue(double SliderValue)
        {
            return ((int)Math.Round(SliderValue, MidpointRounding.AwayFromZero) * 100).ToString();
        }

        /// <summary>
        /// A95 sensor byte: 90 DPI per count (1..63 = 90..5670 DPI).
        /// </summary>
        public static byte A95PathDPIValue(double SliderValue)
        {
            return (byte)Math.Round(SliderValue * 100 / 90, MidpointRounding.AwayFromZero);
        }

        public static int A95PathSliderValue(byte Value)
        {
            return (int)Math.Round(Value * 90 / 100.0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A95_225 sensor: 22.5 DPI per count in 9 bits. Returns the low 8 bits; the callers keep
        /// bit 8 (slider above 57) as a flag bit of their own.
        /// </summary>
        public static byte A95_225PathDPIValue(double SliderValue)
        {
            return (byte)((int)Math.Round(SliderValue * 100 / 22.5, MidpointRounding.AwayFromZero) & 0xFF);
        }

        /// <summary>
        /// Only bit 0 of Flag is the high bit: callers pass either ReturnBitData(...) or the raw
        /// flag byte.
        /// </summary>
        public static int A95_225PathSliderValue(byte Value, byte Flag)
        {
            return (int)Math.Round((((Flag & 0x01) << 8) | Value) * 22.5 / 100, MidpointRounding.AwayFromZero);
        }
        #endregion

        #region Bit
        /// <summary>
        /// 設定位元: State "1" sets bit Bit (0 = LSB) of Value, anything else clears it.
        /// </summary>
        public static byte SetByteBit(byte Value, int Bit, string State)
        {
            if (State == "1")
            {
                return (byte)(Value | (1 << Bit));
            }
            return (byte)(Value & ~(1 << Bit));
        }

        public static byte SetBitData(byte Value, int Bit, string State)
        {
            return SetByteBit(Value, Bit, State);
        }

        /// <summary>
        /// 讀取位元: 0 or 1.
        /// </summary>
        public static byte ReturnBitData(byte Value, int Bit)
        {
            return (byte)((Value >> Bit) & 0x01);
        }
        #endregion

        #region UI
        /// <summary>
        /// Shows Child modal over Owner; true when it closed with OK (changes pending).
        /// </summary>
        public static bool ShowWindow(Window Child, Window Owner)
        {
            Child.Owner = Owner;
            return Child.ShowDialog() == true;
        }

        /// <summary>
        /// 顯示確認視窗 (OK/Cancel): true on OK.
        /// </summary>
        public static bool ShowPopWindow(string Title, string Message, Window Owner)
        {
            Warning.Warning PopWindow = new Warning.Warning(Title, Message);
            PopWindow.Owner = Owner;
            PopWindow.ShowDialog();
            return PopWindow.DialogResult.Value;
        }

        /// <summary>
        /// Same with the one-button warning.
        /// </summary>
        public static bool ShowPopOneWindow(string Title, string Message, Window Owner)
        {
            Warning.WarningOneB PopWindow = new Warning.WarningOneB(Title, Message);
            PopWindow.Owner = Owner;
            PopWindow.ShowDialog();
            return PopWindow.DialogResult.Value;
        }

        /// <summary>
        /// 語系文字: puts the English texts of a window (captions, TextBlocks, string ToolTips, also
        /// in nested panels) into the current language. Text boxes and combo boxes hold user
        /// names and file names and are left alone.
        /// </summary>
        public static void PathUIString(UIElementCollection Children)
        {
            foreach (UIElement Item in Children)
            {
                if (Item is ComboBox)
                {
                    // VOLOS's key lists come without texts and are matched against Language.TextNNN.
                    foreach (object Entry in ((ComboBox)Item).Items)
                    {
                        if (Entry is ComboBoxItem && ((ComboBoxItem)Entry).Content == null)
                        {
                            ((ComboBoxItem)Entry).Content = KeyItemText(((ComboBoxItem)Entry).Name);
                        }
                    }
                }
                if (Item is TextBox || Item is ComboBox)
                {
                    continue;
                }
                if (Item is ContentControl && ((ContentControl)Item).Content is string)
                {
                    ((ContentControl)Item).Content = Language.ReturnToolTipMultiLan((string)((ContentControl)Item).Content);
                }
                else if (Item is TextBlock)
                {
                    ((TextBlock)Item).Text = Language.ReturnToolTipMultiLan(((TextBlock)Item).Text);
                }
                if (Item is FrameworkElement && ((FrameworkElement)Item).ToolTip is string)
                {
                    ((FrameworkElement)Item).ToolTip = Language.ReturnToolTipMultiLan((string)((FrameworkElement)Item).ToolTip);
                }
                if (Item is Panel)
                {
                    PathUIString(((Panel)Item).Children);
                }
            }
        }

        /// <summary>
        /// The text of key list item K1–K25 / S1–S6 in the current language (the order of the
        /// other models' lists); null for other names.
        /// </summary>
        private static string KeyItemText(string Name)
        {
            string[] K = { Language.Text001, Language.Text002, Language.Text003, Language.Text004, Language.Text005,
                Language.Text006, Language.Text007, Language.Text008, Language.Text010, Language.Text009,
                Language.Text215, Language.Text216, Language.Text217, Language.Text218, Language.Text219,
                Language.Text220, Language.Text221, Language.Text222, Language.Text223, Language.Text224,
                Language.Text225, Language.Text228, Language.Text229, Language.Text230, Language.Text231 };
            string[] S = { Language.Text011, Language.Text012, Language.Text013, Language.Text014, Language.Text015,
                Language.ReturnToolTipMultiLan("Rotate [-]") };
            string[] List = Name.StartsWith("K") ? K : Name.StartsWith("S") ? S : null;
            int Index;
            if (List != null && int.TryParse(Name.Substring(1), out Index) && Index >= 1 && Index <= List.Length)
            {
                return List[Index - 1];
            }
            return null;
        }

        /// <summary>
        /// Language ids in the order of the windows' language list.
        /// </summary>
        private static readonly int[] LanguageID = { 1033, 1049, 1031, 1036, 3082, 1029, 1045, 1054, 1055, 2070, 1028, 2052, 1041, 1042 };

        /// <summary>
        /// 目前語系在語系選單中的位置 (0 = English).
        /// </summary>
        public static int LanNumberReturn()
        {
            int Index = Array.IndexOf(LanguageID, Language.LanguageReturn());
            return Index < 0 ? 0 : Index;
        }

        /// <summary>
        /// Cuts Text to at most MaxLength characters for display.
        /// </summary>
        public static string SmallerString(string Text, int MaxLength)
        {
            if (Text.Length > MaxLength)
            {
                return Text.Substring(0, MaxLength);
            }
            return Text;
        }

        /// <summary>
        /// 延遲 ms milliseconds.
        /// </summary>
        public static void DelayTime(long ms)
        {
            Thread.Sleep(TimeSpan.FromMilliseconds(ms));
        }
        #endregion

        #region Launch program
        /// <summary>
        /// The program linked to a button: {path, name} from the values
        /// Profile{p}Button{b}App / ...AppName under HKCU\Software\PelbeRex\GAMING MOUSE\Model,
        /// "" when not set. With Run, the program is started.
        /// </summary>
        public static string[] RunApp(int Profile, int ButtonNum, bool Run, string Model)
        {
            string[] App = { "", "" };
            using (RegistryKey Key = Registry.CurrentUser.OpenSubKey("Software\\PelbeRex\\GAMING MOUSE\\" + Model))
            {
                if (Key != null)
                {
                    App[0] = Convert.ToString(Key.GetValue("Profile" + Profile + "Button" + ButtonNum + "App", ""));
                    App[1] = Convert.ToString(Key.GetValue("Profile" + Profile + "Button" + ButtonNum + "AppName", ""));
                }
            }
            if (Run && App[0] != "")
            {
                Process.Start(App[0]);
            }
            return App;
        }

        public static string[] VENTUSRunApp(int Profile, int ButtonNum, bool Run)
        {
            return RunApp(Profile, ButtonNum, Run, "VENTUS");
        }

        public static string[] BLACKV2RunApp(int Profile, int ButtonNum, bool Run)
        {
            return RunApp(Profile, ButtonNum, Run, "BLACK V2");
        }
        #endregion

        #region Macro
        /// <summary>
        /// The macro of a button in VENTUS X (256-byte slots): {name, repeat mode}.
        /// </summary>
        public static string[] GetMacro(int Profile, int ButtonNum)
        {
            return MacroInfo(MacroSlot(Profile, ButtonNum), 0, 5);
        }

        /// <summary>
        /// BLACK V2, BLACK FP and VENTUS (292-byte slots).
        /// </summary>
        public static string[] V2GetMacro(int Profile, int ButtonNum)
        {
            return MacroInfo(MacroSlot(Profile, ButtonNum), 0, 5);
        }

        /// <summary>
        /// THERON (292-byte slots).
        /// </summary>
        public static string[] THERONGetMacro(int Profile, int ButtonNum)
        {
            return MacroInfo(MacroSlot(Profile, ButtonNum), 0, 5);
        }

        /// <summary>
        /// Level 10 M keeps no slots and the window keeps no copy of what it writes: the name is
        /// read from the mouse, in the button's 256-byte block at 0x400 + 0x100 × (button + 11 ×
        /// profile), MacroData[5..] at 0xD0; the repeat mode byte sits at 0x303 + 4 × button.
        /// </summary>
        public static string[] L10MGetMacro(int Profile, int ButtonNum)
        {
            byte[] Block = new byte[0x30];
            // Block[0] (the name length) is read first; only the name bytes after it follow.
            for (int i = 0; Math.Min(Block[0] + 1, Block.Length) > i; i++)
            {
                Block[i] = L10MRead(0x4D0 + 0x100 * (ButtonNum + 11 * Profile) + i);
            }
            string[] Macro = MacroInfo(Block, 0, 0);
            Macro[1] = L10MRead(0x303 + 4 * ButtonNum).ToString();
            return Macro;
        }

        private static byte L10MRead(int Address)
        {
            SetFeature(new byte[] { 0x00, 0xDF, (byte)(Address % 256), 0x00, (byte)(Address / 256) }, Define.MouseDevice, 9);
            return GetFeature(0, Define.MouseDevice, 9)[2];
        }

        /// <summary>
        /// Profile{p+1}Macro{b+1}, or null for a slot that does not exist or is not filled.
        /// </summary>
        private static byte[] MacroSlot(int Profile, int ButtonNum)
        {
            System.Reflection.FieldInfo Slot = typeof(EEPROMAddress).GetField("Profile" + (Profile + 1) + "Macro" + (ButtonNum + 1));
            return Slot == null ? null : (byte[])Slot.GetValue(null);
        }

        /// <summary>
        /// {name, repeat mode as a number}: Data[Mode] is the repeat mode (5 once, 12 count, 7
        /// while pressed, 4 toggle), Data[Name] the name length in bytes, UTF-16 name after it.
        /// </summary>
        private static string[] MacroInfo(byte[] Data, int Mode, int Name)
        {
            if (Data == null || Data.Length <= Name)
            {
                return new string[] { "", "" };
            }
            int Length = Math.Min(Data[Name], Data.Length - Name - 1) & ~1;
            return new string[] { Encoding.Unicode.GetString(Data, Name + 1, Length), Data[Mode].ToString() };
        }
        #endregion

        #region Raw Input
        [StructLayout(LayoutKind.Sequential)]
        private struct RAWINPUTDEVICE
        {
            public ushort usUsagePage;
            public ushort usUsage;
            public uint dwFlags;
            public IntPtr hwndTarget;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RAWINPUTHEADER
        {
            public uint dwType;
            public uint dwSize;
            public IntPtr hDevice;
            public IntPtr wParam;
        }

        [DllImport("user32.dll")]
        private static extern bool RegisterRawInputDevices(RAWINPUTDEVICE[] pRawInputDevices, uint uiNumDevices, uint cbSize);

        [DllImport("user32.dll")]
        private static extern uint GetRawInputData(IntPtr hRawInput, uint uiCommand, IntPtr pData, ref uint pcbSize, uint cbSizeHeader);

        /// <summary>
        /// WM_INPUT to Handle: keyboards (key capture) and the mice's vendor-defined collections
        /// (usage page 0xFF00, e.g. the profile-switch notice).
        /// </summary>
        public static void RegRawInput2(IntPtr Handle)
        {
            RAWINPUTDEVICE[] Devices = new RAWINPUTDEVICE[2];
            Devices[0].usUsagePage = 0x01;
            Devices[0].usUsage = 0x06;
            Devices[0].hwndTarget = Handle;
            Devices[1].usUsagePage = 0xFF00;
            Devices[1].dwFlags = 0x20; // RIDEV_PAGEONLY
            Devices[1].hwndTarget = Handle;
            RegisterRawInputDevices(Devices, 2, (uint)Marshal.SizeOf(typeof(RAWINPUTDEVICE)));
        }

        /// <summary>
        /// 讀取WM_INPUT. [0] = {dwSize, dwType (0 mouse, 1 keyboard, 2 HID, -1 unreadable),
        /// hDevice (IntPtr), wParam}; [1] mouse {button flags, button data, X, Y}; [2] keyboard
        /// {MakeCode, Flags, VKey, Message}; [3] HID {the report's first bytes (up to 8) as a
        /// little-endian long}.
        /// </summary>
        public static ArrayList[] GetRawData(IntPtr lParam)
        {
            ArrayList[] RawData = { new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList() };
            RAWINPUTHEADER Header = new RAWINPUTHEADER();
            int Type = -1;
            long HIDValue = 0;
            uint HeaderSize = (uint)Marshal.SizeOf(typeof(RAWINPUTHEADER));
            uint Size = 0;
            try
            {
                GetRawInputData(lParam, 0x10000003, IntPtr.Zero, ref Size, HeaderSize); // RID_INPUT
                if (Size >= HeaderSize)
                {
                    IntPtr Buffer = Marshal.AllocHGlobal((int)Size);
                    try
                    {
                        if (GetRawInputData(lParam, 0x10000003, Buffer, ref Size, HeaderSize) == Size)
                        {
                            Header = (RAWINPUTHEADER)Marshal.PtrToStructure(Buffer, typeof(RAWINPUTHEADER));
                            Type = (int)Header.dwType;
                            IntPtr Data = IntPtr.Add(Buffer, (int)HeaderSize);
                            switch (Type)
                            {
                                case 0:
                                    RawData[1].Add(Marshal.ReadInt16(Data, 4));
                                    RawData[1].Add(Marshal.ReadInt16(Data, 6));
                                    RawData[1].Add(Marshal.ReadInt32(Data, 12));
                                    RawData[1].Add(Marshal.ReadInt32(Data, 16));
                                    break;
                                case 1:
                                    RawData[2].Add(Marshal.ReadInt16(Data, 0));
                                    RawData[2].Add(Marshal.ReadInt16(Data, 2));
                                    RawData[2].Add(Marshal.ReadInt16(Data, 6));
                                    RawData[2].Add(Marshal.ReadInt32(Data, 8));
                                    break;
                                case 2:
                                    int ReportSize = Marshal.ReadInt32(Data, 0);
                                    for (int i = Math.Min(ReportSize, 8) - 1; i >= 0; i--)
                                    {
                                        HIDValue = (HIDValue << 8) | Marshal.ReadByte(Data, 8 + i);
                                    }
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(Buffer);
                    }
                }
            }
            catch (Exception) { }
            RawData[0].Add((int)Header.dwSize);
            RawData[0].Add(Type);
            RawData[0].Add(Header.hDevice);
            RawData[0].Add(Header.wParam);
            RawData[3].Add(HIDValue);
            return RawData;
        }
        #endregion
    }
}

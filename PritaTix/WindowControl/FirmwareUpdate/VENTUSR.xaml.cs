/*
 * Runs a modal firmware-update dialog. When Start is clicked, it first checks four 2048-byte
 * EEPROM blocks against the bundled defaults and rewrites any block that differs. It then sends
 * the firmware resource one 2048-byte block at a time, driven by two DispatcherTimers that share
 * FwUpdateStatus and CheckCMDOK. UpdateFirmwareTimer sends a block and clears CheckCMDOK.
 * GetCommandStatus later reads the reply, sets CheckCMDOK again, and steps the counter back when
 * the reply is not 0xB0. At count 14 a final command is sent and the window closes with
 * DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Threading;
using MainPage;

namespace PritaTix.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// Interaction logic for VENTUSR.xaml
    /// </summary>
    public partial class VENTUSR : Window
    {
        #region 宣告區
        /// <summary>
        /// Hands the root grid's children to Functions.PathUIString; the constructor calls it after
        /// InitializeComponent, so the named controls already exist.
        /// </summary>
        private void PathUIString()
        {
            Functions.PathUIString(MainG.Children);
        }
        /// <summary>
        /// Reads block Block as a 2053-byte report whose data starts at offset 4, and compares it
        /// with the same range of VENTUSRDefault. The first differing byte causes the whole block
        /// to be rewritten from the defaults. The result is true on every path.
        /// </summary>
        private bool VerifyEEPROM(byte Block)
        {
            //讀取EEPROM
            byte[] ReportBuf = Functions.HIDSetFeature(new byte[] { 0x0C, 0xC4, 0x13, Block, 0x00 }, Define.HIDDevice, Define.HIDDevice, 2048 + 5, 0x0E, 0x00, 2048 + 5, 500);
            // j is the absolute EEPROM address, e.g. block 2 covers 4096 to 6143 and compares
            // ReportBuf[j - 4096 + 4].
            for (int j = Block * 2048; j < (2048 + Block * 2048); j++)
            {
                // Addresses 0xF0 to 0xFF and, below, 0x80 to 0x88 may differ from the defaults
                // without forcing a rewrite; both ranges fall inside block 0.
                if (j < 0xF0 || j > 0xFF)
                {
                    if (j < 0x80 || j > 0x88)//EEPROM預設
                    {
                        if (Properties.Resources.VENTUSRDefault[j] != ReportBuf[j - Block * 2048 + 4])//比較
                        {
                            byte[] WriteEEPROMBuffer = new byte[2048 + 5];
                            // Payload offsets 4 to 2051 take default bytes Block*2048 to
                            // Block*2048+2047; offset 2052 stays zero.
                            for (int i = 4; i < 2052; i++)//要比引數大小定義大
                            {
                                WriteEEPROMBuffer[i] = Properties.Resources.VENTUSRDefault[i + Block * 2048 - 4];
                            }
                            //設定燒錄指令為0x0E
                            WriteEEPROMBuffer[0] = 0x0E;
                            WriteEEPROMBuffer[1] = 0x00;
                            WriteEEPROMBuffer[2] = Block;
                            //Checksum
                            byte EEPROMsum = 0;
                            // The byte sum wraps modulo 256, and offset 3 is still zero here, so
                            // it adds nothing.
                            for (int i = 4; i < (2048 + 5); i++)
                                EEPROMsum += WriteEEPROMBuffer[i];
                            // Stores the two's complement so that payload plus checksum sums to 0
                            // modulo 256, e.g. sum 0x37 gives 255-0x37+1 = 0xC9. A zero sum is
                            // kept as 0 because 256 would make Convert.ToByte throw
                            // OverflowException.
                            if (Convert.ToInt16(EEPROMsum) != 0)
                                EEPROMsum = Convert.ToByte((255 - EEPROMsum) + 1);
                            WriteEEPROMBuffer[3] = Convert.ToByte(EEPROMsum);

                            // The 0x01 form of the block command is sent before the write buffer,
                            // and both go to Define.HIDDevice rather than the HIDDevice field.
                            Functions.SetFeature(new byte[5] { 0x0C, 0xC4, 0x13, Block, 0x01 }, Define.HIDDevice, 9);
                            Functions.HIDSetFeature(WriteEEPROMBuffer, Define.HIDDevice, Define.HIDDevice, 0x09, 0x0C, 0x01, 2048 + 5, 500);
                            // One rewrite covers the whole block, so the rest of it is not
                            // compared.
                            break;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Cursor position relative to the window, read by Window_MouseLeftButtonDown to limit
        /// dragging to the title strip.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        byte[] FWVersion;
        DispatcherTimer UpdateFirmwareTimer = new DispatcherTimer();
        /// <summary>
        /// Next block to send and the phase after the last block; WndProc reacts only while it
        /// equals 14.
        /// </summary>
        byte FwUpdateStatus;
        DispatcherTimer GetCommandStatus = new DispatcherTimer();
        string HIDDevice = "";
        string MouseDevice = "";
        bool updateSuccess = false;
        private byte C;
        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public VENTUSR(string HIDPath, string MousePath, string Message)
        {
            InitializeComponent();
            MessageT.Text = "NOTE:\n◎ Please connect the PelbeRex VENTUS R to the PC via the USB cable.";
            HIDDevice = HIDPath;
            MouseDevice = MousePath;
            PathUIString();
            // The first block goes out 500 ms after Start; UpdateFirmwareTimer_Tick then cuts the
            // interval to 1 ms, so later sends wait mainly on CheckCMDOK.
            UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);//CMD之間需要間隔時間 plase don't change the time.
            UpdateFirmwareTimer.Tick += new EventHandler(UpdateFirmwareTimer_Tick);//每次Timer時間到了會進來
            // The reply is read 1.5 s after a block is sent.
            GetCommandStatus.Interval = new TimeSpan(0, 0, 0, 1, 500);
            GetCommandStatus.Tick += new EventHandler(GetCommandStatus_Tick);
        }

        /// <summary>
        /// 0x0219 is WM_DEVICECHANGE. While FwUpdateStatus is 14, each DBT_DEVNODES_CHANGED message
        /// adds one to C, and the second one sets DialogResult true. Messages are never marked
        /// handled.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 0x0219)
            {
                int Type = wParam.ToInt32();
                if (Type == 0x0007 && FwUpdateStatus == 14)//DBT_DEVNODES_CHANGED == 0x0007
                {//拔除
                    C++;
                    if (C == 2)
                        this.DialogResult = true;
                }
            }
            return IntPtr.Zero;
        }

        #region 按鈕
        byte[] databuffer = new byte[6];
        void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            // Marks the mouse-down as handled so ancestor handlers for unhandled mouse-down events
            // do not run.
            e.Handled = true;
        }
        void MButtonEnter(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png", UriKind.Absolute), Color1);
        }
        void MButtonLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Start_Update_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //讀出確認EEPROM是否為預設值
            VerifyEEPROM(0);
            VerifyEEPROM(1);
            VerifyEEPROM(2);
            VerifyEEPROM(3);
            // This command goes to Define.MouseDevice before any block is sent; block writes use
            // the HIDDevice field.
            Functions.SetFeature(new byte[5] { 0, 0xC4, 0x05, 0x00, 0x00 }, Define.MouseDevice, 9);
            // Replaces the 32768-byte placeholder. The image must hold at least 12 x 2048 = 24576
            // bytes, since blocks 0 to 11 are copied without a length check.
            FWFILE = Properties.Resources.VENTUSRFW;
            FwUpdateStatus = 0;
            Progress.Value = 0;
            UpdateFirmwareTimer.Start();
            // Disabling Start keeps a second click from resetting FwUpdateStatus mid-transfer.
            Start_Update.IsEnabled = false;
        }
        #endregion
        #region 程式
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
            // Copies the window position into Define on every mouse move, so it holds the position
            // after a drag.
            Define.Top = this.Top;
            Define.Left = this.Left;
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Dragging starts only in the top 426 x 45 pixel strip; DragMove throws
                // InvalidOperationException when the left button is not pressed, and that is
                // ignored.
                if (WindowMouseXY.X < 426 && WindowMouseXY.Y < 45)
                    this.DragMove();
            }
            catch (InvalidOperationException)
            {
            }
        }
        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            // Both hover handlers change the image only for the label named CloseB.
            if (((Label)sender).Name == "CloseB")
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png", UriKind.Absolute), Color1);
        }
        private void CloseB_MouseLeave(object sender, MouseEventArgs e)
        {
            if (((Label)sender).Name == "CloseB")
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png", UriKind.Absolute), Color1);
        }
        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult closes the dialog; it is true only after the success step in
            // UpdateFirmwareTimer_Tick.
            if (updateSuccess)
                this.DialogResult = true;
            else
                this.DialogResult = false;
        }
        #endregion
        private void UpdateFirmwareTimer_Tick(object sender, EventArgs e)
        {
            // Does nothing while a block still awaits GetCommandStatus_Tick, so at most one block
            // is in flight.
            if (CheckCMDOK)
            {
                // Reached at 12 once block 11 is accepted. The ticks at 12 and 13 only count up,
                // and the tick that reaches 14 reports success.
                if (FwUpdateStatus >= 12)//檢查CMD是否完成
                {
                    GetCommandStatus.Stop();
                    FwUpdateStatus++;//確認vccmd 有跑完
                    if (FwUpdateStatus == 14)
                    {
                        updateSuccess = true;
                        UpdateFirmwareTimer.Stop();
                        Functions.SetFeature(new byte[3] { 0, 0xC4, 0x01 }, MouseDevice, 9);
                        this.DialogResult = true;
                    }
                    return;
                }
                // Progress for the block about to be sent, e.g. block 0 shows 8.3 and block 11
                // shows 100.
                Progress.Value = (FwUpdateStatus + 1) / 12.0 * 100;
                byte[] FWarray = new byte[2048 + 5];//空5byte
                byte FWsum = 0;
                UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);//CMD之間需要間隔時間 plase don't change the time.根據不同控制IC有所差異

                // Copies image bytes 2048*n to 2048*n+2047 into offsets 4 to 2051; offset 2052
                // stays zero.
                for (int i = (2048 * FwUpdateStatus); i < (2048 * (FwUpdateStatus + 1)); i++)
                    FWarray[i - (2048 * FwUpdateStatus) + 4] = FWFILE[i];
                FWarray[0] = 0x0A;
                FWarray[1] = 0x10;
                FWarray[2] = FwUpdateStatus;
                FWarray[3] = 0x00;
                // Same two's-complement checksum as VerifyEEPROM, with the four header bytes
                // excluded.
                for (int j = 4; j < 2053; j++)
                    FWsum += FWarray[j];
                if (Convert.ToInt16(FWsum) != 0)
                    FWsum = Convert.ToByte((255 - FWsum) + 1);
                FWarray[3] = Convert.ToByte(FWsum);
                // Sent on the HIDDevice field, while the reply is read from MouseDevice.
                Functions.SetFeature(FWarray, HIDDevice, 2053);
                GetCommandStatus.Start();
                // Counted up before the reply arrives; GetCommandStatus_Tick undoes this when the
                // reply is not 0xB0.
                FwUpdateStatus++;
                CheckCMDOK = false;
            }
        }
        private void GetCommandStatus_Tick(object sender, EventArgs e)
        {
            if (CheckCMDOK == false)
            {
                // Feature report 0 from the mouse path; byte 1 holds the result of the last block.
                byte[] ReportBuf = Functions.GetFeature(0, MouseDevice, 9);//檢查蘇格拉底
                #region 蘇格拉底
                if (Convert.ToInt16(ReportBuf[1]) != 0xB0)//0x8A+0x36=0xB0
                {
                    // Rolls back the counter so the next UpdateFirmwareTimer tick resends the same
                    // block.
                    FwUpdateStatus--;
                    CheckCMDOK = true;
                }
                if ((Convert.ToInt16(ReportBuf[1]) == 0xB0))//0x8A+0x36=0xB0
                {
                    CheckCMDOK = true;

                }
                #endregion
            }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops both timers so no tick touches the device or this window's controls after
            // closing.
            if (UpdateFirmwareTimer.IsEnabled || GetCommandStatus.IsEnabled)
            {
                UpdateFirmwareTimer.Stop();
                GetCommandStatus.Stop();
            }
        }
        byte[] FWFILE = new byte[32768];
        /// <summary>
        /// True when no block awaits a reply; it starts true so the first tick sends block 0.
        /// </summary>
        bool CheckCMDOK = true;
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The window handle exists by Loaded, so the WndProc hook is attached here.
            HwndSource src = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            src.AddHook(new HwndSourceHook(this.WndProc));
        }
    }
}

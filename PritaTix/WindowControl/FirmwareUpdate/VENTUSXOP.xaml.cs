/*
 * Runs a modal firmware-update dialog that sends an image, taken from the overridable FWImage
 * property, one 2048-byte block at a time. The number of blocks is FWFILE.Length / 2048, and
 * success comes two ticks after the last block. Two DispatcherTimers share FwUpdateStatus and
 * CheckCMDOK. UpdateFirmwareTimer sends a block and clears CheckCMDOK. GetCommandStatus reads the
 * reply, sets CheckCMDOK again, and steps FwUpdateStatus back on any reply other than 0xB0, so the
 * block is resent. The success step sends a final command and closes the window with DialogResult
 * true.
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
    /// Interaction logic for VENTUSXOP.xaml
    /// </summary>
    public partial class VENTUSXOP : Window
    {
        #region 宣告區
        /// <summary>
        /// Passes the root grid's children to Functions.PathUIString; the constructor calls it
        /// after InitializeComponent.
        /// </summary>
        private void PathUIString()
        {
            Functions.PathUIString(MainG.Children);
        }
        private bool VerifyEEPROM(byte Block)
        {
            //讀取EEPROM
            byte[] ReportBuf = Functions.HIDSetFeature(new byte[] { 0x0C, 0xC4, 0x13, Block, 0x00 }, Define.HIDDevice, Define.HIDDevice, 2048 + 5, 0x0E, 0x00, 2048 + 5, 500);
            for (int j = Block * 2048; j < (2048 + Block * 2048); j++)
            {
                if (j < 0xF0 || j > 0xFF)
                {
                    if (j < 0x80 || j > 0x88)//EEPROM預設
                    {
                        if (Properties.Resources.VENTUSRDefault[j] != ReportBuf[j - Block * 2048 + 4])//比較
                        {
                            byte[] WriteEEPROMBuffer = new byte[2048 + 5];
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
                            for (int i = 4; i < (2048 + 5); i++)
                                EEPROMsum += WriteEEPROMBuffer[i];
                            if (Convert.ToInt16(EEPROMsum) != 0)
                                EEPROMsum = Convert.ToByte((255 - EEPROMsum) + 1);
                            WriteEEPROMBuffer[3] = Convert.ToByte(EEPROMsum);

                            Functions.SetFeature(new byte[5] { 0x0C, 0xC4, 0x13, Block, 0x01 }, Define.HIDDevice, 9);
                            Functions.HIDSetFeature(WriteEEPROMBuffer, Define.HIDDevice, Define.HIDDevice, 0x09, 0x0C, 0x01, 2048 + 5, 500);
                            break;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Cursor position inside the window, used to allow dragging only from the title strip.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        byte[] FWVersion;
        DispatcherTimer UpdateFirmwareTimer = new DispatcherTimer();
        /// <summary>
        /// Block counter and finishing phase; it runs from 0 up to the page count plus 2.
        /// </summary>
        byte FwUpdateStatus;
        /// <summary>
        /// Read by the close button to choose DialogResult; set only in the success step.
        /// </summary>
        private bool updateSuccess = false;
        DispatcherTimer GetCommandStatus = new DispatcherTimer();
        string HIDDevice = "";
        string MouseDevice = "";
        private byte C;
        /// <summary>
        /// The image sent by Start. VENTUSX and VENTUSZ use this window with their own image; the
        /// page count follows the image length.
        /// </summary>
        protected virtual byte[] FWImage
        {
            // Start copies this reference into FWFILE on every click, so a subclass override takes
            // effect on the next update.
            get { return Properties.Resources.VENTUSXOP; }
        }
        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public VENTUSXOP(string HIDPath, string MousePath, string Message)
        {
            InitializeComponent();
            MessageT.Text = "NOTE:\n◎ Please connect the PelbeRex VENTUS X - Optical to the PC via the USB cable.";
            HIDDevice = HIDPath;
            MouseDevice = MousePath;
            PathUIString();
            // The first block is sent 500 ms after Start; later ticks run at 1 ms and wait on
            // CheckCMDOK.
            UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);//CMD之間需要間隔時間 plase don't change the time.
            UpdateFirmwareTimer.Tick += new EventHandler(UpdateFirmwareTimer_Tick);//每次Timer時間到了會進來
            // The reply is polled 1.5 s after each block.
            GetCommandStatus.Interval = new TimeSpan(0, 0, 0, 1, 500);
            GetCommandStatus.Tick += new EventHandler(GetCommandStatus_Tick);
        }
        /// <summary>
        /// Handles WM_DEVICECHANGE (0x0219). Only while FwUpdateStatus is exactly 14, whatever the
        /// page count, DBT_DEVNODES_CHANGED messages are counted in C, and the second sets
        /// DialogResult true. Zero is returned and handled is left unchanged.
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
            // Marks the mouse-down handled so ancestor handlers for unhandled events skip it.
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
        private void Start_Update_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This command goes to Define.MouseDevice before block 0; blocks themselves go to the
            // HIDDevice field.
            Functions.SetFeature(new byte[5] { 0, 0xC4, 0x05, 0x00, 0x00 }, Define.MouseDevice, 9);
            // The page count is an integer division, so a trailing partial block is dropped: a
            // 25000-byte image gives 12 pages, and its last 424 bytes are never sent. An image
            // under 2048 bytes gives 0 pages and reports success two ticks later without sending
            // data.
            FWFILE = FWImage;
            FwUpdateStatus = 0;
            Progress.Value = 0;
            UpdateFirmwareTimer.Start();
            // Disabling Start stops a second click from resetting the counter during a transfer.
            Start_Update.IsEnabled = false;
        }
        #endregion
        #region 程式
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
            // Copies the window position into Define on each move, so it holds the position after
            // a drag.
            Define.Top = this.Top;
            Define.Left = this.Left;
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Dragging is limited to the top 426 x 45 pixel strip; the
                // InvalidOperationException that DragMove throws when the left button is up is
                // swallowed.
                if (WindowMouseXY.X < 426 && WindowMouseXY.Y < 45)
                    this.DragMove();
            }
            catch (InvalidOperationException)
            {
            }
        }
        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover images change only for the label named CloseB.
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
            // Setting DialogResult closes the dialog, true only after a completed update.
            if (updateSuccess)
                this.DialogResult = true;
            else
                this.DialogResult = false;
        }
        #endregion
        private void UpdateFirmwareTimer_Tick(object sender, EventArgs e)
        {
            // Ticks are ignored until the previous block's reply has been read, so blocks go out
            // one at a time.
            if (CheckCMDOK)
            { 
                // Status 12 means all 12 blocks of a 24576-byte image were acknowledged. Two more
                // ticks (13, 14) pass before success is reported and the 0xC4 0x01 command is sent.
                if(FwUpdateStatus >= FWFILE.Length / 2048)//檢查CMD是否完成
                {
                    // Stopping the poll here keeps a late status read from decrementing
                    // FwUpdateStatus past the last block.
                    GetCommandStatus.Stop();
                    FwUpdateStatus++;//確認vccmd 有跑完
                    if (FwUpdateStatus == FWFILE.Length / 2048 + 2)
                    {
                        updateSuccess = true;
                        UpdateFirmwareTimer.Stop();
                        Functions.SetFeature(new byte[3] { 0, 0xC4, 0x01 }, MouseDevice, 9);
                        this.DialogResult = true;
                    }
                    return;
                }
                // Floating division keeps the fraction, e.g. block 5 of 12 shows 6 / 12.0 * 100 =
                // 50.
                Progress.Value = (FwUpdateStatus + 1) / (FWFILE.Length / 2048.0) * 100;
                byte[] FWarray = new byte[2048 + 5];//空5byte
                byte FWsum = 0;
                UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);//CMD之間需要間隔時間 plase don't change the time.根據不同控制IC有所差異

                // Block n is FWFILE[2048n] to FWFILE[2048n + 2047], e.g. block 3 is 6144 to 8191.
                // The page count is FWFILE.Length / 2048 (12 for 24576 bytes).
                for (int i = (2048 * FwUpdateStatus); i < (2048 * (FwUpdateStatus + 1)); i++)
                    FWarray[i - (2048 * FwUpdateStatus) + 4] = FWFILE[i];
                // Header: bytes 0 and 1 are the write command, byte 2 the block index, and byte 3
                // the checksum, which is zeroed so it stays out of the sum.
                FWarray[0] = 0x0A;
                FWarray[1] = 0x10;
                FWarray[2] = FwUpdateStatus;
                FWarray[3] = 0x00;
                // Sums offsets 4 to 2052 as a wrapping byte.
                for (int j = 4; j < 2053; j++)
                    FWsum += FWarray[j];
                // Two's complement makes payload plus checksum 0 modulo 256, e.g. 0x37 becomes
                // 0xC9. A zero sum stays 0 because Convert.ToByte(256) would throw
                // OverflowException.
                if (Convert.ToInt16(FWsum) != 0)
                    FWsum = Convert.ToByte((255 - FWsum) + 1);
                FWarray[3] = Convert.ToByte(FWsum);
                // Written on the HIDDevice field; the reply is read from MouseDevice.
                Functions.SetFeature(FWarray, HIDDevice, 2053);
                GetCommandStatus.Start();
                // Advanced before the reply; a reply other than 0xB0 undoes this step.
                FwUpdateStatus++;
                CheckCMDOK = false;
            }
        }
        private void GetCommandStatus_Tick(object sender, EventArgs e)
        { 
            if (CheckCMDOK == false)
            {
                // Feature report 0 from the mouse path, whose byte 1 reports the last block's
                // result.
                byte[] ReportBuf = Functions.GetFeature(0, MouseDevice,9);//檢查蘇格拉底
                #region 蘇格拉底
                if (Convert.ToInt16(ReportBuf[1]) != 0xB0)//0x8A+0x36=0xB0
                {
                    // Stepping back makes the next UpdateFirmwareTimer tick resend the same block.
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
            // Both timers are stopped so no tick runs against a closed window or device.
            if (UpdateFirmwareTimer.IsEnabled || GetCommandStatus.IsEnabled)
            {
                UpdateFirmwareTimer.Stop();
                GetCommandStatus.Stop();
            }
        }
        byte[] FWFILE = new byte[32768];
        /// <summary>
        /// True while no block is waiting for a reply; starts true so the first tick sends block 0.
        /// </summary>
        bool CheckCMDOK = true;
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The handle is available by Loaded, so WndProc is hooked here.
            HwndSource src = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            src.AddHook(new HwndSourceHook(this.WndProc));
        }
    }
}

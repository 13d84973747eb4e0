/*
 * Flashes firmware to a device over HID feature reports from a dialog window. The start label
 * handshakes through the paths in Define, sends the 0xC4 0x05 command when the reply is 0xB0,
 * loads the firmware resource and starts UpdateFirmwareTimer. The update timer sends one
 * checksummed 2048-byte block per turn and the GetCommandStatus timer reads the reply, with
 * FwUpdateStatus and CheckCMDOK shared so sends and checks alternate. Once 16 blocks are
 * acknowledged, the window sends a final command and closes with DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using MainPage;
using System.Windows.Controls.Primitives;

namespace PritaTix.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// VOLOS.xaml 的互* logic
    /// </summary>
    public partial class VOLOS : Window
    {
        /// <summary>
        /// Cursor position from the last mouse move; the drag handler tests it against the title
        /// band.
        /// </summary>
        Point WindowMouseXY = new Point(0, 0);
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));//文字白色

        /// <summary>
        /// Block sender: first tick after 500 ms, then every 1 ms once sending begins.
        /// </summary>
        DispatcherTimer UpdateFirmwareTimer = new DispatcherTimer();
        /// <summary>
        /// Reply reader, ticking every 1.5 s from the first block until the flash ends or the
        /// window closes.
        /// </summary>
        DispatcherTimer GetCommandStatus = new DispatcherTimer();
        Byte[] FWVersion;
        /// <summary>
        /// Paths from the constructor, used for the blocks and the finishing command; the handshake
        /// uses Define's paths instead.
        /// </summary>
        String HIDDevice = "";
        String MouseDevice = "";
        Byte[] databuffer = new byte[6];
        /// <summary>
        /// 0x8000 bytes matches 16 blocks × 2048; the start handler swaps in the firmware resource.
        /// </summary>
        Byte[] FWFILE = new byte[0x8000];
        /// <summary>
        /// Next block index, 0 through 16; the reply reader moves it back one when a block is not
        /// accepted.
        /// </summary>
        byte FwUpdateStatus;
        /// <summary>
        /// Gate between the timers: false from a send until the reply is read.
        /// </summary>
        bool CheckCMDOK = true;
        /// <summary>
        /// True only after the final block is acknowledged; decides the result of the close label.
        /// </summary>
        bool updateSuccess;
        byte C = 0x00;

        public VOLOS(string HIDPath, string MousePath, string Message)
        {
            InitializeComponent();
            this.MessageT.Text = "NOTE:\n◎ Please connect the PelbeRex VOLOS to the PC via the USB cable.";
            HIDDevice = HIDPath;
            MouseDevice = MousePath;
            PathUIString();//語言檔的變更
            UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);//每0.5秒產生一次UpdateFirmwareTimer_Tick事件
            UpdateFirmwareTimer.Tick += new EventHandler(UpdateFirmwareTimer_Tick);//設定UpdateFirmwareTimer_Tick的事件處理方法
            GetCommandStatus.Interval = new TimeSpan(0, 0, 0, 1, 500);//每1.5秒產生一次GetCommandStatus_Tick事件
            GetCommandStatus.Tick += new EventHandler(GetCommandStatus_Tick);//設定GetCommandStatus_Tick的事件處理方法
        }

        void PathUIString()
        {
            Functions.PathUIString(MainG.Children);
        }

        private void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            // Handled stops this mouse-down from bubbling to parent elements.
            e.Handled = true;
        }

        private void MButtonEnter(object sender, MouseEventArgs e)
        {
            // Hover images for the button labels: ON on enter, OFF on leave.
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png", UriKind.Absolute), Color1);
        }

        private void MButtonLeave(object sender, MouseEventArgs e)
        {
            LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Disables the start label before any device traffic so a second click cannot start
        /// another transfer.
        /// </summary>
        private void Start_Update_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Start_Update.IsEnabled = false;//按鈕失效
            int i = 0;

            // Up to five rounds of the 0xC4 0x08 query and read; the loop ends at the first reply
            // whose byte 1 is 0xB0, or after the fifth try.
            do
            {
                i++;
                Functions.SetFeature(new byte[4] { 0x00, 0xC4, 0x08, 0x00 }, Define.MouseDevice, 9);//1
                FWVersion = Functions.GetFeature(0x00, Define.MouseDevice, 9);//讀回報告
            } while ((i != 5) && (FWVersion[1] != 0xB0));
            // The 0xC4 0x05 command goes only after a 0xB0 reply; the transfer starts either way.
            if (FWVersion[1] == 0xB0)
            {
                Functions.SetFeature(new byte[5] { 0x00, 0xC4, 0x05, 0x00, 0x00 }, Define.MouseDevice, 9);//1
            }

            // The tick handler always sends 16 blocks of 2048 bytes, so this resource has to hold
            // at least 32768 bytes.
            FWFILE = PritaTix.Properties.Resources.VOLOSFW;
            ////開始燒錄
            FwUpdateStatus = 0x00;
            Progress.Value = 0;
            UpdateFirmwareTimer.Start();
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = e.GetPosition(this as IInputElement);//取得滑鼠位置
            Define.Top = this.Top;
            Define.Left = this.Left;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Drag starts only for presses in the strip x < 426, y < 45; the catch absorbs
                // DragMove's InvalidOperationException when the left button is already up.
                if (WindowMouseXY.X < 426 && WindowMouseXY.Y < 45)
                {
                    DragMove();//讓視窗跟隨鼠標移動

                }

            }
            catch (InvalidOperationException)
            {

            }
        }

        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            if (((Label)sender).Name == "CloseB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png", UriKind.Absolute), Color1);
            }
        }

        private void CloseB_MouseLeave(object sender, MouseEventArgs e)
        {
            if (((Label)sender).Name == "CloseB")
            {
                LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png", UriKind.Absolute), Color1);
            }
        }

        /// <summary>
        /// Closes the dialog, with true only if updateSuccess was set.
        /// </summary>
        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (updateSuccess)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
            }
        }

        private void UpdateFirmwareTimer_Tick(object sender, EventArgs e)
        {
            // A tick that finds CheckCMDOK false waits for the reply reader.
            if (CheckCMDOK == true)
            {
                // Past the last block: stop both timers, flag success, send 0xC4 0x01 on the mouse
                // path and close with true.
                if (FwUpdateStatus >= 16)
                {
                    GetCommandStatus.Stop();
                    FwUpdateStatus++; //確認狀態異常狀況
                    updateSuccess = true;
                    UpdateFirmwareTimer.Stop();
                    Functions.SetFeature(new byte[3] { 0x00, 0xC4, 0x01 }, MouseDevice, 9);//2
                    DialogResult = true;
                }
                else
                {
                    // Percent for the block about to go out: (index + 1) / 16 × 100, e.g. index 7
                    // gives 50.
                    Progress.Value = (((FwUpdateStatus + 1) / 16.0) * 100);//進度百分比
                    // Packet of 2053 bytes: 0x0A, 0x10, index, checksum, 2048 data bytes, and a
                    // final zero byte that still counts in the sum.
                    byte[] databuffer = new byte[2053];
                    byte Checkvalue = 0x00;
                    UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);//每0.001秒產生一次UpdateFirmwareTimer_Tick事件
                    // Block 5, for example, reads FWFILE[10240..12287] into databuffer[4..2051].
                    for (int i = 2048 * FwUpdateStatus; i < (2048 * (FwUpdateStatus + 1)); i++)
                    {
                        databuffer[i - 2048 * FwUpdateStatus + 4] = FWFILE[i];
                    }
                    databuffer[0] = 0x0A;
                    databuffer[1] = 0x10;
                    databuffer[2] = FwUpdateStatus;
                    databuffer[3] = 0x00;
                    // Checksum makes data sum plus checksum wrap to 0 mod 256: a sum of 0x01 gives
                    // 0xFF. A zero sum is left as 0, since 0xFF - 0 + 1 would overflow
                    // Convert.ToByte.
                    for (int i = 4; i < 2053; i++)
                    {
                        Checkvalue = (byte)(databuffer[i] + Checkvalue);
                    }
                    if (Convert.ToInt16(Checkvalue) != 0)
                    {
                        Checkvalue = Convert.ToByte(0xFF - Checkvalue + 1);
                    }
                    databuffer[3] = Convert.ToByte(Checkvalue);
                    Functions.SetFeature(databuffer, HIDDevice, 2053);//1
                    // The index moves on before the reply is known, so a rejected block is rolled
                    // back by the reader.
                    GetCommandStatus.Start();
                    FwUpdateStatus++;
                    CheckCMDOK = false;
                }
            }

        }

        /// <summary>
        /// Any reply other than 0xB0 steps FwUpdateStatus back by one so the block, the last one
        /// too, is resent.
        /// </summary>
        private void GetCommandStatus_Tick(object sender, EventArgs e)
        {
            if (CheckCMDOK == false)
            {
                byte[] FWVersion = Functions.GetFeature(0x00, MouseDevice, 9);
                if (Convert.ToInt16(FWVersion[1]) != 0xB0)
                {
                    // The decrement cannot wrap, because each send raised the index before
                    // CheckCMDOK was cleared.
                    FwUpdateStatus--;
                    CheckCMDOK = true;
                }
                else if ((Convert.ToInt16(FWVersion[1]) == 0xB0))//0xB0表示上次接收正常，可以送下一包
                {
                    CheckCMDOK = true;
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both timers are stopped on close so no tick touches the device or DialogResult
            // afterwards.
            if (UpdateFirmwareTimer.IsEnabled || GetCommandStatus.IsEnabled)
            {
                UpdateFirmwareTimer.Stop();
                GetCommandStatus.Stop();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}

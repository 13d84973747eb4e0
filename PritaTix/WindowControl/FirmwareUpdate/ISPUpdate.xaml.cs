using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace PritaTix.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// 以VID/PID找到的裝置之韌體更新 (VENTUS, BLACKV2, THERON, L10M, L10MDongle): the model gives
    /// its bootloader password (none for the receiver) and its image.
    /// </summary>
    public partial class ISPUpdate : Window
    {
        #region 宣告區
        Point WindowMouseXY = new Point(0, 0);
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));//文字白色
        DispatcherTimer UpdateFirmwareTimer = new DispatcherTimer();
        DispatcherTimer GetCommandStatus = new DispatcherTimer();
        int VID, PID;
        byte[] PassWord;
        byte[] FWFILE;
        string HIDDevice = "";
        string MouseDevice = "";
        byte FwUpdateStatus;
        bool CheckCMDOK = true;
        #endregion

        /// <summary>
        /// 初始化. fw is the note shown to the user.
        /// </summary>
        protected ISPUpdate(int VID, int PID, string fw, byte[] PassWord, byte[] FWFILE)
        {
            InitializeComponent();
            MessageT.Text = fw;
            this.VID = VID;
            this.PID = PID;
            this.PassWord = PassWord;
            this.FWFILE = FWFILE;
            MainPage.Functions.PathUIString(MainG.Children);
            UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);//CMD之間需要間隔時間 plase don't change the time.
            UpdateFirmwareTimer.Tick += new EventHandler(UpdateFirmwareTimer_Tick);
            GetCommandStatus.Interval = new TimeSpan(0, 0, 0, 1, 500);
            GetCommandStatus.Tick += new EventHandler(GetCommandStatus_Tick);
        }
        #region 按鈕
        void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        void MButtonEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png", UriKind.Absolute), Color1);
        }
        void MButtonLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png", UriKind.Absolute), Color1);
        }
        /// <summary>
        /// Finds the device by VID/PID (the selected mouse when several match), unlocks its
        /// bootloader, then starts the page loop. No device, no image or a refused password ends
        /// the dialog with false.
        /// </summary>
        private void Start_Update_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Start_Update.IsEnabled = false;
            ArrayList[] Device = MainPage.HIDFunction.ListForHidDevice();
            for (int i = 0; Device[0] != null && i < Device[0].Count; i++)
            {
                if (Convert.ToInt32(Device[6][i].ToString(), 16) == VID && Convert.ToInt32(Device[7][i].ToString(), 16) == PID)
                {
                    MouseDevice = Device[0][i].ToString();
                    HIDDevice = Device[1][i].ToString();
                    if (MouseDevice == MainPage.Define.MouseDevice)
                        break;
                }
            }
            if (MouseDevice == "" || FWFILE == null || (PassWord != null && !ISPCommand.Unlock(MouseDevice, PassWord)))
            {
                DialogResult = false;
                return;
            }
            // The code shows no bootloader command besides the unlock, so the image goes out with
            // the page protocol of the other updaters: 0xC4 0x05, one 2048-byte page per 0xB0
            // answer, then 0xC4 0x01.
            MainPage.Functions.SetFeature(new byte[5] { 0x00, 0xC4, 0x05, 0x00, 0x00 }, MouseDevice, 9);
            FwUpdateStatus = 0;
            Progress.Value = 0;
            UpdateFirmwareTimer.Start();
        }
        #endregion
        #region 程式
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
            MainPage.Define.Top = this.Top;
            MainPage.Define.Left = this.Left;
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only the top strip of 426 by 45 pixels drags the window.
                if (WindowMouseXY.X < 426 && WindowMouseXY.Y < 45)
                    this.DragMove();
            }
            catch (InvalidOperationException)
            {
            }
        }
        private void CloseB_MouseEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png", UriKind.Absolute), Color1);
        }
        private void CloseB_MouseLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png", UriKind.Absolute), Color1);
        }
        /// <summary>
        /// Success closes the dialog by itself, so closing by hand reports false.
        /// </summary>
        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = false;
        }
        #endregion
        /// <summary>
        /// Sends page FwUpdateStatus once the previous one was answered. At FWFILE.Length / 2048
        /// all pages were answered: 0xC4 0x01 ends the update and the dialog returns true.
        /// </summary>
        private void UpdateFirmwareTimer_Tick(object sender, EventArgs e)
        {
            if (CheckCMDOK)
            {
                if (FwUpdateStatus >= FWFILE.Length / 2048)
                {
                    GetCommandStatus.Stop();
                    UpdateFirmwareTimer.Stop();
                    MainPage.Functions.SetFeature(new byte[3] { 0x00, 0xC4, 0x01 }, MouseDevice, 9);
                    this.DialogResult = true;
                    return;
                }
                Progress.Value = (FwUpdateStatus + 1) / (FWFILE.Length / 2048.0) * 100;
                // After the first page the pace is set by the 1.5 s status poll.
                UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);
                MainPage.Functions.SetFeature(ISPCommand.Page(FWFILE, FwUpdateStatus), HIDDevice, 2053);
                GetCommandStatus.Start();
                FwUpdateStatus++;
                CheckCMDOK = false;
            }
        }
        /// <summary>
        /// 0xB0表示上次接收正常，可以送下一包; any other answer steps back so the page is resent.
        /// </summary>
        private void GetCommandStatus_Tick(object sender, EventArgs e)
        {
            if (CheckCMDOK == false)
            {
                byte[] ReportBuf = MainPage.Functions.GetFeature(0, MouseDevice, 9);
                if (ReportBuf[1] != 0xB0)
                    FwUpdateStatus--;
                CheckCMDOK = true;
            }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UpdateFirmwareTimer.Stop();
            GetCommandStatus.Stop();
        }
    }
}

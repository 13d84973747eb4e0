/*
 * Runs a firmware flash dialog for a mouse. The Start button sends a run of short feature reports,
 * loads the image and starts a send timer set to 500 ms. Each tick of that timer sends one
 * 2048-byte page as a 2053-byte feature report on the HID path. It then hands over to a 1.5 s
 * status timer that reads a reply report from the mouse path and either releases the next page or
 * steps back to resend. CheckCMDOK passes control between the two timers, FwUpdateStatus holds
 * both the page index and the closing phase, and DialogResult tells the caller whether the flash
 * finished.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Interop;
using System.Xml.Serialization;


namespace PritaTix.WindowControl.FirmwareUpdate
{
    public partial class L10M58Mouse : Window
    {
        private byte[] FWVersion = new byte[] { };
        /// <summary>
        /// While pages are sent this is the index of the next page, since it is raised right after
        /// each send. After that it counts the closing steps up to Pages + 8. It is a byte, so
        /// Pages + 8 has to stay below 256.
        /// </summary>
        private byte FwUpdateStatus;
        /// <summary>
        /// Set only when the closing steps complete; CloseB_MouseLeftButtonUp turns it into the
        /// dialog result.
        /// </summary>
        private bool updateSuccess;
        byte C = 0;

        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }

        private Point WindowMouseXY = new Point(0, 0);
        private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Drives the send sequence. Its ticks do nothing while CheckCMDOK is false, so the pace of
        /// the page transfer is set by the replies, not by this interval.
        /// </summary>
        private DispatcherTimer UpdateFirmwareTimer = new DispatcherTimer();
        private DispatcherTimer GetCommandStatus = new DispatcherTimer();
        /// <summary>
        /// Paths given to the constructor: HIDDevice takes the page reports, and MouseDevice takes
        /// the reply reads and the closing command.
        /// </summary>
        private String HIDDevice = "", MouseDevice = "";
        byte[] databuffer = new byte[6];
        /// <summary>
        /// Replaced by FWImage at Start; before that the 32768-byte default only decides what Pages
        /// returns.
        /// </summary>
        byte[] FWFILE = new byte[32768];
        /// <summary>
        /// Handshake flag: true lets the send timer act, a page send clears it, and the status
        /// timer sets it again after reading one reply.
        /// </summary>
        bool CheckCMDOK = true;

        /// <summary>
        /// The image sent by Start. L10MMouse uses this window with its own image; the page count
        /// (Pages) follows the image length.
        /// </summary>
        protected virtual byte[] FWImage
        {
            get { return Properties.Resources.GM26V1_20170516_R258; }
        }
        private int Pages
        {
            // Integer division, so a trailing part shorter than 2048 bytes is never sent; a
            // 32768-byte image gives 16 pages.
            get { return FWFILE.Length / 2048; }
        }

        /// <summary>
        /// Sets the model name shared through MainPage.Define and wires both timers but starts
        /// neither, so nothing is sent until Start is released.
        /// </summary>
        public L10M58Mouse(String HIDPath, String MousePath, String Message)
        {
            InitializeComponent();
            MainPage.Define.ModelName = "Level 10 M Wireless";
            MessageT.Text = "NOTE:\n◎ Please connect the PelbeRex Level 10 M Hybrid ADVANCED to the PC via the USB cable.";

            HIDDevice = HIDPath;
            MouseDevice = MousePath;

            PathUIString();
            UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            UpdateFirmwareTimer.Tick += UpdateFirmwareTimer_Tick;
            // One second plus 500 ms, so the first reply read comes 1.5 s after the status timer
            // starts.
            GetCommandStatus.Interval = new TimeSpan(0, 0, 0, 1, 500);
            GetCommandStatus.Tick += GetCommandStatus_Tick;

        }

        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (Msg)
            {
                case 0x0219: //DBT_DEVICECHANGE

                    int nType = wParam.ToInt32();
                    //DBT_DEVICEARRIVAL              
                    if (nType == 0x0007)
                    {
                        if (FwUpdateStatus == 14)
                        {
                            C++;
                            if (C == 2)
                            {
                                DialogResult = true;
                            }
                        }

                    }
                    break;
            }
            return IntPtr.Zero;
        }

        private void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            // Marks the press as handled, so handlers further up the element tree that skip
            // handled events do not react to it.
            e.Handled = true;
        }

        private void MButtonEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover effect: the ON image shows while the pointer is over the button, and
            // MButtonLeave puts back the OFF image.
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png", UriKind.Absolute), Color1);
        }
        private void MButtonLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png", UriKind.Absolute), Color1);
        }

        private void Start_Update_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // These eleven reports go to MainPage.Define.MouseDevice, one after another and before
            // any page. The page transfer itself uses the HIDDevice and MouseDevice paths given to
            // the constructor.
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0xA1, 0, (byte)0x0C, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0xA2, 0, (byte)0x0C, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0xA3, 0, (byte)0x0C, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0xA4, 0, (byte)0x0C, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0xA5, 0, (byte)0x0C, 0 }, MainPage.Define.MouseDevice, 9);


            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x1, 0x01, (byte)0x6B, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x1, 0x02, (byte)0x6B, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x1, 0x03, (byte)0x6B, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x1, 0x04, (byte)0x6B, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x1, 0x05, (byte)0x6B, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xC4, 5, 0, 0 }, MainPage.Define.MouseDevice, 9);

            // Loaded before the timer starts, so Pages, which the first tick reads, already
            // follows this image.
            FWFILE = FWImage;

            // Resetting the status and progress makes each run start at page 0.
            FwUpdateStatus = 0;
            Progress.Value = 0;
            UpdateFirmwareTimer.Start();
            // Keeps a second press from restarting the sequence in the middle of a transfer.
            Start_Update.IsEnabled = false;

        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // Saved for the drag-area test; the window position is also copied to MainPage.Define
            // on every move.
            WindowMouseXY = Mouse.GetPosition(this);
            MainPage.Define.Top = this.Top;
            MainPage.Define.Left = this.Left;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException when the left button is no longer down,
            // and that case is ignored.
            try
            {
                // Dragging works only from the 426 by 45 area at the window's top left.
                if ((WindowMouseXY.X < 426) && (WindowMouseXY.Y < 45))
                {
                    this.DragMove();
                }
            }
            catch (System.InvalidOperationException)
            {
            }
        }

        private void CloseB_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The Name check keeps the close images off any other label that shares this handler.
            if (((Label)sender).Name == "CloseB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseON.png", UriKind.Absolute), Color1);
            }
        }

        private void CloseB_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (((Label)sender).Name == "CloseB")
            {
                MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/CloseOFF.png", UriKind.Absolute), Color1);
            }
        }

        private void CloseB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog; the result is true only
            // after a completed flash.
            if (updateSuccess)
                DialogResult = true;
            else
                DialogResult = false;
        }



        private void UpdateFirmwareTimer_Tick(Object sender, EventArgs e)
        {
            if (CheckCMDOK == true)
            {
                // Status 0..Pages-1 sends that page (0..15 for a 32768-byte image). At Pages all
                // pages were answered, so the closing command is sent once. The next seven
                // statuses are idle ticks, and at Pages + 8 the dialog ends as successful.
                if (FwUpdateStatus == Pages)
                {
                    // The last reply has already been read, so polling stops before the closing
                    // command goes to MouseDevice.
                    GetCommandStatus.Stop();
                    FwUpdateStatus++;
                    MainPage.Functions.SetFeature(new byte[] { 0, 0xC4, 1 }, MouseDevice, 9);
                }
                else
                {
                    if (FwUpdateStatus > Pages)
                    {
                        // Idle steps that run at the 1 ms interval set during the page sends.
                        FwUpdateStatus++;
                        if (FwUpdateStatus == Pages + 8)
                        {
                            UpdateFirmwareTimer.Stop();
                            updateSuccess = true;
                            DialogResult = true;
                        }
                    }
                    else
                    {
                        // Progress counts the page about to be sent. With 16 pages, page 0 shows
                        // 6.25 and page 15 shows 100.
                        Progress.Value = ((double)(FwUpdateStatus + 1) / (double)Pages) * 100;

                        // Layout: byte 0 is command 10, byte 1 is 16, byte 2 is the page number
                        // and byte 3 the checksum. Bytes 4 to 2051 hold the page, and byte 2052
                        // stays 0.
                        byte[] buffer = new byte[2053];
                        byte chksum = 0;
                        // From the first page on, the tick interval is 1 ms, so each next page
                        // goes out as soon as the status timer sets CheckCMDOK.
                        UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);
                        // Copies FWFILE from 2048 * page to 2048 * (page + 1) - 1 into the buffer
                        // starting at index 4; page 1 copies bytes 2048 to 4095.
                        for (int i = (2048 * FwUpdateStatus); i < (2048 * (FwUpdateStatus + 1)); i++)
                        {
                            buffer[i - (2048 * FwUpdateStatus) + 4] = FWFILE[i];
                        }
                        buffer[0] = 10; //Command
                        buffer[1] = 16; //send flash
                        buffer[2] = FwUpdateStatus; //page
                        buffer[3] = 0; //checksumCommand
                        for (int i = 4; i < 2053; i++)
                        {

                            // Byte addition wraps, so chksum ends as the sum modulo 256 of bytes 4
                            // to 2052.
                            chksum = (byte)(chksum + buffer[i]);

                        }
                        // Stores the two's complement, so the page bytes plus the checksum add up
                        // to 0 modulo 256; a sum of 0x30 gives 0xD0. A sum of 0 is kept as 0,
                        // because 255 - 0 + 1 is 256 and Convert.ToByte would throw
                        // OverflowException.
                        if (Convert.ToInt16(chksum) != 0)
                        {
                            chksum = Convert.ToByte(255 - chksum + 1);

                        }
                        buffer[3] = Convert.ToByte(chksum);
                        MainPage.Functions.SetFeature(buffer, HIDDevice, 2053);
                        // The status is raised before the reply is known. A rejected page makes
                        // GetCommandStatus lower it again, so the next tick builds the same page.
                        GetCommandStatus.Start();
                        FwUpdateStatus++;
                        CheckCMDOK = false;
                    }
                }
            }
        }
        private void GetCommandStatus_Tick(Object sender, EventArgs e)
        {
            // The status timer keeps running between pages, and while CheckCMDOK is true its ticks
            // do nothing, so one reply is read per page send.
            if (CheckCMDOK == false)
            {
                byte[] CheckCommandStatus;

                // Report 0, 9 bytes long, read from MouseDevice.
                CheckCommandStatus = MainPage.Functions.GetFeature(0, MouseDevice, 9);

                // Byte 1 of the status report is 176 when the page was accepted. Any other value
                // steps FwUpdateStatus back, so the next tick resends the same page. From status
                // Pages - 1 up, that is after the last two pages, the loop moves on without a resend.
                if (Convert.ToInt16(CheckCommandStatus[1]) != 176)
                {
                    if (FwUpdateStatus >= Pages - 1)
                    {
                        CheckCMDOK = true;
                    }
                    else
                    {
                        FwUpdateStatus--;
                        CheckCMDOK = true;
                    }
                    return;
                }
                else
                {
                    if (Convert.ToInt16(CheckCommandStatus[1]) == 176)
                    {
                        CheckCMDOK = true;
                    }
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stopping both timers keeps any further page, status or closing report from going out
            // after the window closes, whether or not the flash finished.
            if ((UpdateFirmwareTimer.IsEnabled == true) || (GetCommandStatus.IsEnabled == true))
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

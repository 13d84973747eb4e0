/*
 * Runs a firmware flash dialog for a mouse that sends a fixed 12 pages of 2048 bytes from the
 * VENTUSXPLUS resource. The Start button sends setup feature reports, loads the image and starts a
 * send timer. Each tick of that timer sends one 2053-byte page report on the HID path and then
 * hands over, through CheckCMDOK, to a 1.5 s status timer that reads the reply from the mouse
 * path. A reply of 176 in byte 1 releases the next page, and any other reply makes the same page
 * go out again. After the twelfth page, two more ticks send the closing command and end the dialog
 * as successful, while a window hook watches for device arrival messages.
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
    public partial class VENTUSXBLUE : Window
    {
        private byte[] FWVersion = new byte[] { };
        /// <summary>
        /// Page index 0 to 11 during the transfer, then 12 and 13 for the closing ticks; the send
        /// timer stops when it reaches 14.
        /// </summary>
        private byte FwUpdateStatus;
        /// <summary>
        /// Set at the step that sends the closing command; the close button returns it as the
        /// dialog result.
        /// </summary>
        private bool updateSuccess;
        /// <summary>
        /// Counts device arrivals that WndProc sees once the status is 14; it is set only when the
        /// window is created.
        /// </summary>
        byte C = 0;

        private void PathUIString()
        {
            MainPage.Functions.PathUIString(MainG.Children);
        }

        private bool VerifyEEPROM(byte Block)
        {
            byte[] EEPROM = MainPage.Functions.HIDSetFeature(new byte[] { 12, 0xC4, 19, Block, 0 }, MainPage.Define.HIDDevice, MainPage.Define.HIDDevice, 2053, 14, 0, 2053, 500);
            for (int i = (Block) * 2048; i < (2048 + (Block) * 2048); i++)
            {
                if (i < 0xF0 || i > 0xFF)
                {
                    if (i < 0x80 || i > 0x88)
                    {
                        if (Properties.Resources.VENTUSRDefault[i] != (byte)EEPROM[i + 4 - Block * 2048])
                        {
                            byte[] buffer = new byte[2053];
                            byte chksum = 0;
                            for (int j = 4; j < 2052; j++)
                            {
                                buffer[j] = (byte)Properties.Resources.VENTUSRDefault[j + (Block) * 2048 - 4];
                            }
                            buffer[0] = 14; //Command
                            buffer[1] = 0x00;
                            buffer[2] = (byte)(Block); //Block                                             
                            chksum = 0;
                            for (int j = 4; j < 2053; j++)
                            {
                                chksum = (byte)(chksum + buffer[j]);
                            }
                            if (Convert.ToInt16(chksum) != 0) { chksum = Convert.ToByte(255 - chksum + 1); }
                            buffer[3] = Convert.ToByte(chksum);
                            MainPage.Functions.SetFeature(new byte[] { 12, 0xC4, 19, Block, 1 }, MainPage.Define.HIDDevice, 9);
                            MainPage.Functions.HIDSetFeature(buffer, MainPage.Define.HIDDevice, MainPage.Define.HIDDevice, 9, 12, 1, 2053, 500);
                            break;

                        }

                    }
                }
            }
            return true;
        }

        private Point WindowMouseXY = new Point(0, 0);
        private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Sends pages while CheckCMDOK is true; between a send and its reply, its ticks do
        /// nothing.
        /// </summary>
        private DispatcherTimer UpdateFirmwareTimer = new DispatcherTimer();
        /// <summary>
        /// Reads one reply after each page send, 1.5 s after it starts.
        /// </summary>
        private DispatcherTimer GetCommandStatus = new DispatcherTimer();
        /// <summary>
        /// HIDDevice receives the page reports, and MouseDevice serves the reply reads and the
        /// closing command.
        /// </summary>
        private String HIDDevice = "", MouseDevice = "";
        byte[] databuffer = new byte[6];
        /// <summary>
        /// Replaced by the VENTUSXPLUS resource at Start, and only its first 12 * 2048 = 24576
        /// bytes are ever sent.
        /// </summary>
        byte[] FWFILE = new byte[32768];
        /// <summary>
        /// True lets the send timer build a page, a send clears it, and the status timer sets it
        /// again after one reply.
        /// </summary>
        bool CheckCMDOK = true;

        /// <summary>
        /// Wires both timers but starts neither; the device paths are kept for the page transfer.
        /// </summary>
        public VENTUSXBLUE(String HIDPath, String MousePath, String Message)
        {
            InitializeComponent();
            MessageT.Text = "NOTE:\n◎ Please connect the PelbeRex VENTUS X PLUS to the PC via the USB cable.";

            HIDDevice = HIDPath;
            MouseDevice = MousePath;

            PathUIString();
            UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            UpdateFirmwareTimer.Tick += UpdateFirmwareTimer_Tick;
            // One second plus 500 ms.
            GetCommandStatus.Interval = new TimeSpan(0, 0, 0, 1, 500);
            GetCommandStatus.Tick += GetCommandStatus_Tick;

        }

        /// <summary>
        /// Hooked in Window_Loaded. For WM_DEVICECHANGE with DBT_DEVICEARRIVAL, it counts arrivals
        /// only while FwUpdateStatus is 14, the value reached when the closing command has been
        /// sent, and sets DialogResult on the second. It never sets handled and always returns
        /// IntPtr.Zero, so the message still gets its default handling.
        /// </summary>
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
            // Marks the press as handled, so handlers further up the tree that skip handled events
            // ignore it.
            e.Handled = true;
        }

        private void MButtonEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover images for the button; MButtonLeave restores the OFF image.
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png", UriKind.Absolute), Color1);
        }
        private void MButtonLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png", UriKind.Absolute), Color1);
        }

        private void Start_Update_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Eleven setup reports go to MainPage.Define.MouseDevice in this order, before the
            // image is loaded. The 0x0C group comes first, then the 0x11 group, then the 0xC4
            // report.
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0xC, 0x01, (byte)0x0C, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x8C, 0x01, (byte)0x0C, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0xC, 0x02, (byte)0x0C, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x8C, 0x02, (byte)0x0C, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0xC, 0x03, (byte)0x0C, 0 }, MainPage.Define.MouseDevice, 9);


            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x0, 0x01, (byte)0x11, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x80, 0x01, (byte)0x11, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x0, 0x02, (byte)0x11, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x80, 0x02, (byte)0x11, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xDE, 0x0, 0x03, (byte)0x11, 0 }, MainPage.Define.MouseDevice, 9);
            MainPage.Functions.SetFeature(new byte[] { 0, 0xC4, 5, 0, 0 }, MainPage.Define.MouseDevice, 9);
            // Loaded after the setup reports; the page loop reads it from index 0.
            FWFILE = Properties.Resources.VENTUSXPLUS;

            // Each run starts again at page 0 with an empty progress bar.
            FwUpdateStatus = 0;
            Progress.Value = 0;
            UpdateFirmwareTimer.Start();
            // Disabled so a second press cannot restart the transfer while the timers run.
            Start_Update.IsEnabled = false;

        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // Kept for the drag-area test, and the window position is shared through
            // MainPage.Define.
            WindowMouseXY = Mouse.GetPosition(this);
            MainPage.Define.Top = this.Top;
            MainPage.Define.Left = this.Left;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // InvalidOperationException from DragMove, raised when the left button is already up,
            // is swallowed.
            try
            {
                // Only presses inside the 426 by 45 strip at the top left start a drag.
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
            // Only the label named CloseB gets the close images.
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
            // Setting DialogResult closes the dialog, with true only after the closing step ran.
            if (updateSuccess)
                DialogResult = true;
            else
                DialogResult = false;
        }



        private void UpdateFirmwareTimer_Tick(Object sender, EventArgs e)
        {
            if (CheckCMDOK == true)
            {
                // From status 12, the count after the twelfth page, polling stops and the status
                // steps on. On that tick 12 becomes 13 and nothing is sent. On the next tick 13
                // becomes 14, which sends the closing command to MouseDevice and ends the dialog
                // as successful.
                if (FwUpdateStatus >= 12)
                {
                    GetCommandStatus.Stop();
                    FwUpdateStatus++;
                    if (FwUpdateStatus == 14)
                    {
                        updateSuccess = true;
                        UpdateFirmwareTimer.Stop();
                        MainPage.Functions.SetFeature(new byte[] { 0, 0xC4, 1 }, MouseDevice, 9);
                        DialogResult = true;
                        
                    }
                }
                else
                {
                    // Progress over a fixed 12 pages: page 0 shows about 8.3 and page 11 shows
                    // 100.
                    Progress.Value = ((double)(FwUpdateStatus + 1) / (double)12) * 100;

                    // Bytes 0 to 3 are command 10, value 16, page number and checksum. Bytes 4 to
                    // 2051 carry the page, and byte 2052 stays 0.
                    byte[] buffer = new byte[2053];
                    byte chksum = 0;
                    // After the first page, the send tick comes every 1 ms, so the next page
                    // follows the reply read almost at once.
                    UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);
                    // Copies FWFILE from 2048 * page up to 2048 * (page + 1) - 1; page 11 copies
                    // bytes 22528 to 24575 into buffer indexes 4 to 2051.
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

                        // Byte arithmetic wraps, so this is the sum modulo 256.
                        chksum = (byte)(chksum + buffer[i]);

                    }
                    // Two's complement makes data plus checksum add up to 0 modulo 256; a sum of
                    // 0x01 gives 0xFF. A sum of 0 is skipped, because 256 would not fit in a byte
                    // and Convert.ToByte would throw.
                    if (Convert.ToInt16(chksum) != 0)
                    {
                        chksum = Convert.ToByte(255 - chksum + 1);

                    }
                    buffer[3] = Convert.ToByte(chksum);
                    MainPage.Functions.SetFeature(buffer, HIDDevice, 2053);
                    // The status is raised here, before the reply; a rejected reply lowers it back
                    // to this page.
                    GetCommandStatus.Start();
                    FwUpdateStatus++;
                    CheckCMDOK = false;
                }

            }
        }
        private void GetCommandStatus_Tick(Object sender, EventArgs e)
        {
            if (CheckCMDOK == false)
            {
                byte[] CheckCommandStatus;
                // Report 0 from MouseDevice, 9 bytes. After this read CheckCMDOK is true again, so
                // later ticks do nothing until the next send clears it.
                CheckCommandStatus = MainPage.Functions.GetFeature(0, MouseDevice, 9);
                if (Convert.ToInt16(CheckCommandStatus[1]) != 176)
                {
                    // Any reply other than 176 steps back to the page just sent, the last page
                    // included, so the next send tick resends it.
                    FwUpdateStatus--;
                    CheckCMDOK = true;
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
            // Stops both timers so no page, status or closing report goes out after the window has
            // closed.
            if ((UpdateFirmwareTimer.IsEnabled == true) || (GetCommandStatus.IsEnabled == true))
            {
                UpdateFirmwareTimer.Stop();
                GetCommandStatus.Stop();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Hooks WndProc into this window's message handling, which needs the window handle
            // that exists once the window is loaded.
            HwndSource win = HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            win.AddHook(new HwndSourceHook(WndProc));
        }
    }
}

namespace PritaTix.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// Level 10 M韌體更新: bootloader password as in MainWindow.CheckISPPASSWord, L10MFW image.
    /// </summary>
    public class L10M : ISPUpdate
    {
        public L10M(int VID, int PID, string fw)
            : base(VID, PID, fw, new byte[] { 0x00, 0x02, 0xAA, 0x55, 0x00, 0x20, 0x11, 0x10, 0x24 }, Properties.Resources.L10MFW)
        {
        }
    }
}

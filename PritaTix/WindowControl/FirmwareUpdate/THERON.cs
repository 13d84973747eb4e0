namespace PritaTix.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// THERON韌體更新: bootloader password as in MainWindow.CheckISPPASSWord, THERONFW image.
    /// Also opened for THERON Infrared.
    /// </summary>
    public class THERON : ISPUpdate
    {
        public THERON(int VID, int PID, string fw)
            : base(VID, PID, fw, new byte[] { 0x00, 0x02, 0xAA, 0x55, 0x00, 0x20, 0x11, 0x09, 0x28 }, Properties.Resources.THERONFW)
        {
        }
    }
}

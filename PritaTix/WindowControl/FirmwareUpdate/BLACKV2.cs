namespace PritaTix.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// BLACK V2韌體更新: bootloader password as in MainWindow.CheckISPPASSWord, BLACKV2FW image.
    /// Also opened for BLACK FP, which the bootloader cannot tell from V2.
    /// </summary>
    public class BLACKV2 : ISPUpdate
    {
        public BLACKV2(int VID, int PID, string fw)
            : base(VID, PID, fw, new byte[] { 0x00, 0x02, 0xAA, 0x55, 0x00, 0x20, 0x14, 0x04, 0x16 }, Properties.Resources.BLACKV2FW)
        {
        }
    }
}

namespace PritaTix.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// VENTUS韌體更新: bootloader password as in MainWindow.CheckISPPASSWord, VENTUSFW image.
    /// </summary>
    public class VENTUS : ISPUpdate
    {
        public VENTUS(int VID, int PID, string fw)
            : base(VID, PID, fw, new byte[] { 0x00, 0x02, 0xAA, 0x55, 0x00, 0x20, 0x14, 0x01, 0x20 }, Properties.Resources.VENTUSFW)
        {
        }
    }
}

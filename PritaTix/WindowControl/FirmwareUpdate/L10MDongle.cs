using Microsoft.Win32;

namespace PritaTix.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// Level 10 M Wireless接收器韌體更新: no bootloader password; the image follows the receiver
    /// type (WL10MDongleType, "2.4" or "5.8") that MainWindow.ShowWindow writes before opening it.
    /// </summary>
    public class L10MDongle : ISPUpdate
    {
        public L10MDongle(int VID, int PID, string fw)
            : base(VID, PID, fw, null, DongleFW())
        {
        }
        /// <summary>
        /// 依接收器種類選擇韌體; null (no update) when no type was stored.
        /// </summary>
        private static byte[] DongleFW()
        {
            RegistryKey DongleKey = Registry.CurrentUser.OpenSubKey("Software\\PelbeRex\\GAMING MOUSE\\Level 10 M Wireless");
            object DongleType = DongleKey == null ? null : DongleKey.GetValue("WL10MDongleType");
            if ("2.4".Equals(DongleType))
                return Properties.Resources.L10MDongle24FW;
            if ("5.8".Equals(DongleType))
                return Properties.Resources.L10MDongle58FW;
            return null;
        }
    }
}

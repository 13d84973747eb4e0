namespace PritaTix.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// Level 10 M Wireless滑鼠(pid_1008)韌體更新: the L10M58Mouse window and protocol with its own
    /// image.
    /// </summary>
    public class L10MMouse : L10M58Mouse
    {
        public L10MMouse(string HIDPath, string MousePath, string Message)
            : base(HIDPath, MousePath, Message)
        {
            MessageT.Text = Message;
        }
        protected override byte[] FWImage
        {
            get { return Properties.Resources.L10MMouseFW; }
        }
    }
}

namespace PritaTix.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// VENTUS Z韌體更新: the VENTUSXOP window and protocol with the VENTUS Z image.
    /// </summary>
    public class VENTUSZ : VENTUSXOP
    {
        public VENTUSZ(string HIDPath, string MousePath, string Message)
            : base(HIDPath, MousePath, Message)
        {
            MessageT.Text = Message;
        }
        protected override byte[] FWImage
        {
            get { return Properties.Resources.VENTUSZFW; }
        }
    }
}

namespace PritaTix.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// VENTUS X韌體更新: the VENTUSXOP window and protocol with the VENTUS X image.
    /// </summary>
    public class VENTUSX : VENTUSXOP
    {
        public VENTUSX(string HIDPath, string MousePath, string Message)
            : base(HIDPath, MousePath, Message)
        {
            MessageT.Text = Message;
        }
        protected override byte[] FWImage
        {
            get { return Properties.Resources.VENTUSXFW; }
        }
    }
}

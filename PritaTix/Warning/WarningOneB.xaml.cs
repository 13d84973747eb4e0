using System.ComponentModel;
using System.Windows;

namespace PritaTix.Warning
{
    /// <summary>
    /// 提示視窗 with one button: OK gives true; the close box and Alt-F4 give false.
    /// </summary>
    public partial class WarningOneB : Window
    {
        public WarningOneB(string Title, string Message)
        {
            InitializeComponent();
            TitleT.Text = Title;
            MessageT.Text = Message;
            Functions.PathUIString(MainG.Children);
            this.Title = TitleT.Text;
        }

        private void OKB_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Callers read DialogResult.Value, so closing without OK answers false.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (DialogResult == null)
            {
                DialogResult = false;
            }
        }
    }
}

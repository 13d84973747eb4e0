using System.ComponentModel;
using System.Windows;

namespace PritaTix.Warning
{
    /// <summary>
    /// 確認視窗: OK gives true; Cancel, Esc, the close box and Alt-F4 give false.
    /// </summary>
    public partial class Warning : Window
    {
        public Warning(string Title, string Message)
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

        private void CancelB_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Callers read DialogResult.Value, so any other way of closing answers false.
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

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PritaTix.WindowControl
{
    /// <summary>
    /// MacroCount.xaml 的互動邏輯: asks how many times a macro repeats (1-255). OK stores it in
    /// Define.RepeatCount, which the button window then writes into the macro.
    /// </summary>
    public partial class MacroCount : Window
    {
        private Point WindowMouseXY = new Point(0, 0);
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));

        public MacroCount()
        {
            InitializeComponent();
            MainPage.Functions.PathUIString(MainG.Children);
            CountBox.Text = MainPage.Define.RepeatCount.ToString();
        }

        private void CountBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // OK only for a count of 1 to 255; VENTUS X and VENTUS X PLUS store the count minus 1.
            byte Count;
            OKB.IsEnabled = byte.TryParse(CountBox.Text, out Count) && Count > 0;
        }

        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MainPage.Define.RepeatCount = byte.Parse(CountBox.Text);
            DialogResult = true;
        }

        private void CancelB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
        }

        void MButtonEnter(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonON.png", UriKind.Absolute), Color1);
        }

        void MButtonLeave(object sender, MouseEventArgs e)
        {
            MainPage.LabelSet.BackGround((Label)sender, new Uri("pack://application:,,,/Resources/VENTUSX/MButtonOFF.png", UriKind.Absolute), Color1);
        }

        /// <summary>
        /// Marking the press handled keeps it from bubbling up to the window's drag handler.
        /// </summary>
        void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Four button windows open this dialog without an Owner; CenterOwner then places it
            // nowhere in particular, so it is centred on the screen.
            if (Owner == null)
            {
                Left = SystemParameters.WorkArea.Left + (SystemParameters.WorkArea.Width - ActualWidth) / 2;
                Top = SystemParameters.WorkArea.Top + (SystemParameters.WorkArea.Height - ActualHeight) / 2;
            }
            CountBox.Focus();
            CountBox.SelectAll();
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //因為是無邊框視窗，所以呼叫DragMove達到拖移視窗的目的 (top strip only)
                if (WindowMouseXY.Y < 35)
                    DragMove();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}

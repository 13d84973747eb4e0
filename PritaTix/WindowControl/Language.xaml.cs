/*
 * Lets the user pick a language from a list. The constructor translates the dialog's own labels
 * and preselects the current entry. OK turns the selected row into a Windows language id through
 * LanguageID, passes it to Language.LanguageSelect and closes with DialogResult true. Cancel
 * closes with false and changes nothing. The window has no border, so it is dragged by its top
 * strip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PritaTix.WindowControl
{
    /// <summary>
    /// Language.xaml 的互動邏輯: 語系選擇. OK switches the program's language; the main window then
    /// reads the new list index back with Functions.LanNumberReturn() and re-translates itself.
    /// </summary>
    public partial class Language : Window
    {
        private Point WindowMouseXY = new Point(0, 0);
        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Windows language ids in the order of the list (the main windows' Lan_SelectionChanged).
        /// </summary>
        private static readonly int[] LanguageID = { 1033, 1049, 1031, 1036, 3082, 1029, 1045, 1054, 1055, 2070, 1028, 2052, 1041, 1042 };

        public Language()
        {
            InitializeComponent();
            MainPage.Functions.PathUIString(MainG.Children);
            // The index selects the row of the current language, so the list rows must be in the
            // same order as LanguageID.
            Lan.SelectedIndex = MainPage.Functions.LanNumberReturn();
        }

        private void OKB_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With no row selected (index -1), the language stays as it was and the dialog still
            // returns true. Otherwise the row index picks the id: row 1 gives 1049.
            if (Lan.SelectedIndex >= 0)
                MainPage.Language.LanguageSelect(LanguageID[Lan.SelectedIndex], false);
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

        void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = Mouse.GetPosition(this);
        }

        /// <summary>
        /// WindowMouseXY comes from the last MouseMove, so a press before any move tests the
        /// starting (0, 0) and drags. DragMove throws InvalidOperationException when the left
        /// button is no longer down, and that is ignored.
        /// </summary>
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

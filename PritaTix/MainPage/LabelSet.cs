using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PritaTix.MainPage
{
    public static class LabelSet
    {
        /// <summary>
        /// 設定背景圖: an Image shows the picture as its Source; a control, panel or window gets it
        /// as its Background. A given brush becomes the control's Foreground (文字顏色).
        /// </summary>
        public static void BackGround(FrameworkElement target, Uri image, Brush foreground = null)
        {
            BitmapImage picture = new BitmapImage(image);
            if (target is Image)
            {
                ((Image)target).Source = picture;
            }
            else if (target is Control)
            {
                ((Control)target).Background = new ImageBrush(picture);
            }
            else if (target is Panel)
            {
                ((Panel)target).Background = new ImageBrush(picture);
            }
            if (foreground != null && target is Control)
            {
                ((Control)target).Foreground = foreground;
            }
        }
    }
}

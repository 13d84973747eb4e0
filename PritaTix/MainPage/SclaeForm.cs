using System;
using System.Drawing;
using System.Windows.Media;

namespace PritaTix.MainPage
{
    public static class SclaeForm
    {
        /// <summary>
        /// 螢幕縮放: the display scale, M11 = DpiX / 96 and M22 = DpiY / 96.
        /// </summary>
        public static Matrix Scale()
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                return new Matrix(g.DpiX / 96.0, 0, 0, g.DpiY / 96.0, 0, 0);
            }
        }
    }
}

// Stand-in for an outside program that PritaTix only starts (the PLUS+ program, and the
// fingerprint manager of the BLACK FP, which builds this same file under its own name). Neither
// is part of these sources: this one opens a plain window with its own name and exits when the
// window is closed.
using System;
using System.Windows.Forms;

namespace PelbeRexStandIn
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Form() { Text = Application.ProductName });
        }
    }
}

/*
 * Starts the application by running frm_Main as its main form on a single-threaded apartment
 * thread.
 */
using System;
using System.Windows.Forms;

namespace imap_client_app
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new frm_Main());
        }
    }
}

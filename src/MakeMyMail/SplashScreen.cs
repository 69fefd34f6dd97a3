using System;
using System.Threading;
using System.Windows.Forms;

namespace MakeMyMail
{
    public class SplashScreen
    {
        private Thread splashScreenThread;
        private Form splashScreenForm;
        
        public void ShowSplashScreen()
        {
            // The form runs its own message loop on this thread, so ShowDialog does not block the
            // caller.
            splashScreenThread = new Thread(new ThreadStart(this.start));
            splashScreenThread.Start();
        }


        /*!
        * \method StopSplashScreen
        * \brief Closes the splash screen form
        * \param 
        * \return void
        * \exception 
        */
        public void StopSplashScreen(Object state)
        {
            // Returns if the splash was never started or is already stopped, so the click handler
            // and both timers may all call this.
            if (splashScreenThread == null)
                return;
            if (splashScreenForm == null)
                return;
            try
            {
                // The form belongs to the splash thread, so Close is marshalled there with Invoke. It
                // ends ShowDialog there, which keeps the other forms disabled while it runs.
                splashScreenForm.Invoke(new MethodInvoker(splashScreenForm.Close));
            }
            catch (Exception ee)
            {

                MessageBox.Show(ee.Message);
            }
            splashScreenThread = null;
            splashScreenForm = null;
        }

        /*!
        * \method start
        * \brief Starts the splashscreen form
        * \param 
        * \return void
        * \exception 
        */
        private void start()
        {

            splashScreenForm = new SplashScreen_dlg(this);
            splashScreenForm.ShowDialog();
            // This runs only after ShowDialog has returned on this thread.
            RunAt(3.00);
        }


        public void RunAt(double seconds)
        {

            TimeSpan time = DateTime.Now.AddSeconds(seconds) - DateTime.Now;



            if (time < TimeSpan.Zero) time = TimeSpan.Zero;

            System.Threading.TimerCallback dlg = new System.Threading.TimerCallback(StopSplashScreen);

            new System.Threading.Timer(dlg, null, time, new TimeSpan(-1));



        }
    }
}

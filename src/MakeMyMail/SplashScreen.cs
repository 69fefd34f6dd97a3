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
            // The form runs its own message loop on this thread, so Application.Run does not block
            // the caller.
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
                // ends the form's message loop there.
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
            // A message loop of its own, not ShowDialog: under Mono a modal dialog disables the
            // forms of the other threads too.
            Application.Run(splashScreenForm);
            // This runs only after Application.Run has returned on this thread.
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

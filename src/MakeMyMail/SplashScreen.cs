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
            // The form is shown on the caller's thread, without a loop of its own, so this does not
            // block the caller. Under Mono forms on a second thread race the main window's
            // message loop and crash the program.
            splashScreenThread = Thread.CurrentThread;
            start();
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
            // The click and the timer may get here at once: only the one that takes the form
            // closes it.
            Form form = Interlocked.Exchange(ref splashScreenForm, null);
            if (form == null)
                return;
            try
            {
                // The timers call this on pool threads, so Close is marshalled to the form's thread
                // with Invoke.
                form.Invoke(new MethodInvoker(form.Close));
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
            splashScreenForm.Show();
        }


        public void RunAt(double seconds)
        {

            TimeSpan time = DateTime.Now.AddSeconds(seconds) - DateTime.Now;



            if (time < TimeSpan.Zero) time = TimeSpan.Zero;

            System.Threading.TimerCallback callback = new System.Threading.TimerCallback(StopSplashScreen);

            new System.Threading.Timer(callback, null, time, System.Threading.Timeout.InfiniteTimeSpan);



        }
    }
}

/*
 * A borderless, topmost form showing one image, which closes through SplashScreen.StopSplashScreen
 * either on a click or after a two-second timer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MakeMyMail
{
    public class SplashScreen_dlg : Form
    {
        //Designervariablen
        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox1;

        //Dispose-Methode
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Komponentendesigner
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen_dlg));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            //
            // pictureBox1
            //
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(12, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(605, 339);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.UseWaitCursor = true;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            //
            // SplashScreen_dlg
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(119)))), ((int)(((byte)(116)))));
            this.ClientSize = new System.Drawing.Size(620, 355);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashScreen_dlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashScreenForm";
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(119)))), ((int)(((byte)(116)))));
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private SplashScreen splash;
        // Keeps the timer of RunAt referenced until it has fired, so a garbage collection does not
        // drop it.
        private System.Threading.Timer timer;

        //Konstruktoren

        public SplashScreen_dlg(SplashScreen sp)
        {
            InitializeComponent(); //Initialisieren des Komponentendesigners
            splash = sp;
            // Starts the one-shot timer. After 2 seconds closing runs on a thread-pool thread.
            RunAt(2.00);
        }

        //Ereignishandler

        //Schliessen  
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            splash.StopSplashScreen(sender);
            // StopSplashScreen closes the form through Invoke, and this Close follows on the UI
            // thread.
            Close();
        }

        public void RunAt(double seconds)
        {
            // Equals the given seconds, apart from the gap between the two clock reads. A negative
            // span is clamped to zero.
            TimeSpan time = DateTime.Now.AddSeconds(seconds) - DateTime.Now;
            if (time < TimeSpan.Zero) time = TimeSpan.Zero;
            System.Threading.TimerCallback callback = new System.Threading.TimerCallback(closing);
            // Timeout.InfiniteTimeSpan as the period makes the timer fire once only.
            timer = new System.Threading.Timer(callback, null, time, System.Threading.Timeout.InfiniteTimeSpan);
        }

        public void closing(Object state)
        {
            splash.StopSplashScreen(state);
        }
    }
}

namespace com.dorveren.ControlRemote
{
    public class SplashForm : System.Windows.Forms.Form
	{
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// Both timers are stopped here as well, so their ticks cannot reach a form that is
			// already disposed.
			stopTimer(fadeTimer);
			stopTimer(showTimer);
			base.Dispose(disposing);
		}

		// Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
			SuspendLayout();
			AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackgroundImage = com.dorveren.ControlRemote.Properties.Resources.splash;
			BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			ClientSize = new System.Drawing.Size(367, 133);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			Name = "SplashForm";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "ControlRemote";
			TopMost = true;
			TransparencyKey = System.Drawing.SystemColors.Control;
			Load += frmSplash_Load;
			ResumeLayout(false);

		}

		private readonly System.Windows.Forms.Timer fadeTimer = new System.Windows.Forms.Timer();
		private readonly System.Windows.Forms.Timer showTimer = new System.Windows.Forms.Timer();
		private int showtimeout = 500;
		private int timeout = 500;

		private long hidetime = 0L;
		public SplashForm()
		{

			//Required by Windows Form Designer
			InitializeComponent();
		}

		private void frmSplash_Load(object sender, System.EventArgs e)
		{
			// The form starts almost transparent so that the fade begins from low opacity.
			Opacity = 0.1;
			fadeTimer.Interval = 100;
			fadeTimer.Tick += fadeTimer_Tick;
			showTimer.Interval = 100;
			showTimer.Tick += showTimer_Tick;
			startTimer(fadeTimer);
		}

		private void fadeTimer_Tick(object sender, System.EventArgs e)
		{
			if (Opacity < 1.0)
			{
				// Each 100 ms tick adds 100/500 = 0.2, so opacity climbs 0.1, 0.3, 0.5, 0.7, 0.9,
				// 1.0 in about half a second.
				Opacity = Opacity + 100.0 / timeout;
			}
			else
			{
				stopTimer(fadeTimer);
				showTimer.Enabled = true;
				// The splash closes about 500 ms after it becomes fully opaque.
				hidetime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond + showtimeout;
			}
		}

		private void showTimer_Tick(object sender, System.EventArgs e)
		{
			long now = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
			if (now >= hidetime)
			{
				stopTimer(showTimer);
				// Disposing closes the form and also runs the timer cleanup in Dispose.
				Dispose();
			}
		}

		public void stopTimer(System.Windows.Forms.Timer t)
		{
			t.Enabled = false;
			t.Dispose();
		}

		public void startTimer(System.Windows.Forms.Timer t)
		{
			t.Enabled = true;
		}
	}
}

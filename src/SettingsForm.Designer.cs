using System;
using System.Windows.Forms;

namespace com.dorveren.ControlRemote
{
	public class SettingsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckedListBox chklstSetts;
		private System.Windows.Forms.PictureBox pbLogo;
		private System.Windows.Forms.PictureBox pbDonate;
		private System.Windows.Forms.Label CopyrightLabel;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cboLogging;
		
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboLogType;
		private System.Windows.Forms.CheckBox chkShowMessage;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox PopupThemeDropDown;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chklstSetts = new System.Windows.Forms.CheckedListBox();
			this.pbLogo = new System.Windows.Forms.PictureBox();
			this.pbDonate = new System.Windows.Forms.PictureBox();
			this.CopyrightLabel = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chkShowMessage = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cboLogType = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cboLogging = new System.Windows.Forms.ComboBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.PopupThemeDropDown = new System.Windows.Forms.ComboBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbDonate)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new System.Drawing.Point(400, 284);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(13, 13);
			this.lblVersion.TabIndex = 19;
			this.lblVersion.Text = "v";
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(400, 271);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(77, 13);
			this.lblName.TabIndex = 17;
			this.lblName.Text = "ControlRemote";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chklstSetts);
			this.groupBox1.Location = new System.Drawing.Point(3, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(337, 329);
			this.groupBox1.TabIndex = 18;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Settings";
			// 
			// chklstSetts
			// 
			this.chklstSetts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.chklstSetts.CheckOnClick = true;
			this.chklstSetts.FormattingEnabled = true;
			this.chklstSetts.Location = new System.Drawing.Point(3, 19);
			this.chklstSetts.Name = "chklstSetts";
			this.chklstSetts.ScrollAlwaysVisible = true;
			this.chklstSetts.Size = new System.Drawing.Size(325, 302);
			this.chklstSetts.TabIndex = 1;
			this.chklstSetts.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ChklstSettsItemCheck);
			// 
			// pbLogo
			// 
			this.pbLogo.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbLogo.Image = global::com.dorveren.ControlRemote.Properties.Resources.AppIcon;
			this.pbLogo.Location = new System.Drawing.Point(346, 237);
			this.pbLogo.Name = "pbLogo";
			this.pbLogo.Size = new System.Drawing.Size(48, 48);
			this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbLogo.TabIndex = 15;
			this.pbLogo.TabStop = false;
			this.pbLogo.Click += new System.EventHandler(this.PbLogoClick);
			// 
			// pbDonate
			// 
			this.pbDonate.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbDonate.Image = global::com.dorveren.ControlRemote.Properties.Resources.donate;
			this.pbDonate.Location = new System.Drawing.Point(401, 237);
			this.pbDonate.Name = "pbDonate";
			this.pbDonate.Size = new System.Drawing.Size(86, 31);
			this.pbDonate.TabIndex = 20;
			this.pbDonate.TabStop = false;
			this.pbDonate.Click += new System.EventHandler(this.PbDonateClick);
			// 
			// CopyrightLabel
			// 
			this.CopyrightLabel.AutoSize = true;
			this.CopyrightLabel.Location = new System.Drawing.Point(343, 316);
			this.CopyrightLabel.Name = "CopyrightLabel";
			this.CopyrightLabel.Size = new System.Drawing.Size(97, 13);
			this.CopyrightLabel.TabIndex = 16;
			this.CopyrightLabel.Text = "© Jane Developer";
			// 
			// groupBox2
			// 
			this.groupBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.groupBox2.Controls.Add(this.chkShowMessage);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.cboLogType);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.cboLogging);
			this.groupBox2.Location = new System.Drawing.Point(337, 4);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(203, 122);
			this.groupBox2.TabIndex = 21;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Logging";
			// 
			// chkShowMessage
			// 
			this.chkShowMessage.AutoSize = true;
			this.chkShowMessage.Location = new System.Drawing.Point(6, 100);
			this.chkShowMessage.Name = "chkShowMessage";
			this.chkShowMessage.Size = new System.Drawing.Size(111, 17);
			this.chkShowMessage.TabIndex = 18;
			this.chkShowMessage.Text = "Notify me of errors";
			this.chkShowMessage.UseVisualStyleBackColor = true;
			this.chkShowMessage.CheckedChanged += new System.EventHandler(this.ChkShowMessageCheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(6, 55);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(31, 13);
			this.label1.TabIndex = 17;
			this.label1.Text = "Type";
			// 
			// cboLogType
			// 
			this.cboLogType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLogType.FormattingEnabled = true;
			this.cboLogType.Items.AddRange(new object[] {
									"None",
									"Event",
									"File"});
			this.cboLogType.Location = new System.Drawing.Point(6, 72);
			this.cboLogType.Name = "cboLogType";
			this.cboLogType.Size = new System.Drawing.Size(184, 21);
			this.cboLogType.TabIndex = 16;
			this.cboLogType.SelectedIndexChanged += new System.EventHandler(this.CboLogTypeSelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(6, 15);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(33, 13);
			this.label3.TabIndex = 15;
			this.label3.Text = "Level";
			// 
			// cboLogging
			// 
			this.cboLogging.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLogging.FormattingEnabled = true;
			this.cboLogging.Items.AddRange(new object[] {
									"OFF",
									"DEBUG",
									"INFO",
									"WARN",
									"ERROR",
									"ALL"});
			this.cboLogging.Location = new System.Drawing.Point(6, 32);
			this.cboLogging.Name = "cboLogging";
			this.cboLogging.Size = new System.Drawing.Size(184, 21);
			this.cboLogging.TabIndex = 14;
			this.cboLogging.SelectedIndexChanged += new System.EventHandler(this.CboLoggingSelectedIndexChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.Controls.Add(this.PopupThemeDropDown);
			this.groupBox3.Location = new System.Drawing.Point(337, 133);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(203, 78);
			this.groupBox3.TabIndex = 22;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Visual";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(8, 21);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(91, 13);
			this.label2.TabIndex = 18;
			this.label2.Text = "Notify popup style";
			// 
			// PopupThemeDropDown
			// 
			this.PopupThemeDropDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PopupThemeDropDown.FormattingEnabled = true;
			this.PopupThemeDropDown.Location = new System.Drawing.Point(9, 39);
			this.PopupThemeDropDown.Name = "PopupThemeDropDown";
			this.PopupThemeDropDown.Size = new System.Drawing.Size(181, 21);
			this.PopupThemeDropDown.TabIndex = 0;
			this.PopupThemeDropDown.SelectedIndexChanged += new System.EventHandler(this.PopupThemeDropDownSelectedIndexChanged);
			// 
			// SettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(543, 337);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pbLogo);
			this.Controls.Add(this.pbDonate);
			this.Controls.Add(this.CopyrightLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "SettingsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ControlRemote - Settings";
			this.Load += new System.EventHandler(this.FrmSettingsLoad);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbDonate)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private const string SETT_AUTOLOAD = "Autoload at log on";
		private const string SETT_ENABLED = "Enabled at startup";
		private const string SETT_IGNOREUNKNOWN = "Ignore key \"Unknown\"";
		private const string SETT_SHOWSPLASH = "Show splash screen";
		private const string SETT_DESKTOPSHORTCUT = "Desktop shortcut";
		private const string SETT_MOUSELOCKICON = "MouseLock icon";
		private const string SETT_SMOOTHMOUSE = "Smooth mouse";
		private const string SETT_MCESTANDBY_FIX = "MCE Standby fix";
		private const string SETT_MSGONERROR = "Alert on logged error";
		private const string SETT_SHOW_NOTIFYMESSAGE = "Display notify popup for caught event";
		private const string SETT_SHOW_DEBUGMENU = "Display debug options in menu";
		private const string SETT_UPDATE_OLD_XML = "Update pre v1.8 config files when loaded";
		private const string SETT_RESET_STARTUPLOGGING = "Re-enable start up logging for next run";
		private const string SETT_USE_NATIVESHELLEXECUTE = "Use native ShellExecute for starting external apps";
		
		public SettingsForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			//
			// Fill checkbox list with setting names
			//
			this.chklstSetts.Items.AddRange(new object[] {
								SETT_AUTOLOAD,
								SETT_ENABLED,
								SETT_SHOWSPLASH,
								SETT_DESKTOPSHORTCUT,
								SETT_MOUSELOCKICON,
								SETT_SMOOTHMOUSE,
								SETT_IGNOREUNKNOWN,
								SETT_MCESTANDBY_FIX,
								SETT_MSGONERROR,
								SETT_SHOW_NOTIFYMESSAGE,
								SETT_UPDATE_OLD_XML,
								SETT_SHOW_DEBUGMENU,
								SETT_RESET_STARTUPLOGGING,
								SETT_USE_NATIVESHELLEXECUTE
							});
		}
		void FrmSettingsLoad(object sender, EventArgs e)
		{
			SetGui();
		}
		
		void SetGui()
		{
			//
			// Title and version
			//
			this.lblName.Text = System.Windows.Forms.Application.ProductName;
			this.lblVersion.Text = " v" + System.Windows.Forms.Application.ProductVersion + string.Format(" ({0})", (System.IntPtr.Size == 8) ? "x64" : "x86");
			string strCopyright = @"© Jane Developer";
			object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
			if (attributes.Length > 0) {
				strCopyright = ((System.Reflection.AssemblyCopyrightAttribute)attributes[0]).Copyright;
			}
			this.CopyrightLabel.Text = strCopyright;
			
			//
			// Load settings
			//
			SetCheckboxes();

			#region Logging settings

			this.cboLogging.Text = ControlRemote.Properties.Settings.Default.Logging;

			string logTypeStr = null;
			try
			{
				logTypeStr = Program.Log.GetLogTypeString(ControlRemote.Properties.Settings.Default.LogType);
			}
			catch (Exception)
			{
				ControlRemote.Properties.Settings.Default.LogType = (int)NonGui.Logger.LogTypeEnum.Event;
				ControlRemote.Properties.Settings.Default.Save();

				logTypeStr = Program.Log.GetLogTypeString(ControlRemote.Properties.Settings.Default.LogType);
			}
			this.cboLogType.Text = logTypeStr;
			#endregion
			
			#region Visual
			PopupThemeDropDown.Items.Add(@"PopUpBlue");
			PopupThemeDropDown.Items.Add(@"PopUpBlack");
			PopupThemeDropDown.Text = ControlRemote.Properties.Settings.Default.PopupTheme;
			#endregion
		}
		
	
		void CboLoggingSelectedIndexChanged(object sender, EventArgs e)
		{
			Program.Log.SetLogLevelByName(this.cboLogging.Text);
			ControlRemote.Properties.Settings.Default.Logging = Program.Log.GetLogLevelName();
			Program.SaveSettings();
		}
		void CboLogTypeSelectedIndexChanged(object sender, EventArgs e)
		{
			NonGui.Logger.LogTypeEnum logType = Program.Log.GetLogTypeByName(this.cboLogType.Text);
			Program.Log.LogType = logType;

			ControlRemote.Properties.Settings.Default.LogType = (int)Program.Log.LogType;
			Program.SaveSettings();

			this.cboLogType.Text = Program.Log.GetLogTypeString();
		}
		void ChkShowMessageCheckedChanged(object sender, EventArgs e)
		{
			ControlRemote.Properties.Settings.Default.NotifyOnError = ((CheckBox)sender).Checked;
			Program.Log.MessageBoxOnError = ControlRemote.Properties.Settings.Default.NotifyOnError;
			Program.SaveSettings();
		}
		
		void PopupThemeDropDownSelectedIndexChanged(object sender, EventArgs e)
		{
			ControlRemote.Properties.Settings.Default.PopupTheme = PopupThemeDropDown.Text;
			Program.SaveSettings();
		}
		
		void PbLogoClick(object sender, EventArgs e)
		{
			NonGui.Macros.LaunchUrl(@"http://www.project-home.example/projects/cr/");
		}
		void PbDonateClick(object sender, EventArgs e)
		{
			NonGui.Macros.LaunchUrl(@"https://www.paypal.com/cgi-bin/webscr?cmd=_xclick&business=donations%40mail%2eexample&item_name=ControlRemote%20MCE%20Remote%20Customization%20Tool&item_number=cr1&no_shipping=0&no_note=1&tax=0&currency_code=EUR&bn=PP%2dDonationsBF&charset=UTF%2d8");
		}
		
		void ChklstSettsItemCheck(object sender, ItemCheckEventArgs e)
		{
			bool newValue = e.NewValue == System.Windows.Forms.CheckState.Checked;
			
			string label = this.chklstSetts.Items[e.Index].ToString();
			switch (label)
			{
				case SETT_AUTOLOAD:
					ControlRemote.Properties.Settings.Default.LoadAtStartUp = newValue;
					break;
				case SETT_ENABLED:
					ControlRemote.Properties.Settings.Default.StartEnabled = newValue;
					break;
				case SETT_IGNOREUNKNOWN:
					ControlRemote.Properties.Settings.Default.IgnoreUnknownKey = newValue;
					break;
				case SETT_SHOWSPLASH:
					ControlRemote.Properties.Settings.Default.ShowSplash = newValue;
					break;
				case SETT_DESKTOPSHORTCUT:
					ControlRemote.Properties.Settings.Default.DesktopShortcut = newValue;
					break;
				case SETT_MOUSELOCKICON:
					ControlRemote.Properties.Settings.Default.CustomIcon = newValue;
					break;
				case SETT_SMOOTHMOUSE:
					ControlRemote.Properties.Settings.Default.SmoothMouse = newValue;
					break;
				case SETT_MCESTANDBY_FIX:
					ControlRemote.Properties.Settings.Default.MCEStandByFix = newValue;
					break;
				case SETT_MSGONERROR:
					ControlRemote.Properties.Settings.Default.MsgBoxOnLoggedError = newValue;
					break;
				case SETT_SHOW_NOTIFYMESSAGE:
					ControlRemote.Properties.Settings.Default.ShowNotifyMessage = newValue;
					break;
				case SETT_UPDATE_OLD_XML:
					ControlRemote.Properties.Settings.Default.UpdateOldXML = newValue;
					break;
				case SETT_SHOW_DEBUGMENU:
					ControlRemote.Properties.Settings.Default.ShowDebugMenu = newValue;
					break;
				case SETT_RESET_STARTUPLOGGING:
					ControlRemote.Properties.Settings.Default.StartupLogging = newValue;
					break;
				case SETT_USE_NATIVESHELLEXECUTE:
					ControlRemote.Properties.Settings.Default.UseNativeShellExecute = newValue;
					break;
			}
			
			Program.SaveSettings();
		}
		
		void SetCheckboxes()
		{
			for (int i = 0; i < this.chklstSetts.Items.Count; i++)
			{
				string label = this.chklstSetts.Items[i].ToString();
				switch (label)
				{
					case SETT_AUTOLOAD:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.LoadAtStartUp);
						break;
					case SETT_ENABLED:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.StartEnabled);
						break;
					case SETT_IGNOREUNKNOWN:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.IgnoreUnknownKey);
						break;
					case SETT_SHOWSPLASH:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.ShowSplash);
						break;
					case SETT_DESKTOPSHORTCUT:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.DesktopShortcut);
						break;
					case SETT_MOUSELOCKICON:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.CustomIcon);
						break;
					case SETT_SMOOTHMOUSE:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.SmoothMouse);
						break;
					case SETT_MCESTANDBY_FIX:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.MCEStandByFix);
						break;
					case SETT_MSGONERROR:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.MsgBoxOnLoggedError);
						break;
					case SETT_SHOW_NOTIFYMESSAGE:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.ShowNotifyMessage);
						break;
					case SETT_UPDATE_OLD_XML:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.UpdateOldXML);
						break;
					case SETT_SHOW_DEBUGMENU:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.ShowDebugMenu);
						break;
					case SETT_RESET_STARTUPLOGGING:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.StartupLogging);
						break;
					case SETT_USE_NATIVESHELLEXECUTE:
						this.chklstSetts.SetItemChecked(i, ControlRemote.Properties.Settings.Default.UseNativeShellExecute);
						break;
				}
				this.chkShowMessage.Checked = ControlRemote.Properties.Settings.Default.NotifyOnError;
			}
		}
	}
}

/*
 * Lists each button press that the given remote device reports. The constructor subscribes to the
 * device's OnButtonPressed event, each event adds one line and scrolls to it, and Dispose removes
 * the subscription again.
 */
using System;
using System.Windows.Forms;

using com.dorveren.ControlRemote.NonGui;

namespace com.dorveren.ControlRemote
{
    /// <summary>
    /// Lists each button the remote reports while the form is open.
    /// </summary>
    public class ButtonTestForm : Form
    {
        private readonly AbstractRemoteControlDevice _remote;
        private System.ComponentModel.IContainer components = null;
        private Label lblInfo;
        private ListBox lstButtons;

        public ButtonTestForm(AbstractRemoteControlDevice remote)
        {
            InitializeComponent();
            _remote = remote;
            // A null device is allowed; the form then opens but never lists anything.
            if (_remote != null)
            {
                _remote.OnButtonPressed += Remote_OnButtonPressed;
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lstButtons = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Padding = new System.Windows.Forms.Padding(3);
            this.lblInfo.Size = new System.Drawing.Size(360, 40);
            this.lblInfo.TabIndex = 1;
            this.lblInfo.Text = "Press buttons on the remote. Actions are off while this window is open.";
            // 
            // lstButtons
            // 
            this.lstButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstButtons.IntegralHeight = false;
            this.lstButtons.Name = "lstButtons";
            this.lstButtons.TabIndex = 0;
            // 
            // ButtonTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 300);
            this.Controls.Add(this.lstButtons);
            this.Controls.Add(this.lblInfo);
            this.Name = "ButtonTestForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ControlRemote - Button test";
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_remote != null)
                {
                    // Unsubscribing keeps the device's event from holding on to this form and from
                    // writing into a list that has already been disposed.
                    _remote.OnButtonPressed -= Remote_OnButtonPressed;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void Remote_OnButtonPressed(object sender, RemoteControlEventArgs e)
        {
            // A Play press that came from message 0x319 gives "Play  (msg 0x0319)", with the
            // message number in hex padded to four digits.
            lstButtons.Items.Add(String.Format("{0}  (msg 0x{1:X4})", e.Button, e.message.Msg));
            // Setting TopIndex to the last item keeps the newest press in view.
            lstButtons.TopIndex = lstButtons.Items.Count - 1;
        }
    }
}

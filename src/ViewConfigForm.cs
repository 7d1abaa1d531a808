/*
 * Shows the button configuration file named in the settings in a read-only, unwrapped monospace
 * box. The file is read when the form loads and again each time RefreshView is called.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace com.dorveren.ControlRemote
{
    /// <summary>
    /// Read-only view of the configuration file that is currently loaded.
    /// </summary>
    public class ViewConfigForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox txtConfig;

        public ViewConfigForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtConfig = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtConfig
            // 
            this.txtConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtConfig.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.txtConfig.Multiline = true;
            this.txtConfig.Name = "txtConfig";
            this.txtConfig.ReadOnly = true;
            this.txtConfig.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtConfig.TabIndex = 0;
            this.txtConfig.WordWrap = false;
            // 
            // ViewConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.txtConfig);
            this.Name = "ViewConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ControlRemote - View config";
            this.Load += new System.EventHandler(this.ViewConfigForm_Load);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ViewConfigForm_Load(object sender, EventArgs e)
        {
            RefreshView();
        }

        /// <summary>
        /// Reads the configuration file again; if it cannot be read, the error is shown instead.
        /// </summary>
        public void RefreshView()
        {
            string fileName = Properties.Settings.Default.ButtonConfig;
            // The directory and the file name are joined as plain strings, so MainForm.configDir
            // must end with a path separator.
            string path = MainForm.configDir + fileName;
            this.Text = "ControlRemote - View config - " + Path.GetFileName(fileName);
            try
            {
                txtConfig.Text = File.ReadAllText(path);
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing or locked file, puts its message in the box
                // instead of the file text.
                txtConfig.Text = ex.Message;
            }
            // An empty selection at position 0 leaves no text highlighted.
            txtConfig.Select(0, 0);
        }
    }
}

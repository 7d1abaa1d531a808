/*
 * Asks the user for one line of text in a modal dialog and reports whether they confirmed it and
 * what they typed. Show fills a private form, places it if asked, runs it modally and packs the
 * outcome into an InputBoxResult. Pressing OK first hands the text to an optional validator, which
 * can keep the dialog open.
 */
using System;
using System.Windows.Forms;

namespace com.dorveren.utils
{
    /// <summary>
    /// A validator sets Cancel to true to stop the dialog closing, and Message is then shown in a
    /// warning box.
    /// </summary>
    public class InputBoxValidatingArgs : EventArgs
    {
        public string Text;
        public bool   Cancel;
        public string Message;
    }

    public class InputBoxResult
    {
        public bool   OK ;
        public string Text ;
    }

    /// <summary>
    /// Checks the entry before the dialog closes with OK.
    /// </summary>
    public delegate void InputBoxValidatingHandler(object sender, InputBoxValidatingArgs e);

    /// <summary>
    /// A modal dialog that asks for one line of text.
    /// </summary>
    public class InputBox : Form
    {
        private Label lblPrompt;
        private TextBox txtInput;
        private Button btnOK;
        private Button btnCancel;
        private InputBoxValidatingHandler _validator;

        /// <summary>
        /// The constructor is private so instances come only from Show, which disposes each one.
        /// </summary>
        private InputBox()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblPrompt = new System.Windows.Forms.Label();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPrompt
            // 
            this.lblPrompt.Location = new System.Drawing.Point(9, 9);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new System.Drawing.Size(362, 95);
            // 
            // txtInput
            // 
            this.txtInput.Location = new System.Drawing.Point(12, 110);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(359, 20);
            this.txtInput.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(215, 140);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(296, 140);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // InputBox
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(383, 175);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public static InputBoxResult Show(string prompt, string title, string defaultResponse, InputBoxValidatingHandler validator)
        {
            // Passing -1 for both coordinates keeps the CenterScreen position set in
            // InitializeComponent.
            return Show(prompt, title, defaultResponse, validator, -1, -1);
        }

        /// <summary>
        /// Opens the dialog at x, y on the screen (centred when either is negative). A cancelled
        /// dialog gives OK false and an empty Text.
        /// </summary>
        public static InputBoxResult Show(string prompt, string title, string defaultResponse, InputBoxValidatingHandler validator, int x, int y)
        {
            using (var box = new InputBox())
            {
                box.lblPrompt.Text = prompt;
                box.Text = title;
                box.txtInput.Text = defaultResponse;
                box._validator = validator;
                if (x >= 0 && y >= 0)
                {
                    // Without Manual, Windows Forms ignores Location and uses CenterScreen.
                    box.StartPosition = FormStartPosition.Manual;
                    box.Location = new System.Drawing.Point(x, y);
                }
                var result = new InputBoxResult();
                result.OK = box.ShowDialog() == DialogResult.OK;
                // The text is read after ShowDialog returns but before the using block disposes
                // the form.
                result.Text = result.OK ? box.txtInput.Text : string.Empty;
                return result;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_validator != null)
            {
                var args = new InputBoxValidatingArgs();
                args.Text = txtInput.Text;
                _validator(this, args);
                // Returning without setting DialogResult keeps the dialog open with the entry in
                // place for correction.
                if (args.Cancel)
                {
                    MessageBox.Show(this, args.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
        }
    }
}

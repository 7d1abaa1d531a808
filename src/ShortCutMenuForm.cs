/*
 * Shows a borderless, always-on-top, semi-transparent menu with one button per shortcut from a
 * ButtonProcessor, and clicking a button passes that shortcut's key back to the processor. On load
 * it builds the buttons from btnProc.ShortCutList, works out a shared button width and the total
 * height, and sizes the form and panel to fit. Once the form is shown, a 200 ms timer keeps
 * pulling the window to the foreground until Close hides it. Mouse, key and focus events on every
 * button, Close included, swap background images to show normal, highlighted and pressed states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using com.dorveren.ControlRemote.NonGui;
using System.Drawing;

namespace com.dorveren.ControlRemote
{
    public partial class ShortCutMenuForm : Form
    {
        /// <summary>
        /// Supplies the shortcut list when the form loads and receives the key of each clicked
        /// shortcut.
        /// </summary>
        private readonly ButtonProcessor btnProc;

        /// <summary>
        /// Left and right padding of every button; the derived form and button widths are also
        /// built from it.
        /// </summary>
        private int buttonMargin = 5;
        private int buttonWidth = 0;
        private int maxWidth = 300;

        /// <summary>
        /// Shortcut buttons keyed by shortcut id; stays null until loadButtons first runs.
        /// </summary>
        private Dictionary<string, Button> buttons = null;

        /// <summary>
        /// Set by loadButtons and applied to the form and panel in the Load handler.
        /// </summary>
        private int formHeight = 0;
        private int formWidth = 0;

        //Constructor.
        public ShortCutMenuForm(ButtonProcessor prc)
        {
            btnProc = prc;
            // Screen working width minus 200, floored at 300: a 1920 px working area gives 1720,
            // and a 600 px one gives 300.
            maxWidth = Math.Max(Screen.PrimaryScreen.WorkingArea.Width - 200, 300);
            InitializeComponent();
        }

        /// <summary>
        /// loadButtons must run before the sizing lines, because formWidth, formHeight and
        /// buttonWidth stay 0 until it computes them.
        /// </summary>
        private void frmShortCutMenu_Load(object sender, EventArgs e)
        {
            btnClose.MouseEnter += new EventHandler(btnX_MouseEnter);
            btnClose.MouseLeave += new EventHandler(btnX_MouseLeave);
            btnClose.MouseDown += new MouseEventHandler(btnX_MouseDown);
            btnClose.MouseUp += new MouseEventHandler(btnX_MouseUp);
            btnClose.KeyPress += new KeyPressEventHandler(btnX_KeyPress);
            btnClose.KeyUp += new KeyEventHandler(btnX_KeyUp);
            btnClose.GotFocus += new EventHandler(btnX_GotFocus);
            btnClose.LostFocus += new EventHandler(btnX_LostFocus);
            loadButtons(btnProc.ShortCutList);

            this.Width = formWidth;
            this.Height = formHeight;
            pnl1.Width = formWidth;
            pnl1.Height = formHeight;
            pnl1.Left = 0;
            btnClose.Width = buttonWidth;
            // Gives Close the same side margins as the shortcut buttons so every button lines up
            // in the panel column.
            btnClose.Margin = new System.Windows.Forms.Padding(buttonMargin, 0, buttonMargin, 0);

            this.StartPosition = FormStartPosition.CenterScreen;

            Shown += new EventHandler(frmShortCutMenu_Shown);

            // The timer stays off here and only starts in the Shown handler, so the window is not
            // forced forward before it is visible.
            timerForeground.Interval = 200;
            timerForeground.Enabled = false;
        }

        private void frmShortCutMenu_Shown(object sender, EventArgs e)
        {
            // Focusing Close raises GotFocus, which shows its highlighted image.
            btnClose.Focus();
            timerForeground.Enabled = true;
        }

        private void loadButtons(Dictionary<string, ButtonConfig> shortcutlist)
        {
            // On a reload, old buttons are removed from the panel before being disposed, and the
            // dictionary is emptied so ids can be added again.
            if (buttons != null)
            {
                foreach (Button b in buttons.Values)
                {
                    pnl1.Controls.Remove(b);
                    b.Dispose();
                }
                buttons.Clear();
            }
            else
                buttons = new Dictionary<string, Button>();

            // Counter starting at 1, used for each button's Name suffix and TabIndex.
            int c = 1;
            Button btn = null;
            int mw = 0;

            foreach (ButtonConfig sc in shortcutlist.Values)
            {
                btn = MakeButton(sc.id, c);
                pnl1.Controls.Add(btn);
                // Dictionary.Add throws if two configs share an id, and by then the button has
                // already been added to the panel.
                buttons.Add(sc.id, btn);
                // Widest text plus 10 px; if the widest id measures 120 px, mw becomes 130.
                mw = Math.Max(mw, Utils.GetStringWidth(btn, sc.id) + 10);
                ++c;
            }

            // With mw 130 and margin 5, formWidth is 155 and buttonWidth is 140, so a button plus
            // its two 5 px margins takes 150 px. An empty list gives 25 and 10.
            formWidth = mw + (buttonMargin * 5);
            buttonWidth = mw + (buttonMargin * 2);

            int fH = 0;

            foreach (Button b in buttons.Values)
            {
                b.Width = buttonWidth;
                b.Margin = new System.Windows.Forms.Padding(buttonMargin, 0, buttonMargin, 0);
                b.Visible = true;
                // Sums the shortcut buttons' heights. Three default 28 px buttons give 84, so
                // formHeight is 84 + 28 (Close) + 5 = 117.
                fH += b.Height;
            }

            formHeight = fH + btnClose.Height + buttonMargin;
        }

        /// <summary>
        /// Text and Tag both hold the shortcut id, and btnX_Click reads the id back from Tag. The
        /// button stays hidden until loadButtons sets its final width and margins.
        /// </summary>
        private Button MakeButton(string btnText, int id)
        {
            Button btn = new Button();
            btn.BackgroundImage = global::com.dorveren.ControlRemote.Properties.Resources.scbtn_bg_g;
            btn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            btn.Cursor = System.Windows.Forms.Cursors.Hand;
            btn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btn.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btn.ForeColor = System.Drawing.Color.White;
            btn.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            btn.Name = "btnSC_" + id;
            btn.Size = new System.Drawing.Size(83, 28);
            btn.UseVisualStyleBackColor = false;
            btn.Visible = false;
            btn.Text = btnText;
            btn.Tag = btnText;
            // id + 1 puts the first shortcut at TabIndex 2, after Close at 1.
            btn.TabIndex = id + 1;
            btn.TabStop = true;
            btn.Width = 100;
            btn.Left = buttonMargin;

            btn.MouseEnter += new EventHandler(btnX_MouseEnter);
            btn.MouseLeave += new EventHandler(btnX_MouseLeave);
            btn.MouseDown += new MouseEventHandler(btnX_MouseDown);
            btn.MouseUp += new MouseEventHandler(btnX_MouseUp);
            btn.KeyPress += new KeyPressEventHandler(btnX_KeyPress);
            btn.KeyUp += new KeyEventHandler(btnX_KeyUp);
            btn.GotFocus += new EventHandler(btnX_GotFocus);
            btn.LostFocus += new EventHandler(btnX_LostFocus);

            btn.Click += new EventHandler(btnX_Click);

            return btn;
        }

        /// <summary>
        /// Close only hides the form and stops the timer, so the same instance can be shown again.
        /// </summary>
        private void btnX_Click(object sender, EventArgs e)
        {
            if (sender.Equals(btnClose))
            {
                timerForeground.Enabled = false;
                this.Hide();
            }
            else
            {
                string key = (string)((Button)sender).Tag;

                btnProc.ProcessShortCut(key);
            }         
        }

        #region Button Event Handlers

        private void btnX_LostFocus(object sender, EventArgs e)
        {
            ButtonEventOut(sender, e);
        }

        private void btnX_GotFocus(object sender, EventArgs e)
        {
            ButtonEventOver(sender, e);
        }

        private void btnX_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyChar is cast to Keys: a space (32) matches Keys.Space, and '\r' (13) matches
            // Keys.Enter, which has the same value as Keys.Return.
            Keys key = (Keys)e.KeyChar;
            if (key == Keys.Space || key == Keys.Enter || key == Keys.Return)
                ButtonEventDown(sender, e);
        }

        /// <summary>
        /// The KeyEventArgs overload of ButtonEventOut restores the normal image only when Space or
        /// Return is released.
        /// </summary>
        private void btnX_KeyUp(object sender, KeyEventArgs e)
        {
            ButtonEventOut(sender, e);
        }

        private void btnX_MouseUp(object sender, MouseEventArgs e)
        {
            ButtonEventOver(sender, e);
        }

        private void btnX_MouseDown(object sender, MouseEventArgs e)
        {
            ButtonEventDown(sender, e);
        }

        private void btnX_MouseLeave(object sender, EventArgs e)
        {
            ButtonEventOut(sender, e);
        }

        private void btnX_MouseEnter(object sender, EventArgs e)
        {
            ButtonEventOver(sender, e);
        }

        /// <summary>
        /// These overloads differ only in their event-argument type, so each handler's call binds
        /// by its argument, and every one of them calls BtnActivate.
        /// </summary>
        private void ButtonEventOver(object sender, MouseEventArgs e)
        {
            BtnActivate(sender);
        }

        private void ButtonEventOver(object sender, KeyPressEventArgs e)
        {
            BtnActivate(sender);
        }

        private void ButtonEventOver(object sender, KeyEventArgs e)
        {
            BtnActivate(sender);
        }

        private void ButtonEventOver(object sender, EventArgs e)
        {
            BtnActivate(sender);
        }

        private void BtnActivate(object sender)
        {
            // Close has its own set of images, so each state method picks the image by checking
            // whether the sender is btnClose.
            if (sender.Equals(btnClose))
                ((Button)sender).BackgroundImage = com.dorveren.ControlRemote.Properties.Resources.scbtn_bg_or_hl;
            else
                ((Button)sender).BackgroundImage = com.dorveren.ControlRemote.Properties.Resources.scbtn_bg_g_hl;
        }

        private void ButtonEventOut(object sender, MouseEventArgs e)
        {
            BtnDeactivate(sender);
        }

        private void ButtonEventOut(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ' || e.KeyChar == '\r')
                BtnDeactivate(sender);
        }

        private void ButtonEventOut(object sender, EventArgs e)
        {
            BtnDeactivate(sender);
        }

        private void ButtonEventOut(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
                BtnDeactivate(sender);
        }

        private void BtnDeactivate(object sender)
        {
            if (sender.Equals(btnClose))
                ((Button)sender).BackgroundImage = com.dorveren.ControlRemote.Properties.Resources.scbtn_bg_or;
            else
                ((Button)sender).BackgroundImage = com.dorveren.ControlRemote.Properties.Resources.scbtn_bg_g;
        }

        /// <summary>
        /// Every ButtonEventDown overload shows the pressed image through BtnDown.
        /// </summary>
        private void ButtonEventDown(object sender, KeyPressEventArgs e)
        {
            BtnDown(sender);
        }

        private void ButtonEventDown(object sender, MouseEventArgs e)
        {
            BtnDown(sender);
        }

        private void ButtonEventDown(object sender, EventArgs e)
        {
            BtnDown(sender);
        }

        private void ButtonEventDown(object sender, KeyEventArgs e)
        {
            BtnDown(sender);
        }

        private void BtnDown(object sender)
        {
            if (sender.Equals(btnClose))
                ((Button)sender).BackgroundImage = com.dorveren.ControlRemote.Properties.Resources.scbtn_bg_or_d;
            else
                ((Button)sender).BackgroundImage = com.dorveren.ControlRemote.Properties.Resources.scbtn_bg_d;
        }

        #endregion

        /// <summary>
        /// Runs every 200 ms while the form is shown, pushing its window handle to the foreground
        /// through the native helper.
        /// </summary>
        private void timerForeground_Tick(object sender, EventArgs e)
        {
            NativeWindows.SetForeGroundWindowEx(Handle);            
        }
    }
}

/*
 * A borderless, top-most popup that shows a title, a content text and a close cross over an
 * optional bitmap, in the bottom-right corner of the primary screen's working area. Show sets the
 * texts and timings and starts a 30 ms timer. Each tick compares the time since the last SetState
 * with the current state's duration and fades Opacity through Appearing, Visible and Disappearing.
 * Mouse movement highlights the area under the pointer and keeps the popup Visible. A left click
 * raises the event of the area clicked, and Close hides the form so it can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.dorveren.UI
{
    /// <summary>
    /// Borderless popup by the system tray that fades in, stays a while and fades out again.
    /// </summary>
    public class TaskbarNotifier : Form
    {
        /// <summary>
        /// Hidden is the only state in which Show places the form and starts the timer.
        /// </summary>
        private enum NotifierState { Hidden, Appearing, Visible, Disappearing }

        private enum HitArea { None, Title, Content, CloseBox }

        private const int CloseBoxSize = 16;

        private System.ComponentModel.IContainer components = null;
        private Timer _timer;
        private Bitmap _backgroundBitmap;
        private NotifierState _state = NotifierState.Hidden;
        private HitArea _hoverArea = HitArea.None;
        /// <summary>
        /// Set by any mouse move and cleared on leave; while it is true, Visible never turns into
        /// Disappearing.
        /// </summary>
        private bool _mouseOverPopup;
        /// <summary>
        /// Environment.TickCount at the last SetState; every state's duration is measured from it.
        /// </summary>
        private int _stateStart;
        /// <summary>
        /// Durations in milliseconds; Show clamps them so none is negative.
        /// </summary>
        private int _timeToShow;
        private int _timeToStay;
        private int _timeToHide;
        private string _titleText = String.Empty;
        private string _contentText = String.Empty;
        private Rectangle _titleRectangle;
        private Rectangle _contentRectangle;
        private Font _normalTitleFont;
        private Color _normalTitleColor = Color.Black;
        private Color _hoverTitleColor = Color.Blue;
        private Color _normalContentColor = Color.Black;
        private Color _hoverContentColor = Color.Blue;

        /// <summary>Raised when the title rectangle is clicked.</summary>
        public event EventHandler TitleClick;

        /// <summary>Raised when the content rectangle is clicked.</summary>
        public event EventHandler ContentClick;

        /// <summary>Raised when the close box is clicked.</summary>
        public event EventHandler CloseClick;

        public TaskbarNotifier()
        {
            InitializeComponent();
            // A bold copy of the form's Font for the title; the content text uses the Font itself.
            _normalTitleFont = new Font(this.Font, FontStyle.Bold);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // _timer
            // 
            this._timer.Interval = 30;
            this._timer.Tick += new System.EventHandler(this.Timer_Tick);
            // 
            // TaskbarNotifier
            // 
            this.ClientSize = new System.Drawing.Size(300, 250);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TaskbarNotifier";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TaskbarNotifier";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        /// <summary>Where the title is drawn; the text wraps within it.</summary>
        public Rectangle TitleRectangle
        {
            get { return _titleRectangle; }
            // Each setter here and below invalidates the form, so the next paint uses the new
            // value.
            set { _titleRectangle = value; Invalidate(); }
        }

        /// <summary>Where the content is drawn, in the form's Font; the text wraps within it.</summary>
        public Rectangle ContentRectangle
        {
            get { return _contentRectangle; }
            set { _contentRectangle = value; Invalidate(); }
        }

        public Font NormalTitleFont
        {
            get { return _normalTitleFont; }
            set { _normalTitleFont = value; Invalidate(); }
        }

        public Color NormalTitleColor
        {
            get { return _normalTitleColor; }
            set { _normalTitleColor = value; Invalidate(); }
        }

        public Color HoverTitleColor
        {
            get { return _hoverTitleColor; }
            set { _hoverTitleColor = value; Invalidate(); }
        }

        public Color NormalContentColor
        {
            get { return _normalContentColor; }
            set { _normalContentColor = value; Invalidate(); }
        }

        public Color HoverContentColor
        {
            get { return _hoverContentColor; }
            set { _hoverContentColor = value; Invalidate(); }
        }

        /// <summary>The popup must not take the focus from the window the user works in.</summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Keeps a copy of the image (a null image keeps the current one) and sizes the form to it;
        /// pixels of transparencyColor are see-through.
        /// </summary>
        public void SetBackgroundBitmap(Image image, Color transparencyColor)
        {
            if (image != null)
            {
                Bitmap old = _backgroundBitmap;
                // Drawing from a copy lets the caller dispose or change its own image afterwards;
                // the old bitmap is disposed only once its replacement exists.
                _backgroundBitmap = new Bitmap(image);
                if (old != null)
                {
                    old.Dispose();
                }
                // The client area takes the bitmap's size, so the popup is as large as its
                // background.
                this.ClientSize = _backgroundBitmap.Size;
            }
            // The transparency key is set even when image is null, so it can be changed on its
            // own.
            this.TransparencyKey = transparencyColor;
            Invalidate();
        }

        /// <summary>
        /// Sets the texts and shows the popup if hidden: it appears over timeToShow ms, stays
        /// timeToStay ms and disappears over timeToHide ms. A visible popup restarts its stay.
        /// </summary>
        public void Show(string title, string content, int timeToShow, int timeToStay, int timeToHide)
        {
            _titleText = title ?? String.Empty;
            _contentText = content ?? String.Empty;
            // A negative time counts as 0. A time of 0 ends that phase on the first tick, before
            // Timer_Tick would divide by it.
            _timeToShow = Math.Max(timeToShow, 0);
            _timeToStay = Math.Max(timeToStay, 0);
            _timeToHide = Math.Max(timeToHide, 0);
            // A call while Appearing changes only the texts and timings, and the fade-in goes on
            // with the new timeToShow.
            switch (_state)
            {
                case NotifierState.Hidden:
                    Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
                    // With a working area ending at right 1920 and bottom 1040, a 300 by 250 popup
                    // is placed at 1620, 790, flush with that corner.
                    this.Location = new Point(workingArea.Right - this.Width, workingArea.Bottom - this.Height);
                    // Opacity is set to 0 before base.Show, so the popup does not appear at full
                    // strength before the first tick.
                    this.Opacity = 0.0;
                    SetState(NotifierState.Appearing);
                    base.Show();
                    _timer.Start();
                    break;
                case NotifierState.Visible:
                case NotifierState.Disappearing:
                    // A fading popup turns opaque again at once, and SetState restarts the full
                    // stay.
                    this.Opacity = 1.0;
                    SetState(NotifierState.Visible);
                    break;
            }
            Invalidate();
        }

        /// <summary>
        /// Hides the popup; it is not disposed, so the same instance can be shown again.
        /// </summary>
        public new void Close()
        {
            // With the timer stopped and the state Hidden, the next Show takes the Hidden branch
            // and starts a fresh fade-in.
            _timer.Stop();
            SetState(NotifierState.Hidden);
            _hoverArea = HitArea.None;
            _mouseOverPopup = false;
            Hide();
            this.Opacity = 1.0;
        }

        private void SetState(NotifierState state)
        {
            _state = state;
            _stateStart = Environment.TickCount;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The unchecked subtraction still gives the real elapsed milliseconds when TickCount
            // wraps from int.MaxValue to negative values, after about 24.9 days of uptime.
            int elapsed = unchecked(Environment.TickCount - _stateStart);
            switch (_state)
            {
                case NotifierState.Appearing:
                    if (elapsed >= _timeToShow)
                    {
                        this.Opacity = 1.0;
                        SetState(NotifierState.Visible);
                    }
                    else
                    {
                        // With timeToShow 500 and 150 ms elapsed, Opacity is 0.3.
                        this.Opacity = (double)elapsed / _timeToShow;
                    }
                    break;
                case NotifierState.Visible:
                    // A pointer over the popup holds it here past its stay; fading starts on the
                    // first tick after the pointer leaves.
                    if (elapsed >= _timeToStay && !_mouseOverPopup)
                    {
                        SetState(NotifierState.Disappearing);
                    }
                    break;
                case NotifierState.Disappearing:
                    if (elapsed >= _timeToHide)
                    {
                        // Close stops the timer, so this is the last tick until the next Show.
                        Close();
                    }
                    else
                    {
                        // With timeToHide 1000 and 250 ms elapsed, Opacity is 0.75; it keeps
                        // falling until Close runs at 1000.
                        this.Opacity = 1.0 - (double)elapsed / _timeToHide;
                    }
                    break;
            }
        }

        private Rectangle CloseBoxRectangle
        {
            // A 16 by 16 square set 4 pixels in from the top and right edges; on a popup 300 wide
            // it starts at x 280.
            get { return new Rectangle(this.ClientSize.Width - CloseBoxSize - 4, 4, CloseBoxSize, CloseBoxSize); }
        }

        /// <summary>The close box wins over the text rectangles where they overlap.</summary>
        private HitArea HitTest(Point point)
        {
            if (CloseBoxRectangle.Contains(point))
                return HitArea.CloseBox;
            if (_titleRectangle.Contains(point))
                return HitArea.Title;
            if (_contentRectangle.Contains(point))
                return HitArea.Content;
            return HitArea.None;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Any move, even outside the three areas, counts as the pointer being over the popup.
            _mouseOverPopup = true;
            HitArea area = HitTest(e.Location);
            // Repainting only when the area changes avoids a repaint on every mouse move.
            if (area != _hoverArea)
            {
                _hoverArea = area;
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _mouseOverPopup = false;
            if (_hoverArea != HitArea.None)
            {
                _hoverArea = HitArea.None;
                Invalidate();
            }
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The base call comes first, so ordinary MouseUp handlers run before TitleClick,
            // ContentClick or CloseClick.
            base.OnMouseUp(e);
            // Only a left click raises any of the three events. Clicking the close box does not
            // hide the popup by itself; a CloseClick subscriber has to call Close.
            if (e.Button != MouseButtons.Left)
                return;
            // Copying the event to a local before the null check means a handler removed in
            // between cannot cause a call through null.
            EventHandler handler = null;
            switch (HitTest(e.Location))
            {
                case HitArea.CloseBox:
                    handler = CloseClick;
                    break;
                case HitArea.Title:
                    handler = TitleClick;
                    break;
                case HitArea.Content:
                    handler = ContentClick;
                    break;
            }
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (_backgroundBitmap != null)
            {
                // The bitmap is drawn at its own size from the top-left corner, not stretched to
                // fit the form.
                g.DrawImage(_backgroundBitmap, new Rectangle(Point.Empty, _backgroundBitmap.Size));
            }
            Color titleColor = _hoverArea == HitArea.Title ? _hoverTitleColor : _normalTitleColor;
            Color contentColor = _hoverArea == HitArea.Content ? _hoverContentColor : _normalContentColor;
            using (Brush titleBrush = new SolidBrush(titleColor))
            using (Brush contentBrush = new SolidBrush(contentColor))
            {
                // DrawString with a rectangle wraps the text inside it and clips whatever does not
                // fit.
                g.DrawString(_titleText, _normalTitleFont, titleBrush, _titleRectangle);
                g.DrawString(_contentText, this.Font, contentBrush, _contentRectangle);
            }
            // The close cross uses the title colours, so HoverTitleColor also marks it while the
            // pointer is over it.
            Color closeColor = _hoverArea == HitArea.CloseBox ? _hoverTitleColor : _normalTitleColor;
            Rectangle box = CloseBoxRectangle;
            // Inflating by -4 shrinks the 16-pixel box to 8 pixels, which leaves a margin around
            // the cross drawn from corner to corner.
            box.Inflate(-4, -4);
            using (Pen pen = new Pen(closeColor, 2))
            {
                g.DrawLine(pen, box.Left, box.Top, box.Right, box.Bottom);
                g.DrawLine(pen, box.Left, box.Bottom, box.Right, box.Top);
            }
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                if (_backgroundBitmap != null)
                {
                    // The background copy belongs to this form, so it is disposed here; components
                    // disposes the timer.
                    _backgroundBitmap.Dispose();
                    _backgroundBitmap = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Shows a popup that slides up from the bottom edge of the primary screen's working area and back
 * down again. A 15 ms timer drives it. Show sets the target tops and enters Appearing. On each
 * tick, OnTimer measures the time since the current state began and either moves Top toward the
 * target or switches state. SetState records the start time and start Top that Slide interpolates
 * from. The mouse handlers keep _MouseOver and _MouseOverClose current: the timer reads them to
 * hold or re-raise the popup, and OnPaint reads them to mark the close area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixnefen.Widget
{
    /// <summary>
    /// 푸시 팝업: a borderless topmost window at the bottom-right of the working area, shaped by
    /// its background bitmap less the transparent color. It rises over timeToShow ms, stays
    /// timeToStay ms and sinks over timeToHide ms.
    /// </summary>
    public class TaskbarNotifier : Form
    {
        /// <summary>
        /// Appearing becomes Visible once the slide is done. Visible becomes Disappearing after
        /// timeToStay. Disappearing ends in Hide, or goes back to Appearing while the mouse is over
        /// the popup and ReShowOnMouseOver is set.
        /// </summary>
        enum TaskbarStates { Hidden, Appearing, Visible, Disappearing }

        public event EventHandler CloseClick;
        public event EventHandler FormClick;

        /// <summary>
        /// This also decides the hand cursor and the selection rectangle. When it is false, a click
        /// on the close area raises FormClick instead of CloseClick.
        /// </summary>
        public bool CloseClickable { get; set; }
        public bool TitleClickable { get; set; }
        public bool ContentClickable { get; set; }
        /// <summary>
        /// Marks the close area when the mouse is over it.
        /// </summary>
        public bool EnableSelectionRectangle { get; set; }
        /// <summary>
        /// The popup does not start to disappear while the mouse is over it.
        /// </summary>
        public bool KeepVisibleOnMouseOver { get; set; }
        /// <summary>
        /// The popup rises again when the mouse comes over it while it disappears.
        /// </summary>
        public bool ReShowOnMouseOver { get; set; }

        private Bitmap _BackgroundBitmap;
        private Bitmap _CloseBitmap;
        private Point _CloseLocation;
        private string _Title = "";
        private string _Content = "";
        private bool _MouseOver;
        private bool _MouseOverClose;

        private TaskbarStates _State = TaskbarStates.Hidden;
        private Timer _Timer = new Timer();
        /// <summary>
        /// SetState sets both this and _StartTop, so every slide is measured from the moment and
        /// position at which its state began.
        /// </summary>
        private DateTime _StateStart;
        private int _TimeToShow, _TimeToStay, _TimeToHide;
        private int _VisibleTop, _HiddenTop, _StartTop;

        public TaskbarNotifier()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            // Positions come from elapsed wall-clock time, not from a tick count, so a late tick
            // makes the popup jump ahead rather than slow the animation.
            _Timer.Interval = 15;
            _Timer.Tick += new EventHandler(OnTimer);
        }

        /// <summary>
        /// The popup appears without taking focus from the window the user is working in.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        public void SetBackgroundBitmap(Image image, Color transparencyColor)
        {
            _BackgroundBitmap = new Bitmap(image);
            // The form takes the bitmap's size, and Show uses that size to place the popup.
            Size = _BackgroundBitmap.Size;
            Region = frmWidget.BitmapToRegion(_BackgroundBitmap, transparencyColor);
            Invalidate();
        }

        public void SetCloseBitmap(Image image, Color transparencyColor, Point position)
        {
            _CloseBitmap = new Bitmap(image);
            // This works on the copy, so the caller's image is left unchanged.
            _CloseBitmap.MakeTransparent(transparencyColor);
            _CloseLocation = position;
        }

        /// <summary>
        /// xOffset and yOffset move the popup left and up from the bottom-right corner.
        /// </summary>
        public void Show(string title, string content, int timeToShow, int timeToStay, int timeToHide, int xOffset, int yOffset)
        {
            _Title = title;
            _Content = content;
            _TimeToShow = timeToShow;
            _TimeToStay = timeToStay;
            _TimeToHide = timeToHide;

            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
            // For example, a working-area bottom of 1040, a Height of 200 and a yOffset of 10 give
            // _VisibleTop 830, and the popup starts at 1040, just below the working area.
            _VisibleTop = workingArea.Bottom - Height - yOffset;
            _HiddenTop = workingArea.Bottom;
            // A popup that is already rising, showing or sinking keeps its place and rises from
            // wherever it is. Only a hidden popup is moved to the start position.
            if (_State == TaskbarStates.Hidden)
                Location = new Point(workingArea.Right - Width - xOffset, _HiddenTop);

            // This must come after Location is set, because SetState records the current Top as
            // the start of the slide.
            SetState(TaskbarStates.Appearing);
            base.Show();
            _Timer.Start();
        }

        public new void Hide()
        {
            // Stopping the timer first keeps a late tick from moving the hidden form. Resetting
            // the state to Hidden makes the next Show reposition the popup.
            _Timer.Stop();
            _State = TaskbarStates.Hidden;
            base.Hide();
        }

        private void SetState(TaskbarStates state)
        {
            _State = state;
            _StateStart = DateTime.Now;
            _StartTop = Top;
        }

        private void OnTimer(object sender, EventArgs e)
        {
            double elapsed = (DateTime.Now - _StateStart).TotalMilliseconds;
            switch (_State)
            {
                case TaskbarStates.Appearing:
                    if (Slide(_VisibleTop, elapsed, _TimeToShow)) SetState(TaskbarStates.Visible);
                    break;
                case TaskbarStates.Visible:
                    // Re-entering Visible on every tick while the mouse is over the popup restarts
                    // the stay time, so timeToStay counts from the moment the mouse leaves.
                    if (_MouseOver && KeepVisibleOnMouseOver) SetState(TaskbarStates.Visible);
                    else if (elapsed >= _TimeToStay) SetState(TaskbarStates.Disappearing);
                    break;
                case TaskbarStates.Disappearing:
                    // The rise starts from the current, partly lowered Top but still lasts the
                    // full timeToShow.
                    if (_MouseOver && ReShowOnMouseOver) SetState(TaskbarStates.Appearing);
                    else if (Slide(_HiddenTop, elapsed, _TimeToHide)) Hide();
                    break;
            }
        }

        /// <summary>
        /// Moves the popup from where the state began toward top; true once it is there.
        /// </summary>
        private bool Slide(int top, double elapsed, int duration)
        {
            // A zero or negative duration jumps straight to the target. For example, a start of
            // 1040, a target of 830, a duration of 500 and 250 ms elapsed give done = 0.5 and Top
            // = 1040 + (int)(-210 * 0.5) = 935.
            double done = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            Top = _StartTop + (int)((top - _StartTop) * done);
            return done >= 1;
        }

        private Rectangle CloseRectangle
        {
            // Rectangle.Empty contains no point, so without a close bitmap no click counts as a
            // close click.
            get { return _CloseBitmap == null ? Rectangle.Empty : new Rectangle(_CloseLocation, _CloseBitmap.Size); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_BackgroundBitmap != null)
                e.Graphics.DrawImage(_BackgroundBitmap, 0, 0, _BackgroundBitmap.Width, _BackgroundBitmap.Height);
            if (_CloseBitmap != null)
                e.Graphics.DrawImage(_CloseBitmap, CloseRectangle);
            if (EnableSelectionRectangle && CloseClickable && _MouseOverClose)
                e.Graphics.DrawRectangle(Pens.Black, CloseRectangle.X, CloseRectangle.Y, CloseRectangle.Width - 1, CloseRectangle.Height - 1);

            e.Graphics.DrawString(_Title, Font, Brushes.Black, 8, 8);
            // The content wraps inside an 8 px margin on the left, right and bottom, below the
            // title line.
            e.Graphics.DrawString(_Content, Font, Brushes.Black, new RectangleF(8, 28, Width - 16, Height - 36));
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            _MouseOver = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _MouseOver = false;
            _MouseOverClose = false;
            // Repainting here erases the selection rectangle when the mouse leaves through the
            // close area.
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            _MouseOver = true;
            bool overClose = CloseRectangle.Contains(e.Location);
            // The cursor is changed and the form repainted only when the mouse crosses the edge of
            // the close area, not on every move.
            if (overClose != _MouseOverClose)
            {
                _MouseOverClose = overClose;
                Cursor = overClose && CloseClickable ? Cursors.Hand : Cursors.Default;
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The base call comes first, so MouseUp handlers run before CloseClick or FormClick.
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left) return;

            // A close click raises CloseClick and then hides the popup; FormClick is not raised
            // for it.
            if (CloseClickable && CloseRectangle.Contains(e.Location))
            {
                if (CloseClick != null) CloseClick(this, EventArgs.Empty);
                Hide();
            }
            else if (FormClick != null)
            {
                FormClick(this, EventArgs.Empty);
            }
        }
    }
}

/*
 * A panel that scrolls its children itself: it hides the WinForms AutoScroll, moves every child by
 * the scroll offset and shows its own vertical and horizontal MetroScrollBar children, each added
 * only when first needed. UpdateScrollbars runs on layout, visibility and setting changes. It
 * measures the content, decides which bars to show, clamps the offset and places the bars, while
 * ScrollTo shifts the children. The updatingScrollbars flag breaks the loops between bar value
 * changes, child moves and layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro.MetroControlManagement.Controls
{
    public class MetroPanel : Panel
    {
        private readonly MetroScrollBar verticalScrollbar;
        private readonly MetroScrollBar horizontalScrollbar;
        private bool autoScroll;
        private bool customBackground;
        private bool isBorder;
        private Color borderColor = Color.FromArgb(238, 238, 238);
        private int borderSize = 1;
        private bool horizontalScrollbarVisible = true;
        private bool horizontalScrollbarBarColor = true;
        private int horizontalScrollbarSize = 10;
        private bool verticalScrollbarVisible = true;
        private bool verticalScrollbarBarColor = true;
        private int verticalScrollbarSize = 10;
        /// <summary>
        /// Current offset of the content: children sit this far up and left of their unscrolled
        /// places.
        /// </summary>
        private Point scrollPosition = Point.Empty;
        /// <summary>
        /// True while the panel itself moves children or sets bar values, so the ValueChanged and
        /// layout callbacks this causes do nothing.
        /// </summary>
        private bool updatingScrollbars;

        public MetroPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);

            verticalScrollbar = new MetroScrollBar(ScrollOrientation.VerticalScroll);
            verticalScrollbar.Visible = false;
            verticalScrollbar.ValueChanged += new EventHandler(Scrollbar_ValueChanged);

            horizontalScrollbar = new MetroScrollBar(ScrollOrientation.HorizontalScroll);
            horizontalScrollbar.Visible = false;
            horizontalScrollbar.ValueChanged += new EventHandler(Scrollbar_ValueChanged);
        }

        /// <summary>
        /// Hides the base property; turning it off first scrolls back to the origin, so the
        /// children return to their unscrolled places.
        /// </summary>
        public new bool AutoScroll
        {
            get { return autoScroll; }
            set
            {
                autoScroll = value;
                if (!value)
                {
                    ScrollTo(Point.Empty);
                }
                UpdateScrollbars();
            }
        }

        public override Color BackColor
        {
            // Reads as white unless CustomBackground is set; a colour set in the meantime is
            // stored and takes effect once the flag is set.
            get { return customBackground ? base.BackColor : Color.White; }
            set { base.BackColor = value; }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        public int BorderSize
        {
            get { return borderSize; }
            set
            {
                // Negative sizes become 0, which turns the border off in OnPaint.
                borderSize = Math.Max(0, value);
                Invalidate();
            }
        }

        public bool IsBorder
        {
            get { return isBorder; }
            set
            {
                isBorder = value;
                Invalidate();
            }
        }

        public bool CustomBackground
        {
            get { return customBackground; }
            set
            {
                customBackground = value;
                // The effective BackColor changes with this flag, so the change event is raised by
                // hand.
                OnBackColorChanged(EventArgs.Empty);
                Invalidate();
            }
        }

        public bool HorizontalScrollbar
        {
            get { return horizontalScrollbarVisible; }
            set
            {
                horizontalScrollbarVisible = value;
                UpdateScrollbars();
            }
        }

        public bool HorizontalScrollbarBarColor
        {
            get { return horizontalScrollbarBarColor; }
            set
            {
                horizontalScrollbarBarColor = value;
                UpdateScrollbars();
            }
        }

        public bool HorizontalScrollbarHighlightOnWheel { get; set; }

        public int HorizontalScrollbarSize
        {
            get { return horizontalScrollbarSize; }
            set
            {
                // Values below 1 become 1; the vertical size is clamped the same way.
                horizontalScrollbarSize = Math.Max(1, value);
                UpdateScrollbars();
            }
        }

        public bool VerticalScrollbar
        {
            get { return verticalScrollbarVisible; }
            set
            {
                verticalScrollbarVisible = value;
                UpdateScrollbars();
            }
        }

        public bool VerticalScrollbarBarColor
        {
            get { return verticalScrollbarBarColor; }
            set
            {
                verticalScrollbarBarColor = value;
                UpdateScrollbars();
            }
        }

        public bool VerticalScrollbarHighlightOnWheel { get; set; }

        public int VerticalScrollbarSize
        {
            get { return verticalScrollbarSize; }
            set
            {
                verticalScrollbarSize = Math.Max(1, value);
                UpdateScrollbars();
            }
        }

        public MetroColorStyle Style { get; set; }

        public MetroThemeStyle Theme { get; set; }

        public MetroStyleManager StyleManager { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (isBorder && borderSize > 0)
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle,
                    borderColor, borderSize, ButtonBorderStyle.Solid,
                    borderColor, borderSize, ButtonBorderStyle.Solid,
                    borderColor, borderSize, ButtonBorderStyle.Solid,
                    borderColor, borderSize, ButtonBorderStyle.Solid);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            UpdateScrollbars();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // UpdateScrollbars skips invisible panels, so the bars are worked out here once the
            // panel is shown.
            UpdateScrollbars();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (!IsScrollbar(e.Control))
            {
                // Wheel events over a child scroll the panel too. The removal below unhooks them,
                // which works because delegates to the same method compare equal.
                e.Control.MouseWheel += new MouseEventHandler(Child_MouseWheel);
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (!IsScrollbar(e.Control))
            {
                e.Control.MouseWheel -= new MouseEventHandler(Child_MouseWheel);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollByWheel(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The base class disposes bars that were added as children, along with the other
                // children; bars never added are disposed here.
                if (!Controls.Contains(verticalScrollbar))
                {
                    verticalScrollbar.Dispose();
                }
                if (!Controls.Contains(horizontalScrollbar))
                {
                    horizontalScrollbar.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private bool IsScrollbar(Control control)
        {
            return control == verticalScrollbar || control == horizontalScrollbar;
        }

        private void Child_MouseWheel(object sender, MouseEventArgs e)
        {
            ScrollByWheel(e);
        }

        private void ScrollByWheel(MouseEventArgs e)
        {
            // The vertical bar takes the wheel whenever it is visible; the horizontal bar takes it
            // only when no vertical bar shows.
            MetroScrollBar scrollbar = verticalScrollbar.Visible ? verticalScrollbar : horizontalScrollbar;
            if (!scrollbar.Visible || !scrollbar.Enabled || !Controls.Contains(scrollbar))
            {
                return;
            }

            scrollbar.ScrollByWheel(e.Delta);
            HandledMouseEventArgs handledArgs = e as HandledMouseEventArgs;
            if (handledArgs != null)
            {
                // Marking the wheel event handled stops further default handling of it.
                handledArgs.Handled = true;
            }
        }

        private void Scrollbar_ValueChanged(object sender, EventArgs e)
        {
            // Values set by UpdateScrollbars are ignored here; only changes made through the bars
            // by the user scroll the content.
            if (updatingScrollbars)
            {
                return;
            }

            ScrollTo(new Point(horizontalScrollbar.Value, verticalScrollbar.Value));
        }

        private void ScrollTo(Point position)
        {
            // Example: moving from (0,0) to (0,30) gives dx 0 and dy 30, so every child moves 30
            // pixels up.
            int dx = position.X - scrollPosition.X;
            int dy = position.Y - scrollPosition.Y;
            if (dx == 0 && dy == 0)
            {
                return;
            }

            scrollPosition = position;
            // The previous flag is restored rather than cleared, so a call from inside
            // UpdateScrollbars leaves that method's guard in place.
            bool wasUpdating = updatingScrollbars;
            updatingScrollbars = true;
            SuspendLayout();
            foreach (Control control in Controls)
            {
                if (!IsScrollbar(control))
                {
                    control.Location = new Point(control.Left - dx, control.Top - dy);
                }
            }
            // ResumeLayout(false) avoids an immediate layout pass while the child locations
            // change.
            ResumeLayout(false);
            updatingScrollbars = wasUpdating;
            Invalidate();
        }

        private Size GetContentSize()
        {
            int width = 0;
            int height = 0;
            foreach (Control control in Controls)
            {
                if (IsScrollbar(control) || !control.Visible)
                {
                    continue;
                }

                // Adding the offset back measures children in unscrolled coordinates: a child with
                // Bottom 50 while scrolled down 30 counts as 80. Scrollbars and hidden children
                // are ignored, and an empty panel measures 0 by 0.
                width = Math.Max(width, control.Right + scrollPosition.X);
                height = Math.Max(height, control.Bottom + scrollPosition.Y);
            }
            return new Size(width, height);
        }

        private void UpdateScrollbars()
        {
            if (updatingScrollbars || !this.Visible)
            {
                return;
            }

            updatingScrollbars = true;
            try
            {
                Size content = GetContentSize();
                Size client = this.ClientSize;

                // Example with 10-pixel bars: a 200x100 client with 195x150 content needs a
                // vertical bar, which leaves 190 pixels of width, so the 195-wide content needs a
                // horizontal bar as well.
                bool showVertical = autoScroll && verticalScrollbarVisible && content.Height > client.Height;
                bool showHorizontal = autoScroll && horizontalScrollbarVisible
                    && content.Width > client.Width - (showVertical ? verticalScrollbarSize : 0);
                // A horizontal bar takes height from the view, which can make the content too tall
                // after all: a 200x100 client with 300x95 content gets a vertical bar because 95
                // is more than 90.
                if (showHorizontal && !showVertical)
                {
                    showVertical = autoScroll && verticalScrollbarVisible && content.Height > client.Height - horizontalScrollbarSize;
                }

                // The view is never smaller than 1 pixel, even when the client is smaller than a
                // bar.
                int viewWidth = Math.Max(1, client.Width - (showVertical ? verticalScrollbarSize : 0));
                int viewHeight = Math.Max(1, client.Height - (showHorizontal ? horizontalScrollbarSize : 0));
                // The offset is clamped so the view cannot go past the end of the content, and it
                // is reset to 0 on an axis without a bar. An offset of 150 with content 300 and
                // view 200 becomes 100.
                Point position = new Point(
                    showHorizontal ? Math.Max(0, Math.Min(scrollPosition.X, content.Width - viewWidth)) : 0,
                    showVertical ? Math.Max(0, Math.Min(scrollPosition.Y, content.Height - viewHeight)) : 0);
                ScrollTo(position);

                // The vertical bar hugs the right edge and stops above the horizontal one; the
                // horizontal bar runs along the bottom as far as the vertical one.
                SetScrollbar(verticalScrollbar, showVertical,
                    new Rectangle(client.Width - verticalScrollbarSize, 0, verticalScrollbarSize, viewHeight),
                    content.Height, viewHeight, position.Y, verticalScrollbarBarColor);
                SetScrollbar(horizontalScrollbar, showHorizontal,
                    new Rectangle(0, client.Height - horizontalScrollbarSize, viewWidth, horizontalScrollbarSize),
                    content.Width, viewWidth, position.X, horizontalScrollbarBarColor);
            }
            finally
            {
                updatingScrollbars = false;
            }
        }

        private void SetScrollbar(MetroScrollBar scrollbar, bool show, Rectangle bounds, int content, int view, int value, bool barColor)
        {
            // A bar is added only the first time it must show; once added it stays a child and is
            // just hidden.
            if (!Controls.Contains(scrollbar))
            {
                if (!show)
                {
                    return;
                }
                Controls.Add(scrollbar);
            }

            // The BarColor flags choose between the two thumb colours.
            scrollbar.ThumbColor = barColor ? Color.FromArgb(0, 174, 219) : Color.FromArgb(204, 204, 204);
            scrollbar.Bounds = bounds;
            // Maximum is the full content length and LargeChange the visible length along this
            // axis.
            scrollbar.Maximum = content;
            scrollbar.LargeChange = view;
            scrollbar.Value = value;
            scrollbar.Visible = show;
            // Keeps the bar at the top of the z-order so scrolled children cannot cover it.
            if (show && Controls.GetChildIndex(scrollbar) != 0)
            {
                scrollbar.BringToFront();
            }
        }
    }
}

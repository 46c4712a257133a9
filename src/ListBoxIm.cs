/*
 * An owner-drawn list box of text-and-image entries: OnMeasureItem sets each row's height to its
 * image's height, and OnDrawItem draws the image at the row's left with the text beside it. Text
 * is greyed when the control is disabled. An entry without an image is drawn as a plain light-grey
 * row. If the first entry has no image, OnSelectedIndexChanged moves a selection of row 0 on to
 * row 1, and CSelectedIndex numbers rows from one past that row. Every entry must be a
 * ListBoxImItem, because the drawing, measuring and selection code cast entries to that type.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace FlightDataLogger
{
    /// <summary>
    /// Holds a row's text and optional image; ToString returns the text.
    /// </summary>
    public class ListBoxImItem
    {
        public string Text
        {
            get
            {
                return l_text;
            }
            set
            {
                l_text = value;
            }
        }
        public Image Image
        {
            get
            {
                return l_image;
            }
            set
            {
                l_image = value;
            }
        }
        public ListBoxImItem(string Text, Image Image)
        {
            l_text = Text;
            l_image = Image;
        }
        public ListBoxImItem(string Text) : this(Text, null) { }
        public ListBoxImItem() : this("", null) { }
        public override string ToString()
        {
            return l_text;
        }

        string l_text;
        Image l_image;
    }

    public class ListBoxIm : ListBox
    {
        /// <summary>
        /// Offsets the index by one, so SelectedIndex 3 reads as 2; with nothing selected (-1) the
        /// getter returns -2, and setting -1 selects row 0.
        /// </summary>
        public int CSelectedIndex
        {
            get
            {
                return this.SelectedIndex - 1;
            }
            set
            {
                this.SelectedIndex = value + 1;
            }
        }
        public bool Disabled
        {
            get
            {
                return l_disabled;
            }
            set
            {
                l_disabled = value;
                // Repaints so that rows switch between normal and grey text.
                Invalidate();
            }
        }
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (!DesignMode)
            {
                if (e.Index == -1)
                {
                    return;
                }
                Font f = e.Font;
                // Shrinks the text on high-DPI displays: 120 dpi or more uses 6 pt, above 96 uses
                // 7 pt, otherwise the event's font is used; a font created here is disposed before
                // each exit.
                if (e.Graphics.DpiX >= 120)
                {
                    f = new Font(e.Font.Name, 6);
                }
                else if (e.Graphics.DpiX > 96)
                {
                    f = new Font(e.Font.Name, 7);
                }
                ListBoxImItem imItem = (ListBoxImItem)Items[e.Index];

                Size ImSize = imItem.Image == null ? new Size(0, 0) : imItem.Image.Size;
                // Imageless rows return early, so they get no focus rectangle and skip
                // base.OnDrawItem.
                if (imItem.Image == null)
                {
                    e.Graphics.FillRectangle(Brushes.LightGray, e.Bounds);
                    e.Graphics.DrawString(Items[e.Index].ToString(), f,
                        Brushes.Black, e.Bounds.Left, e.Bounds.Top);
                    if (f != e.Font)
                        f.Dispose();
                    return;
                }
                else if (!Disabled)
                {
                    // When Disabled, the background is not repainted, so no selection highlight
                    // shows.
                    e.DrawBackground();
                }

                e.DrawFocusRectangle();
                string DrawString;
                if (imItem != null && imItem.Image != null)
                {
                    e.Graphics.DrawImage(imItem.Image, new Point(e.Bounds.Left, e.Bounds.Top));
                    DrawString = imItem.Text;
                }
                else
                {
                    DrawString = Items[e.Index].ToString();
                }
                Color DrawColour = Enabled && !Disabled ? e.ForeColor : Color.Gray;
                // Centres the text against the image, for example a 32 px image and a 16 px font
                // height put the text 8 px below the row top.
                using (var brush = new SolidBrush(DrawColour))
                    e.Graphics.DrawString(DrawString, f,
                        brush, e.Bounds.Left + ImSize.Width, e.Bounds.Top + ImSize.Height / 2 - e.Font.Height / 2);
                if (f != e.Font)
                    f.Dispose();
            }
            base.OnDrawItem(e);
        }
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            if (Items.Count == 0)
            {
                return;
            }
            // Rows without an image keep the height set by the base call.
            if (((ListBoxImItem)Items[e.Index]).Image != null)
            {
                e.ItemHeight = ((ListBoxImItem)Items[e.Index]).Image.Height;
            }
        }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Setting SelectedIndex below raises this handler again, so the flag stops that nested
            // call, and listeners hear of the change once.
            if (l_editing)
            {
                return;
            }
            // Needs at least two items, so there is a row 1 to move to.
            if (Items.Count > 1 && ((ListBoxImItem)Items[0]).Image == null && this.SelectedIndex == 0)
            {
                l_editing = true;
                this.SelectedIndex++;
                l_editing = false;
            }
            base.OnSelectedIndexChanged(e);
            if (OnIndexChanged != null)
            {
                OnIndexChanged();
            }
        }

        bool l_disabled = false;
        public delegate void IndexChanged();
        public IndexChanged OnIndexChanged;

        bool l_editing = false;
    }

    public enum PenStyles
    {
        PS_SOLID = 0,
        PS_DASH = 1,
        PS_DOT = 2,
        PS_DASHDOT = 3,
        PS_DASHDOTDOT = 4,
    };
}

/*
 * Scales a form's controls and fonts in proportion to the form's size. The constructor hooks the
 * form's Resize event and calls Reset. Reset records the form's base size, client size, minimum
 * size and font, then walks the control tree so each eligible control gets a ControlItem holding
 * its base bounds, edge margins and font. While Enable is true, a form resize runs Change, which
 * turns the new size into one grow rate that keeps the base aspect ratio. Update then applies that
 * rate to the form font and to each listed control, and a fresh FontList lets controls share Font
 * objects within that pass. A SizerTag in a control's Tag switches font, width or height scaling
 * on or off for that control.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
namespace Library
{
    /// <summary>
    /// Sizer controls form size and control size.
    /// </summary>
    public class Sizer
    {
        #region Declaration
        /// <summary>
        /// Caches Font objects so that controls asking for the same face, size and style within one
        /// scaling pass share a single instance.
        /// </summary>
        protected class FontList
        {
            private ArrayList Fonts;

            public FontList()
            {
                // Constructor
                Fonts = new ArrayList();
            }
            /// <summary>
            /// Searches linearly. Names match case-insensitively, but size and style must be
            /// exactly equal, so 12.0 and 12.000001 points give two fonts. New fonts are made in
            /// points, matching the SizeInPoints values the callers record.
            /// </summary>
            public Font Find(string font_name, float font_size, FontStyle font_style)
            {
                // If same font is already defined, return its reference.
                // If not, make a new font.
                int i, j, k;
                i = -1;
                for (j = Fonts.Count, k = 0; k < j; k++)
                {
                    Font f = (Font)Fonts[k];
                    if (String.Compare(f.Name, font_name, true) == 0)
                    {
                        if (f.Size == font_size)
                        {
                            if (f.Style == font_style)
                            {
                                i = k;
                                break;
                            }
                        }
                    }
                }
                if (i == -1)
                {
                    i = Fonts.Count;
                    Fonts.Add(new Font(font_name, font_size, font_style, GraphicsUnit.Point));
                }
                return (Font)Fonts[i];
            }
        }
        /// <summary>
        /// Holds one control's base layout as captured by Reset; Resize and Refont scale from these
        /// values on every pass rather than from the control's current state.
        /// </summary>
        protected class ControlItem
        {
            public Control TheControl;

            public int XSize;
            public int YSize;
            /// <summary>
            /// ELeft through EBottom are the distances from the control's edges to the matching
            /// edges of its parent's client area.
            /// </summary>
            public int ELeft;
            public int ERight;
            public int ETop;
            public int EBottom;

            public string FName;
            public float FSize;
            public FontStyle FStyle;

            public ControlItem(Control the_control)
            {
                // Constructor
                TheControl = the_control;
                Reset();
            }
            public void Reset()
            {
                XSize = TheControl.Width;
                YSize = TheControl.Height;
                ELeft = TheControl.Left;
                // Example: parent client width 300, Left 20 and Width 100 give ERight 180. The
                // control must already have a parent here.
                ERight = TheControl.Parent.ClientSize.Width - XSize - ELeft;
                ETop = TheControl.Top;
                EBottom = TheControl.Parent.ClientSize.Height - YSize - ETop;

                FName = TheControl.Font.Name;
                FSize = TheControl.Font.SizeInPoints;
                FStyle = TheControl.Font.Style;
            }
            /// <summary>
            /// Scales from the recorded base point size. With no SizerTag the font always scales;
            /// with a tag, CanFont decides. A null font list gives the control its own new Font.
            /// </summary>
            public void Refont(float grow_rate, FontList the_fonts)
            {
                bool can_font = true;
                if (TheControl.Tag is SizerTag)
                {
                    SizerTag st = (SizerTag)TheControl.Tag;
                    can_font = st.CanFont;
                }
                if (can_font)
                {
                    float fs = FSize * grow_rate;
                    if (the_fonts == null)
                    {
                        TheControl.Font = new Font(FName, fs, FStyle, GraphicsUnit.Point);
                    }
                    else
                    {
                        TheControl.Font = the_fonts.Find(FName, fs, FStyle);
                    }
                }
            }
            /// <summary>
            /// Docked controls are left to their parent's docking layout. Left-anchored keeps the
            /// scaled left margin; right-anchored keeps the scaled right margin against the
            /// parent's current client width; anchored both ways stretches the size between the two
            /// scaled margins, overriding CanSizeX or CanSizeY; unanchored centres the new size on
            /// the current centre.
            /// </summary>
            public void Resize(float grow_rate)
            {
                if (TheControl.Dock == DockStyle.None)
                {
                    bool can_x = true;
                    bool can_y = true;
                    SizerTag st;
                    if (TheControl.Tag is SizerTag)
                    {
                        st = (SizerTag)TheControl.Tag;
                        can_x = st.CanSizeX;
                        can_y = st.CanSizeY;
                    }
                    int x = can_x ? (int)(XSize * grow_rate) : XSize;
                    int y = can_y ? (int)(YSize * grow_rate) : YSize;
                    // Set new position
                    int x_left = (int)(ELeft * grow_rate);
                    int x_right = (int)(ERight * grow_rate);
                    int y_top = (int)(ETop * grow_rate);
                    int y_bottom = (int)(EBottom * grow_rate);

                    // The centre comes from the current bounds, not the base: Left 100 and Width
                    // 40 give xh 120, and a new width of 60 then gives l 90.
                    int xh = TheControl.Left + TheControl.Width / 2;
                    int yh = TheControl.Top + TheControl.Height / 2;
                    int l, t;
                    Size p;
                    switch (TheControl.Anchor & (AnchorStyles.Left | AnchorStyles.Right))
                    {
                        case AnchorStyles.Left:
                            // Left
                            l = x_left;
                            break;
                        case AnchorStyles.Right:
                            p = TheControl.Parent.ClientSize;
                            // Example: ERight 180 at rate 1.5 gives x_right 270, and width 100
                            // becomes 150, so in a parent now 450 wide l = 450 - 270 - 150 = 30.
                            l = p.Width - x_right - x;
                            break;
                        case AnchorStyles.Left | AnchorStyles.Right:
                            //Left and Right
                            l = x_left;
                            p = TheControl.Parent.ClientSize;
                            x = p.Width - x_right - x_left;
                            break;
                        default:
                            l = xh - x / 2;
                            break;
                    }
                    switch (TheControl.Anchor & (AnchorStyles.Top | AnchorStyles.Bottom))
                    {
                        case AnchorStyles.Top:
                            t = y_top;
                            break;
                        case AnchorStyles.Bottom:
                            p = TheControl.Parent.ClientSize;
                            t = p.Height - y_bottom - y;
                            break;
                        case AnchorStyles.Top | AnchorStyles.Bottom:
                            t = y_top;
                            y = TheControl.Parent.ClientSize.Height - y_bottom - y_top;
                            break;
                        default:
                            t = yh - y / 2;
                            break;
                    }
                    TheControl.SetBounds(l, t, x, y);
                }
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Reset at the end leaves Enable false, so nothing scales until the caller sets Enable.
        /// </summary>
        public Sizer(System.Windows.Forms.Form the_form)
        {
            TheForm = the_form;
            TheForm.Resize += new EventHandler(Resize);
            ControlList = new ArrayList();
            Reset();
        }
        #endregion
        #region Properties
        /// <summary>
        /// HomeMin, HomeSize and HomeClient return the values recorded by the last Reset.
        /// </summary>
        public System.Drawing.Size HomeMin
        {
            get
            {
                return new System.Drawing.Size(XMin, YMin);
            }
        }
        public System.Drawing.Size HomeSize
        {
            get
            {
                return new System.Drawing.Size(XSize, YSize);
            }
        }
        public System.Drawing.Size HomeClient
        {
            get
            {
                return new System.Drawing.Size(XClient, YClient);
            }
        }
        /// <summary>
        /// The last rate passed to Update; it is 1 right after Reset.
        /// </summary>
        public float GrowRate
        {
            get
            {
                return MyGrowRate;
            }
        }
        public bool Enable
        {
            get
            {
                return MyEnable;
            }
            // Turning scaling on runs Change at once, so the layout catches up with whatever size
            // the form has now.
            set
            {
                MyEnable = value;
                if (MyEnable)
                {
                    Change();
                }
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Takes the form's present state as the new base and rebuilds the control list, so call it
        /// while the form is at the size it should be measured from.
        /// </summary>
        public void Reset()
        {
            // Use this before changing size
            XMin = TheForm.MinimumSize.Width;
            YMin = TheForm.MinimumSize.Height;

            XSize = TheForm.Size.Width;
            YSize = TheForm.Size.Height;
            XClient = TheForm.ClientSize.Width;
            YClient = TheForm.ClientSize.Height;
            FName = TheForm.Font.Name;
            FSize = TheForm.Font.SizeInPoints;
            FStyle = TheForm.Font.Style;
            MyGrowRate = 1;
            ControlList.Clear();
            int i, j;
            for (j = TheForm.Controls.Count, i = 0;i< j;i++)
            {
                Append(TheForm.Controls[i]);
            }
            // Scaling is switched off here; set Enable again afterwards.
            MyEnable = false;
        }
        /// <summary>
        /// Re-records only this control's base from its current bounds and font; its children keep
        /// their entries. Controls outside this form, or not in the list, are ignored.
        /// </summary>
        public void Reset(Control the_control)
        {
            //If the_control is dependant member of the_form,
            if (the_control.TopLevelControl == TheForm)
            {
                foreach (ControlItem c in ControlList)
                {
                    if (Object.ReferenceEquals(c.TheControl, the_control))
                    {
                        c.Reset();
                        break;
                    }
                }
             }
        }
        /// <summary>
        /// Children of a control that is not in the list are not visited, because the recursion
        /// runs only when the control itself is found.
        /// </summary>
        public void Remove(Control the_control)
        {
            //If the_control is dependant member of the_form,
            if (the_control.TopLevelControl == TheForm)
            {
                foreach (ControlItem c in ControlList)
                {
                    if (Object.ReferenceEquals(c.TheControl, the_control))
                    {
                        int i, j;
                        // Children are removed first so nothing remains listed under a control
                        // that has left the list. The break right after ControlList.Remove ends
                        // the loop, so the enumerator is not used again.
                        for (j = the_control.Controls.Count, i = 0; i < j; i++)
                        {
                            Remove(the_control.Controls[i]);
                        }
                        ControlList.Remove(c);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Walks the tree depth-first, adding each parent before its children. Update walks the
        /// list in that order, so a parent is resized before its children measure against its
        /// client area. Splitters and scroll bars, along with their children, are skipped unless
        /// they carry a SizerTag.
        /// </summary>
        public void Append(Control the_control)
        {
            //If the_control is dependant member of the_form,
            if (the_control.TopLevelControl == TheForm)
            {
                bool can_use = false;
                // If the control has SizerTag,
                if (the_control.Tag is SizerTag)
                {
                    can_use = true;
                }
                else if (!(the_control is Splitter || the_control is HScrollBar || the_control is VScrollBar))
                {
                    can_use = true;
                }
                if (can_use)
                {
                    //  Add the_control
                    ControlItem c = new ControlItem(the_control);
                    ControlList.Add(c);
                    // When the form is already scaled, the new control's current bounds become its
                    // base and are scaled at once to the present rate. Its children are appended
                    // after this, so their margins are measured against the parent's new size.
                    if (MyGrowRate != 1)
                    {
                        c.Refont(MyGrowRate, null);
                        c.Resize(MyGrowRate);
                    }
                    int i, j;
                    for (j = the_control.Controls.Count, i = 0; i < j; i++)
                    {
                        Append(the_control.Controls[i]);
                    }
                }
             }
        }
        /// <summary>
        /// Can be called directly with any rate. A new FontList per call means fonts are shared
        /// only within this pass. Controls that have since left the form are skipped but stay in
        /// the list.
        /// </summary>
        public void Update(float grow_rate)
        {
            FontList fs = new FontList();
            float fsize = FSize * grow_rate;
            TheForm.Font = fs.Find(FName, fsize, FStyle);
            int i;
            int j = ControlList.Count;
            for (i = 0; i < j; i++)
            {
                ControlItem c = (ControlItem)ControlList[i];
                if (c.TheControl.TopLevelControl == TheForm)
                {
                    c.Refont(grow_rate, fs);
                    c.Resize(grow_rate);
                }
            }
            // Set last, so the comparison in Change sees the rate just applied.
            MyGrowRate = grow_rate;
        }
        /// <summary>
        /// Example with base 400x300: a form 800x450 is wider than 450*400/300 = 600, so the rate
        /// is 450/300 = 1.5. A form 500x600 is taller, so hf = 500*300/400 = 375 and the rate is
        /// 1.25. Integer division truncates before the rate is taken.
        /// </summary>
        private void Change()
        {
            // Change sizer
            int wf = TheForm.Width;
            int hf = TheForm.Height;
            if (wf > hf * XSize / YSize)
            {
                wf = hf * XSize / YSize;
            }
            else
            {
                hf = wf * YSize / XSize;
            }
            float rate = (float)hf / YSize;
            // Skips the pass when the rate is unchanged, such as a resize that only widens a form
            // already limited by its height.
            if (MyGrowRate != rate)
            {
                Update(rate);
            }
        }
        /// <summary>
        /// Scales the minimum size recorded by Reset.
        /// </summary>
        public void FormMin(float grow_rate)
        {
            // Set minimum size of the form
            int x = (int)(XMin * grow_rate);
            int y = (int)(YMin * grow_rate);
            TheForm.MinimumSize = new System.Drawing.Size(x, y);
        }
        /// <summary>
        /// Scales the base client size. Resizing the form this way raises its Resize event, so with
        /// Enable on, Change follows.
        /// </summary>
        public void FormSize(float grow_rate)
        {
            // Set the form's size
            int x = (int)(XClient * grow_rate);
            int y = (int)(YClient * grow_rate);
            TheForm.ClientSize = new System.Drawing.Size(x, y);
        }
        /// <summary>
        /// Subscribed in the constructor; does nothing while Enable is false.
        /// </summary>
        private void Resize(object sender, EventArgs e)
        {
            if (MyEnable)
            {
                Change();
            }
        }
        #endregion
        #region For Fields
        System.Windows.Forms.Form TheForm;

        int XMin;
        int YMin;

        int XSize;
        int YSize;
        int XClient;
        int YClient;

        /// <summary>
        /// The form's base font, recorded by Reset and scaled by Update.
        /// </summary>
        public string FName;
        public float FSize;
        public FontStyle FStyle;

        float MyGrowRate;

        ArrayList ControlList;

        bool MyEnable;
        #endregion
    }
    /// <summary>
    /// Put in a control's Tag to override the defaults; a control with no tag scales its font and
    /// both sizes. The parameterless constructor turns all three off, so such a control keeps its
    /// font and size but is still repositioned by its anchors.
    /// </summary>
    public class SizerTag
    {
        // Tag property for sizable control

        public bool CanFont;
        public bool CanSizeX;
        public bool CanSizeY;
        public SizerTag()
        {
            // Constructor
            CanFont = false;
            CanSizeX = false;
            CanSizeY = false;
        }
        public SizerTag(bool can_font, bool can_size_x, bool can_size_y)
        {
            // Constructor
            CanFont = can_font;
            CanSizeX = can_size_x;
            CanSizeY = can_size_y;
        }
    }
}

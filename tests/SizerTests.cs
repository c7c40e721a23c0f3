/*
 * Tests Sizer end to end with xUnit. Each test builds a form with MakeForm and places controls
 * with Add. It then drives scaling by resizing the window while Enable is on, or by calling
 * Update, FormMin, FormSize, Append, Remove or Reset directly. Finally it compares fonts and
 * bounds. Scaled figures drop their fraction, so 75 x 1.5 = 112.5 is expected as 112.
 */
using System.Drawing;
using System.Windows.Forms;
using Library;
using Xunit;

// Each test drives a real Sizer on a real form, as a program does. Expected figures are worked
// out by hand from the bounds given here.
public class SizerTests
{
    // A form with a 400 x 300 client area and a 10 pt font.
    static Form MakeForm()
    {
        Form form = new Form();
        form.ClientSize = new Size(400, 300);
        form.Font = new Font("Arial", 10);
        return form;
    }

    // A control with a 10 pt font of its own, at the given bounds in the_parent.
    static T Add<T>(Control the_parent, int left, int top, int width, int height) where T : Control, new()
    {
        T control = new T();
        // Setting the font on the control gives it a font of its own instead of the one it would
        // take from its parent.
        control.Font = new Font("Arial", 10);
        control.SetBounds(left, top, width, height);
        the_parent.Controls.Add(control);
        return control;
    }

    [Fact]
    public void ResizingTheWindowScalesTheForm()
    {
        Form form = MakeForm();
        form.Size = new Size(400, 300);
        Label label = Add<Label>(form, 20, 10, 75, 21);
        Sizer sizer = new Sizer(form);
        sizer.Enable = true;
        // Going from 400 x 300 to 1000 x 450 gives rates of 2.5 and 1.5. The smaller one, 1.5, is
        // expected, so 10 pt becomes 15 and the label's 20, 10, 75, 21 becomes 30, 15, 112, 31.
        form.Size = new Size(1000, 450);
        Assert.Equal(1.5f, sizer.GrowRate);
        Assert.Equal(15f, form.Font.SizeInPoints);
        Assert.Equal(15f, label.Font.SizeInPoints);
        Assert.Equal(new Rectangle(30, 15, 112, 31), label.Bounds);
    }

    [Fact]
    public void RateFollowsTheSmallerSideOnlyWhileEnabled()
    {
        Form form = MakeForm();
        form.Size = new Size(400, 300);
        Label label = Add<Label>(form, 20, 10, 75, 21);
        Sizer sizer = new Sizer(form);
        // Off: a resize changes nothing; turning it on applies the size at once.
        form.Size = new Size(1000, 450);
        Assert.Equal(1f, sizer.GrowRate);
        Assert.Equal(new Rectangle(20, 10, 75, 21), label.Bounds);
        sizer.Enable = true;
        Assert.Equal(1.5f, sizer.GrowRate);
        // Still wide, the same rate: a control moved by hand stays where it is.
        label.Left = 0;
        // 800 / 400 = 2 and 450 / 300 = 1.5, so the smaller side still gives 1.5.
        form.Size = new Size(800, 450);
        Assert.Equal(0, label.Left);
        // Tall: the width decides, 200 / 400.
        form.Size = new Size(200, 900);
        Assert.Equal(0.5f, sizer.GrowRate);
        // The bounds come from the recorded 20, 10, 75, 21 and not from the hand-set Left of 0.
        // Halved, they give 10, 5, 37, 10.
        Assert.Equal(new Rectangle(10, 5, 37, 10), label.Bounds);
    }

    [Fact]
    public void UpdateScalesFontsAndNestedControls()
    {
        Form form = MakeForm();
        Label first = Add<Label>(form, 20, 10, 75, 21);
        Label second = Add<Label>(form, 20, 40, 75, 21);
        Panel panel = Add<Panel>(form, 20, 80, 200, 100);
        Label child = Add<Label>(panel, 10, 10, 50, 20);
        Label docked = Add<Label>(form, 0, 0, 400, 30);
        docked.Dock = DockStyle.Bottom;
        Sizer sizer = new Sizer(form);
        sizer.Update(1.5f);
        Assert.Equal(1.5f, sizer.GrowRate);
        Assert.Equal(15f, form.Font.SizeInPoints);
        Assert.Equal(15f, first.Font.SizeInPoints);
        // Both labels started with equal 10 pt fonts, and they are expected to share one scaled
        // Font object.
        Assert.Same(first.Font, second.Font);
        // The nested label is scaled in its panel's coordinates: 10, 10, 50, 20 times 1.5.
        Assert.Equal(new Rectangle(15, 15, 75, 30), child.Bounds);
        Assert.Equal(15f, docked.Font.SizeInPoints);
        // The docked label's font scales, but its height of 30 is expected to stay unchanged.
        Assert.Equal(30, docked.Height);
    }

    [Fact]
    public void AnchorsKeepTheScaledMargins()
    {
        Form form = MakeForm();
        Label near = Add<Label>(form, 20, 10, 75, 21);
        Label far = Add<Label>(form, 300, 250, 75, 21);
        far.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
        Label both = Add<Label>(form, 20, 50, 355, 201);
        both.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
        Label neither = Add<Label>(form, 100, 100, 51, 21);
        neither.Anchor = AnchorStyles.None;
        Sizer sizer = new Sizer(form);
        sizer.Update(1.5f);
        Assert.Equal(new Rectangle(30, 15, 112, 31), near.Bounds);
        // Margins 25 and 29 become 37 and 43.
        Assert.Equal(new Rectangle(251, 226, 112, 31), far.Bounds);
        // Margins 20, 25, 50 and 49 become 30, 37, 75 and 73 in the 400 x 300 client area.
        Assert.Equal(new Rectangle(30, 75, 333, 152), both.Bounds);
        // Centred on 125, 110.
        Assert.Equal(new Rectangle(87, 95, 76, 31), neither.Bounds);
    }

    [Fact]
    public void FormMinAndFormSizeScaleTheHomeSizes()
    {
        Form form = MakeForm();
        form.MinimumSize = new Size(201, 101);
        Sizer sizer = new Sizer(form);
        sizer.FormMin(1.5f);
        sizer.FormSize(1.5f);
        // 201 x 1.5 = 301.5 and 101 x 1.5 = 151.5, with the fractions dropped.
        Assert.Equal(new Size(301, 151), form.MinimumSize);
        // FormSize scales the recorded 400 x 300 client area, not the outer window size.
        Assert.Equal(new Size(600, 450), form.ClientSize);
    }

    [Fact]
    public void AppendScalesAControlAddedWhileScaled()
    {
        Form form = MakeForm();
        Sizer sizer = new Sizer(form);
        sizer.Update(1.5f);
        Panel panel = Add<Panel>(form, 20, 80, 100, 50);
        Label child = Add<Label>(panel, 10, 10, 50, 20);
        // The panel was added after Update(1.5). Append is expected to bring it and its child to
        // that rate, so 20, 80, 100, 50 becomes 30, 120, 150, 75.
        sizer.Append(panel);
        Assert.Equal(new Rectangle(30, 120, 150, 75), panel.Bounds);
        Assert.Equal(new Rectangle(15, 15, 75, 30), child.Bounds);
        Assert.Equal(15f, child.Font.SizeInPoints);
    }

    [Fact]
    public void RemoveResetAndOtherFormsKeepTheListCurrent()
    {
        Form form = MakeForm();
        Panel panel = Add<Panel>(form, 20, 80, 100, 50);
        Label child = Add<Label>(panel, 10, 10, 50, 20);
        Label moved = Add<Label>(form, 20, 10, 75, 21);
        Sizer sizer = new Sizer(form);
        // After Remove, the panel and its child are expected to stay exactly as placed at rate 2.
        sizer.Remove(panel);
        moved.Left = 40;
        // Reset(moved) takes the hand-set Left of 40 as home. At rate 2 the label then becomes 80,
        // 20, 150, 42.
        sizer.Reset(moved);
        sizer.Update(2f);
        Label stranger = Add<Label>(MakeForm(), 20, 10, 75, 21);
        // A control on another form is expected to be left untouched by Append.
        sizer.Append(stranger);
        Assert.Equal(new Rectangle(20, 80, 100, 50), panel.Bounds);
        Assert.Equal(new Rectangle(10, 10, 50, 20), child.Bounds);
        Assert.Equal(new Rectangle(80, 20, 150, 42), moved.Bounds);
        Assert.Equal(new Rectangle(20, 10, 75, 21), stranger.Bounds);
    }

    [Fact]
    public void ResetRecordsTheFormAsHomeAgain()
    {
        Form form = MakeForm();
        form.Size = new Size(400, 300);
        Label label = Add<Label>(form, 20, 10, 75, 21);
        Sizer sizer = new Sizer(form);
        sizer.Enable = true;
        form.Size = new Size(600, 450);
        form.MinimumSize = new Size(300, 200);
        // Reset is expected to set the rate back to 1 and turn Enable off. It also records the
        // current form sizes, plus the label's already scaled 30, 15, 112, 31 and 15 pt, as home,
        // so Update(2) doubles those values.
        sizer.Reset();
        Assert.Equal(1f, sizer.GrowRate);
        Assert.False(sizer.Enable);
        Assert.Equal(new Size(600, 450), sizer.HomeSize);
        Assert.Equal(form.ClientSize, sizer.HomeClient);
        Assert.Equal(new Size(300, 200), sizer.HomeMin);
        sizer.Update(2f);
        Assert.Equal(new Rectangle(60, 30, 224, 62), label.Bounds);
        Assert.Equal(30f, label.Font.SizeInPoints);
    }

    [Fact]
    public void SizerTagPicksWhatScales()
    {
        Form form = MakeForm();
        Label held = Add<Label>(form, 20, 10, 75, 21);
        // With a default tag, only the position doubles; the font and size stay as they are.
        held.Tag = new SizerTag();
        Label picked = Add<Label>(form, 20, 40, 75, 21);
        // With these arguments, the font and the height double but the width is kept.
        picked.Tag = new SizerTag(true, false, true);
        Sizer sizer = new Sizer(form);
        sizer.Update(2f);
        Assert.Equal(10f, held.Font.SizeInPoints);
        Assert.Equal(new Rectangle(40, 20, 75, 21), held.Bounds);
        Assert.Equal(20f, picked.Font.SizeInPoints);
        Assert.Equal(new Rectangle(40, 80, 75, 42), picked.Bounds);
    }

    [Fact]
    public void ScrollBarsFollowOnlyWithASizerTag()
    {
        Form form = MakeForm();
        // The untagged horizontal bar is expected not to move or resize at all.
        HScrollBar bar = Add<HScrollBar>(form, 20, 80, 100, 17);
        VScrollBar tagged = Add<VScrollBar>(form, 200, 80, 17, 100);
        // With this tag, the vertical bar is expected to have its position and size doubled.
        tagged.Tag = new SizerTag(false, true, true);
        Sizer sizer = new Sizer(form);
        sizer.Update(2f);
        Assert.Equal(new Rectangle(20, 80, 100, 17), bar.Bounds);
        Assert.Equal(new Rectangle(400, 160, 34, 200), tagged.Bounds);
    }
}

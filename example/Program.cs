/*
 * Builds a 400 x 300 form with a label, an anchored text box and button, a panel holding a check
 * box, and a tagged button, then hands the filled form to a Sizer and runs it so its layout scales
 * with the window.
 */
using System.Drawing;
using System.Windows.Forms;
using Library;

// The library's caller: a form laid out as a designer would, made to scale with its window.
static class Program
{
    static void Main()
    {
        Form form = new Form();
        form.Text = "LibSizer example";
        form.ClientSize = new Size(400, 300);
        // The form's 10 pt font is the base size that scaling starts from.
        form.Font = new Font("Arial", 10);

        Label label = new Label();
        label.Text = "Name";
        label.SetBounds(10, 10, 80, 20);

        TextBox box = new TextBox();
        box.SetBounds(100, 10, 290, 20);
        box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

        Button button = new Button();
        button.Text = "OK";
        button.SetBounds(300, 260, 90, 30);
        button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

        Panel panel = new Panel();
        panel.BorderStyle = BorderStyle.FixedSingle;
        panel.SetBounds(10, 50, 200, 120);
        CheckBox check = new CheckBox();
        check.Text = "In a panel";
        check.SetBounds(10, 10, 150, 24);
        panel.Controls.Add(check);

        // SizerTag(): this button keeps its font and size.
        Button held = new Button();
        held.Text = "Fixed";
        held.Font = new Font("Arial", 10);
        held.Tag = new SizerTag();
        held.SetBounds(10, 260, 80, 20);
        held.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

        // Every control is in place before the Sizer is built; the tests show that a control added
        // later has to be passed to Append.
        form.Controls.AddRange(new Control[] { label, box, button, panel, held });
        Sizer sizer = new Sizer(form);
        sizer.Enable = true;
        Application.Run(form);
    }
}

/*
 * Text box that checks its text against the chosen InputType when Validating fires, through a
 * handler attached in InitializeComponent. It cancels validation when the text does not parse as
 * that type.
 */
using LANNELIO;
using System.ComponentModel;

namespace Tirescan.Forms;

public class TypeTextBox : TextBox
{
    /// <summary>
    /// Selects which parse the Validating handler applies; String accepts any text.
    /// </summary>
    public enum EInputType
    {
        String = 0,
        Int16 = 1,
        Int32 = 2,
        Int64 = 3,
        Float = 4
    }

    private IContainer components;

    [DefaultValue(EInputType.String)]
    public EInputType InputType { get; set; }

    public TypeTextBox()
    {
        this.InitializeComponent();

        throw new Exception(this.ToString() + " ist noch nicht fertiggestellt");
    }


    protected override void OnPaint(PaintEventArgs pe)
    {
        base.OnPaint(pe);
    }

    private void TypeTextBox_Validating(object sender, CancelEventArgs e)
    {
        // Empty text always passes, for every input type.
        if (!string.IsNullOrEmpty(this.Text))
        {
            switch (InputType)
            {
                case EInputType.String:
                    break;

                case EInputType.Int16:
                    // The parses use the current culture. For example, "70000" fails Int16, whose
                    // range ends at 32767, but passes Int32.
                    if (!Int16.TryParse(this.Text, out _))
                    {
                        // Cancelling keeps focus in the box until the text is valid.
                        e.Cancel = true;
                    }

                    break;

                case EInputType.Int32:
                    if (!Int32.TryParse(this.Text, out _))
                    {
                        e.Cancel = true;
                    }

                    break;

                case EInputType.Int64:
                    if (!Int64.TryParse(this.Text, out _))
                    {
                        e.Cancel = true;
                    }

                    break;

                case EInputType.Float:
                    if (!Single.TryParse(this.Text, out _))
                    {
                        e.Cancel = true;
                    }

                    break;
            }
        }
    }


    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
        this.SuspendLayout();
        this.Validating += new CancelEventHandler(TypeTextBox_Validating);
        this.ResumeLayout(false);

    }
}

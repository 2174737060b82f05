/*
 * Chooses the check box's Image from a dark and a light variant. Whenever either variant, the
 * auto-brightness switch, the checked state or the back color changes, UpdateImage picks one and
 * assigns it. With automatic brightness, the choice follows the back color and the checked state;
 * without it, DefaultImage alone decides.
 */
using LANNELIO;
using System.ComponentModel;

namespace Tirescan.Forms;
public class TsCheckBox : CheckBox
{
    private Image imageDark = null;
    private Image imageLight = null;
    private IContainer components;

    [DefaultValue(null)]
    public Image ImageDark
    {
        get => imageDark;
        set
        {
            imageDark = value;
            UpdateImage();
        }
    }

    [DefaultValue(null)]
    public Image ImageLight
    {
        get => imageLight;
        set
        {
            imageLight = value;
            UpdateImage();
        }
    }

    /// <summary>
    /// Setting this does not refresh the image; the new value takes effect at the next UpdateImage
    /// call.
    /// </summary>
    public EBrightness DefaultImage
    {
        get;
        set;
    }

    [DefaultValue(true)]
    public bool EnableAutoImageBrightness
    {
        get
        {
            return _enableAutoImageBrightness;
        }
        set
        {
            // The image is refreshed only on an actual change.
            if (value != EnableAutoImageBrightness)
            {
                _enableAutoImageBrightness = value;
                UpdateImage();
            }
        }
    }

    private bool _enableAutoImageBrightness = true;

    public TsCheckBox()
    {
        this.InitializeComponent();
        this.UpdateImage();

    }

    private void UpdateImage()
    {
        // With neither image set, Image is left as it is.
        if (ImageLight != null || ImageDark != null)
        {
            Image MarkedImage;

            if (EnableAutoImageBrightness)
            {
                // The light image is used only on a dark background while unchecked. When the box
                // is checked, or the background is light, the dark image wins if it is present.
                if (ImageLight != null && Colors.IsColorDark(BackColor) && !Checked)
                {
                    MarkedImage = ImageLight;
                }
                else if (ImageDark != null)
                {
                    MarkedImage = ImageDark;
                }
                else
                {
                    // This branch is reached only when ImageDark is null, so it yields ImageLight.
                    MarkedImage = ImageDark ?? ImageLight;
                }
            }
            else
            {
                // DefaultImage Dark selects ImageLight; any other value selects ImageDark.
                MarkedImage = DefaultImage == EBrightness.Dark ? ImageLight : ImageDark;
            }

            // Image is assigned only when the choice differs from the current one.
            if (Image != MarkedImage)
            {
                Image = MarkedImage;
            }
        }
    }
        protected override void OnCheckedChanged(EventArgs e)
    {
        base.OnCheckedChanged(e);

        UpdateImage();
    }

    protected override void OnBackColorChanged(EventArgs e)
    {
        base.OnBackColorChanged(e);

        UpdateImage();
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
        base.OnPaint(pe);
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
        this.components = new System.ComponentModel.Container();      

    }
}

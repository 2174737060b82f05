using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Versioning;

namespace Tirescan.Ocr;

public static class OcrBuilder
{
    /// <summary>
    /// Filter for OCR JSON files in the working directory
    /// </summary>
    public static string JSON_FILE_IDENTIFICATION = "*.json";
    /// <summary>
    /// Filter for OCR Images in the working directory
    /// </summary>
    public static string IMAGE_FILE_IDENTIFICATION = "*_Picture.jpg";
}

/// <summary>
/// Encapsulates all important data of a tire ocr analysis.
/// </summary>
[Serializable]
[XmlRoot("OcrLabel")]
public class OcrLabel : INotifyPropertyChanged
{
    /// <summary>The <see cref="Plausibility"/> of a label that no plausibility was read for.</summary>
    public const int FAILURE = -1;

    private string _name = "";
    private string _original_fieldname = "";
    private bool _isEnabled = true;
    
    [XmlElement("Type")]
    private EOcrLabelType _type;
    private int _plausibility = -1;
    private bool verified = false;
    private bool isMistakenlyDetected = false;
    private string _ocrText;
    private string _original_OcrText;
    private EOcrStatus _status;
    private string _correctedText;
    private Rectangle _areaOnImage;

    public event PropertyChangedEventHandler PropertyChanged;
    public event EventHandler StatusChanged;
    public event EventHandler EnabledChanged;

    [DefaultValue(EOcrLabelType.NotSpecified)]
    public EOcrLabelType Type
    {
        get { return _type; }
        set
        {
            if (_type != value)
            {
                _type = value;
                RaisePropertyChanged(nameof(Type));
            }
        }
    }

    [DefaultValue("")]
    [XmlElement("Name")]
    public string Name
    {
        // An empty or null name falls back to Original_Fieldname, so clearing Name shows the
        // original field name again.
        get => string.IsNullOrEmpty(_name) ? Original_Fieldname : _name;
        set
        {
            // Compares against the fallback value, so setting Name to the current
            // Original_Fieldname stores nothing and raises no event.
            if (value != this.Name)
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }
    }

    [DefaultValue("")]
    [XmlElement("OriginalFieldname")]
    public string Original_Fieldname
    {
        get => _original_fieldname;
        set
        {
            if (value != this.Original_Fieldname)
            {
                _original_fieldname = value;
                RaisePropertyChanged(nameof(Original_Fieldname));
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether a field is disabled.
    /// If a field is disabled, the value should never be counted as plausibility hit.
    /// </summary>
    [DefaultValue(true)]
    [XmlElement("IsEnabled")]
    public bool IsEnabled
    {
        get { return _isEnabled; }
        set
        {
            if (value != this.IsEnabled)
            {
                _isEnabled = value;
                EnabledChanged?.Invoke(this, EventArgs.Empty);
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }
    }

    [DefaultValue("")]
    [Bindable(true)]
    public string Text
    {
        get
        {
            // A null CorrectedText means no correction, so the OCR text shows through; the result
            // is never null.
            string text = this.CorrectedText ?? this.OcrText;
            return text ?? "";
        }
    }

    public bool IsTextDetected => !string.IsNullOrEmpty(OcrText);
    public bool HasValidStatus => this.IsEnabled && !this.IsMistakenlyDetected;

    [XmlElement("IsVerfied")]
    public bool IsVerfied
    {
        // Read from Status rather than the stored flag, so a correction or a mistaken-detection
        // mark makes this false even after true was set.
        get => Status == EOcrStatus.Verified;
        set
        {
            if (value)
            {
                // Verifying drops any correction and mistaken-detection mark, since Verified ranks
                // below both in UpdateStatus.
                this.isMistakenlyDetected = false;
                this.CorrectedText = null;
            }
            this.verified = value;
            UpdateStatus();
        }
    }

    [XmlElement("IsMistakenlyDetected")]
    public bool IsMistakenlyDetected
    {
        get
        {
            return Status == EOcrStatus.MistakenlyDetected;
        }
        set
        {
            if (value)
            {
                // Clears the verified flag and correction so that unmarking later falls back to
                // Detected or NotDetected rather than an old state.
                this.verified = false;
                this.CorrectedText = null;
            }
            this.isMistakenlyDetected = value;
            UpdateStatus();
        }
    }

    public bool IsWrongText => Status == EOcrStatus.WrongText;
    public bool IsCorrected => Status == EOcrStatus.WrongText || Status == EOcrStatus.MistakenlyDetected || Status == EOcrStatus.MistakenlyNotDetected;

    /// <summary>
    /// The OCR detected text. If not set, the original OCR text will be returned.
    /// </summary>
    [DefaultValue(null)]
    [Bindable(true)]
    [XmlElement("OcrText")]
    public string OcrText
    {
        get
        {
            // An empty stored value falls back to the original text, so OcrText cannot be cleared
            // while Original_OcrText is set.
            if (string.IsNullOrEmpty(_ocrText)) return Original_OcrText;
            return _ocrText;
        }
        set
        {
            if (value != this.OcrText)
            {
                _ocrText = value;
                // Status must be recomputed before the events fire, so handlers see the new
                // Detected or NotDetected state.
                UpdateStatus();
                RaisePropertyChanged(nameof(OcrText));
                RaisePropertyChanged(nameof(Text));
            }
        }
    }

    /// <summary>
    /// The text originally detected by the OCR.
    /// </summary>
    [DefaultValue(null)]
    [Bindable(true)]
    [XmlElement("OriginalOcrText")]
    public string Original_OcrText
    {
        get { return _original_OcrText; }
        set
        {
            if (value != this.Original_OcrText)
            {
                _original_OcrText = value;
                UpdateStatus();
                RaisePropertyChanged(nameof(Original_OcrText));
            }
        }
    }

    /// <summary>
    /// The status is separated from CorrectedText and IsMistakenlyDetected, to create a single point of status checking.
    /// </summary>
    [DefaultValue(EOcrStatus.NotDetected)]
    [XmlIgnore]
    public EOcrStatus Status
    {
        get => _status;
        protected set
        {
            if (value != Status)
            {
                _status = value;
                StatusChanged?.Invoke(this, EventArgs.Empty);
                RaisePropertyChanged(nameof(Status));
            }
        }
    }

    /// <summary>
    /// Gets or sets the corrected text. If the value is null, <see cref="Text"/> returns the OCR text.
    /// </summary>
    [DefaultValue(null)]
    [Bindable(true)]
    [XmlElement("CorrectedText")]
    public string CorrectedText
    {
        get => _correctedText;
        set
        {
            if (value != this.CorrectedText)
            {
                // A value equal to the OCR text, or empty when there is no OCR text, counts as no
                // correction and is stored as null.
                if ((value == this.OcrText) || (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(this.OcrText)))
                {
                    // Keeping it null leaves the status Detected or Verified instead of WrongText.
                    value = null;
                }
                _correctedText = value;
                RaisePropertyChanged(nameof(CorrectedText));
                RaisePropertyChanged(nameof(Text));
                // Must be called in every case, because the modelled states are also depending on the fact that CorrectedText is null or not
                this.UpdateStatus();
            }
        }
    }

    [DefaultValue(-1)]
    [XmlElement("Plausibility")]
    public int Plausibility
    {
        get => _plausibility;
        set
        {
            if (value != this.Plausibility)
            {
                // Clamped to -1..100; -1 is the default, so for example 150 is stored as 100 and
                // -5 as -1.
                if (value < -1) value = -1;
                if (value > 100) value = 100;
                _plausibility = value;
                RaisePropertyChanged(nameof(Plausibility));
            }
        }
    }

    [XmlElement("AreaOnImage")]
    public Rectangle AreaOnImage
    {
        get => _areaOnImage;
        set
        {
            if (value != this.AreaOnImage)
            {
                _areaOnImage = value;
                RaisePropertyChanged(nameof(AreaOnImage));
            }
        }
    }

    public OcrLabel()
    {
    }


    public OcrLabel(EOcrLabelType labelType)
    {
        this.Type = labelType;
    }

    public OcrLabel(EOcrLabelType labelType, string name)
        : this(labelType)
    {
        this.Name = name;
    }

    /// <summary>
    /// Precedence: mistakenly detected, then a correction, then verified, then detected, then not
    /// detected; the first match wins.
    /// </summary>
    public void UpdateStatus()
    {
        if (this.isMistakenlyDetected)
        {
            this.Status = EOcrStatus.MistakenlyDetected;
            return;
        }

        if (this.CorrectedText != null)
        {
            // A correction with no OCR text means the field was missed: MistakenlyNotDetected,
            // otherwise WrongText.
            if (string.IsNullOrEmpty(this.OcrText))
                this.Status = EOcrStatus.MistakenlyNotDetected;
            else
                this.Status = EOcrStatus.WrongText;
            return;
        }
        if (this.verified)
        {
            this.Status = EOcrStatus.Verified;
            return;
        }
        if (this.IsTextDetected)
        {
            this.Status = EOcrStatus.Detected;
            return;
        }
        this.Status = EOcrStatus.NotDetected;
    }

    public void ResetCorrection()
    {
        // The flag is cleared before CorrectedText changes so the status recomputed by that setter
        // no longer reports MistakenlyDetected; if CorrectedText is already null its setter does
        // not run, so UpdateStatus is called afterwards as well.
        this.isMistakenlyDetected = false;
        this.CorrectedText = null;
        this.UpdateStatus();
    }

    /// <summary>
    /// Creates a bitmap containing an image section with at least a size given by <c>minSize</c> and containing the label at the center.
    /// </summary>
    /// <remarks>
    /// For example: <c>minSize</c> = (150, 0) -> Label height = 200 -> Label Width = 50 -> Output Width = 150; Output Height = 200
    /// If an enlarged section exceeds the image bounds, it is shifted back into the image in the direction it exceeds.
    /// If no image section could be cropped (no image given or AreaOnImage is empty), null will be returned
    /// Otherwise a Bitmap will be returned.
    /// </remarks>
    /// <param name="image">Image from which the image section should be cropped</param>
    /// <param name="minSize">Size as minimum size that should be cropped from the image</param>
    /// <returns>Bitmap containing the image section if possible, otherwise null</returns>
    public Bitmap GetImageSection(Image image, Size minSize)
    {
        Bitmap bmp = null;
        var img = image;
        var src = this.AreaOnImage;
        // src keeps the label area for the guide rectangle while bounds is widened into the crop
        // area.
        var bounds = this.AreaOnImage;
        if (img == null || src.IsEmpty)
            return null;

        int repositionX = 0, repositionY = 0;

        bool needsReposition = false;
        if (bounds.Width < minSize.Width)
        {
            // Offset of the label inside the crop; for example width 50 and minimum width 150 give
            // 50 pixels on each side.
            repositionX = (int)Math.Round(((minSize.Width - bounds.Width) / 2f));
            bounds.X -= repositionX;
            bounds.Width = minSize.Width;
            needsReposition = true;
            // Prevent crop area from exceeding the horizontal image boundaries
            if (bounds.X < 0)
            {
                // Shifting the crop right by the overflow moves the label left inside it by the
                // same amount, so the offset shrinks.
                repositionX += bounds.X;
                bounds.X = 0;
            }
            // Capped at the image width before the right-edge check, so the shift below cannot
            // push X negative.
            if (bounds.Width > img.Width)
                bounds.Width = img.Width;
            if (bounds.Right > img.Width)
            {
                // Shifting the crop left moves the label right inside it, so the offset grows by
                // the overflow.
                repositionX += bounds.Right - img.Width;
                bounds.X -= bounds.Right - img.Width;
            }
        }
        if (bounds.Height < minSize.Height)
        {
            // Same centring on the vertical axis: height 200 and minimum height 300 give 50 pixels
            // above.
            repositionY = (int)Math.Round(((minSize.Height - bounds.Height) / 2f));
            bounds.Y -= repositionY;
            bounds.Height = minSize.Height;
            needsReposition = true;
            // Prevent crop area from exceeding the vertical image boundaries
            if (bounds.Y < 0)
            {
                repositionY += bounds.Y;
                bounds.Y = 0;
            }
            if (bounds.Height > img.Height)
                bounds.Height = img.Height;
            if (bounds.Bottom > img.Height)
            {
                repositionY += bounds.Bottom - img.Height;
                bounds.Y -= bounds.Bottom - img.Height;
            }
        }
        if (!bounds.IsEmpty)
        {
            // The bitmap is not disposed here; the caller owns it.
            bmp = new Bitmap(bounds.Width, bounds.Height);
            using Graphics g = Graphics.FromImage(bmp);
            // Copies the crop area 1:1 in pixels; with no enlargement this is just the label area.
            g.DrawImage(img, 0, 0, bounds, GraphicsUnit.Pixel);
            if (needsReposition) //Add repositioning guide
            {
                // A gray rectangle offset by one pixel under a white one keeps the outline visible
                // on both light and dark backgrounds.
                g.DrawRectangle(Pens.Gray, repositionX + 1, repositionY + 1, src.Width, src.Height);
                g.DrawRectangle(Pens.White, repositionX, repositionY, src.Width, src.Height);
            }
        }


        return bmp;
    }

    /// <summary>
    /// Raises the event that a property has changed.
    /// </summary>
    /// <param name="propertyName">The name of the property that has changed.</param>
    protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public override string ToString()
    {
        return base.ToString() + " " + Name + " (" + Type + ")";
    }
}

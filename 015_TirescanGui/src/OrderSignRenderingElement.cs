/*
 * Draws a round, clickable sign for one tire position that shows its sequence text. A selected
 * sign gets a filled circle and white text. A custom sequence replaces the thin gray outline with
 * a configurable border and italic text. Text too wide for the circle is drawn with a
 * proportionally smaller font.
 */
using System.Drawing;
using System.Windows.Forms;
using LANNELIO;
using Tirescan.Core;
using Resources = Tirescan.Core.Properties.Resources;

namespace Tirescan.Gui
{
	public class OrderSignRenderingElement : ClickableRenderingElement<TirePosition>
	{
		public bool IsSelected { get; set; }

		public bool IsCustomSequence { get; set; }

		public string SequenceText { get; set; }

		public Color CustomSequenceColor { get; set; } = Color.FromArgb(200, 200, 200);

		public int CustomSequenceBorderWidth { get; set; } = 3;

		public Font Font { get; set; } = new("Segoe UI", 12);

		public OrderSignRenderingElement(object parent, string name) : base(parent, name)
		{
		}

		public OrderSignRenderingElement(object parent, string name, TirePosition clickObject) : base(parent, name, clickObject)
		{
		}

		public OrderSignRenderingElement(object parent, string name, TirePosition clickObject, Rectangle area) : base(parent, name, clickObject, area)
		{
		}

		public override void Draw(Graphics graphics)
		{
			var area = Area;
			Color color;
			if (IsSelected)
			{
				using var brush1 = new SolidBrush(ColorTranslator.FromHtml(Resources.ACTIVE_BLUE));
				graphics.FillEllipse(brush1, area);
				color = Color.White;
			}
			else
			{
				color = Color.FromArgb(112, 112, 112);
			}
			var font = Font;
			// Custom-sequence signs skip the default gray outline, so a border width of 0 or less
			// leaves them with no outline at all.
			if (IsCustomSequence)
			{
				if (CustomSequenceBorderWidth > 0)
				{
					using var pen = new Pen(IsSelected ? Colors.ChangeColorBrightness(ColorTranslator.FromHtml(Resources.ACTIVE_BLUE), 0.5f) : CustomSequenceColor, CustomSequenceBorderWidth);
					graphics.DrawEllipse(pen, area);
				}
				font = new Font(font, FontStyle.Italic);
			}
			else
			{
				using var pen = new Pen(Color.FromArgb(200, 200, 200));
				graphics.DrawEllipse(pen, area);
			}
			var sequenceText = SequenceText;
			if (!string.IsNullOrEmpty(sequenceText))
			{
				var sizeF = graphics.MeasureString(sequenceText, font);
				// The hint stays set on the caller's Graphics after Draw returns.
				graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;
				// Shift 1 pixel to the right to get a better centered text.
				area.Offset(1, 0);
				// This is the ratio of measured text width to the usable width, which leaves one
				// pixel on each side. For example, text 60 wide in a 32-wide area gives 60 / 30 =
				// 2, so a 12 pt font is redrawn at 6 pt. A ratio of 1 or less keeps the font
				// unchanged.
				var num1 = sizeF.Width / (area.Width - 2);
				if (num1 > 1)
				{
					using var font1 = new Font(font.FontFamily, font.SizeInPoints / num1, font.Style);
					TextRenderer.DrawText(graphics, sequenceText, font1, area, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				}
				else
				{
					TextRenderer.DrawText(graphics, sequenceText, font, area, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				}
			}
		}
	}
}

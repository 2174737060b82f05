/*
 * Defines the drawable pieces a layout renderer produces: each has a parent, a name and an Area,
 * and draws itself onto a Graphics. Text-and-image elements paint the image scaled into Area and
 * then any text into TextArea. Clickable elements also carry a typed ClickObject and answer hit
 * tests with ContainsPoint against Area. TireRenderingElement adds a selection outline on top of
 * that drawing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Tirescan.Core 
{
    public interface IRenderingElement 
    {
        /// <summary>
        /// The renderers in this code pass themselves as the parent.
        /// </summary>
        object? Parent {get;}
        string Name {get;}
        Rectangle Area {get;}
        bool IsSelected {get; set;}
        public void Draw(Graphics graphics);
    }

    /// <summary>
    /// A hit-testable element: a caller tests a point against it and then reads its click target.
    /// </summary>
    public interface IClickableRenderingElement : IRenderingElement
    {
        bool ContainsPoint(Point point);
    }

    public abstract class RenderingElement : IRenderingElement
    {
        public object? Parent {get; set;}
        public string Name {get; set;}
        public Rectangle Area {get; set;}
        public bool IsSelected {get; set;}

        public RenderingElement(object parent, string name)
        {
            Parent = parent;
            Name = name;
        }

        public RenderingElement(object parent, string name, Rectangle area)
            : this(parent, name)
        {
            Area = area;
        }

        public abstract void Draw(Graphics graphics);
    }

    public class TextImageRenderingElement : RenderingElement
    {
        public Image? Image {get; set;}
        public string Text {get; set;}
        public Font TextFont {get; set;} = new Font("Arial", 8.25f);
        public Color TextColor {get; set;} = Color.Black;
        public TextFormatFlags TextFormat {get; set;}
        /// <summary>
        /// Kept separate from Area and empty by default, so text appears only where a caller sets
        /// this rectangle.
        /// </summary>
        public Rectangle TextArea {get;set;}
        public TextImageRenderingElement(object parent, string name)
            :base(parent, name) {}
        public TextImageRenderingElement(object parent, string name, Rectangle area)
            :base(parent, name, area) {}
        

        public override void Draw(Graphics graphics)
        {
            // An element with no area draws nothing, neither image nor text.
            if (Area.IsEmpty)
            {
                return;
            }
            if (Image != null)
            {
                // The image is scaled to fill Area, whatever its own size.
                graphics.DrawImage(Image, Area);
            }
            if (!String.IsNullOrEmpty(Text))
            {
                // The format flags position the text inside TextArea, e.g. centred horizontally
                // for axle labels.
                TextRenderer.DrawText(graphics, Text, TextFont, TextArea, TextColor, TextFormat);
            }
        }
    }

    /// <summary>
    /// Draws like TextImageRenderingElement, but also carries a typed click target from
    /// ClickableRenderingElement.
    /// </summary>
    public class ClickableTextImageRenderingElement<T> : ClickableRenderingElement<T>
    {
        public Image? Image { get; set; }
        public string Text { get; set; }
        public Font TextFont { get; set; } = new Font("Arial", 8.25f);
        public Color TextColor { get; set; } = Color.Black;
        public TextFormatFlags TextFormat { get; set; }
        public Rectangle TextArea { get; set; }

        public ClickableTextImageRenderingElement(object parent, string? name)
            : base(parent, name) { }

        public ClickableTextImageRenderingElement(object parent, string? name, T clickObject)
            : base(parent, name, clickObject) { }

        public ClickableTextImageRenderingElement(object parent, string? name, T clickObject, Rectangle area)
            : base(parent, name, clickObject, area) { }


        public override void Draw(Graphics graphics)
        {
            if (Area.IsEmpty)
            {
                return;
            }
            if (Image != null)
            {
                graphics.DrawImage(Image, Area);
            }
            if (!String.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(graphics, Text, TextFont, TextArea, TextColor, TextFormat);
            }
        }
    }

    public class TireRenderingElement : ClickableTextImageRenderingElement<LANNELIO.TirePosition>
    {
        public TireRenderingElement(object parent, string? name)
            : base(parent, name) { }

        public TireRenderingElement(object parent, string? name, LANNELIO.TirePosition clickObject)
            : base(parent, name, clickObject) { }

        public TireRenderingElement(object parent, string? name, LANNELIO.TirePosition clickObject, Rectangle area)
            : base(parent, name, clickObject, area) { }

        public override void Draw(Graphics graphics)
        {
            base.Draw(graphics);
            // The outline is painted after the base image so it stays visible. It uses InfoBlue at
            // alpha 220 with a 3-pixel pen.
            if (IsSelected)
            {
                if (!Area.IsEmpty)
                {
                    var r = Area;
                    using (var p = new Pen(Color.FromArgb(220, LANNELIO.Colors.InfoBlue))
                    {
                        Width = 3f
                    })
                    {
                        LANNELIO.GraphicsExtensions.DrawRoundedRectangle(graphics, p, r, 3);
                    }
                    
                }
            }
            
        }
    }

    public class AxleRenderingElement : ClickableTextImageRenderingElement<LANNELIO.Axle>
    {
        public AxleRenderingElement(object parent, string? name, LANNELIO.Axle clickObject)
            : base(parent, name, clickObject) { }

        public AxleRenderingElement(object parent, string? name, LANNELIO.Axle clickObject, Rectangle area)
            : base(parent, name, clickObject, area) { }
    }

    public abstract class ClickableRenderingElement<T> : RenderingElement, IClickableRenderingElement
    {
        /// <summary>
        /// The model object a click resolves to: a tire position or an axle in the renderers here.
        /// It holds the default value when unset.
        /// </summary>
        public T? ClickObject {get; set;}

        public ClickableRenderingElement(object parent, string name)
            :base(parent, name) {}

        public ClickableRenderingElement(object parent, string name, T clickObject)
            :base(parent, name) 
            {
                ClickObject = clickObject;
            }

        public ClickableRenderingElement(object parent, string name, T clickObject, Rectangle area)
            :base(parent, name, area) 
            {
                ClickObject = clickObject;
            }

        /// <summary>
        /// Tests in layout coordinates. Rectangle.Contains includes the left and top edges but not
        /// the right and bottom ones.
        /// </summary>
        public bool ContainsPoint(Point point)
        {
            return this.Area.Contains(point);
        }
    }
}

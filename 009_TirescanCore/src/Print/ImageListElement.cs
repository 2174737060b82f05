namespace LANNELIO.Print
{
    /// <summary>One row of a printout list: a small sign and its text.</summary>
    public class ImageListElement
    {
        public Image Image { get; }
        public string Text { get; }

        public ImageListElement(Image image, string text)
        {
            Image = image;
            Text = text;
        }
    }
}

/*
 * A WPF window that shows a FlowDocument in the txtContent control and can save that document's
 * plain text to a file. The four dependency properties hold the content font family, size, style
 * and a read-only flag. SetContentString wraps a plain string into a new document. The Save As
 * handler reads the whole current document back as text and writes it to the chosen path.
 */
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using Cursors = System.Windows.Input.Cursors;
using FontFamily = System.Windows.Media.FontFamily;
using FontStyle = System.Windows.FontStyle;
using SystemFonts = System.Windows.SystemFonts;

namespace Tirescan.Forms
{
    public partial class TextContentWindow : Window
    {
        /// <summary>
        /// Dependency properties store their values through GetValue/SetValue. The defaults given
        /// here apply until a value is set: the system message font, size 12, a default FontStyle,
        /// and false for read-only.
        /// </summary>
        public static readonly DependencyProperty ContentFontFamilyProperty = DependencyProperty.Register(nameof(ContentFontFamily), typeof(FontFamily), typeof(TextContentWindow),
            new PropertyMetadata(SystemFonts.MessageFontFamily));
        public static readonly DependencyProperty ContentFontSizeProperty = DependencyProperty.Register(nameof(ContentFontSize), typeof(double), typeof(TextContentWindow),
            new PropertyMetadata(12D));
        public static readonly DependencyProperty ContentFontStyleProperty = DependencyProperty.Register(nameof(ContentFontStyle), typeof(FontStyle), typeof(TextContentWindow),
            new PropertyMetadata());
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(TextContentWindow),
            new PropertyMetadata(false));

        public TextContentWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Not a dependency property: it reads and replaces txtContent's document directly, so
        /// setting it discards the previous content.
        /// </summary>
        public FlowDocument ContentText
        {
            get => this.txtContent.Document;
            set => this.txtContent.Document = value;
        }

        public FontFamily ContentFontFamily
        {
            get => (FontFamily)GetValue(ContentFontFamilyProperty);
            set => SetValue(ContentFontFamilyProperty, value);
        }
        public double ContentFontSize
        {
            get => (double)GetValue(ContentFontSizeProperty);
            set => SetValue(ContentFontSizeProperty, value);
        }
        public FontStyle ContentFontStyle
        {
            get => (FontStyle)GetValue(ContentFontStyleProperty);
            set => SetValue(ContentFontStyleProperty, value);
        }
        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>
        /// Builds a one-paragraph document and replaces the current one. A null string gives an
        /// empty paragraph. For example, "abc" yields one FlowDocument holding one Paragraph with a
        /// single Run "abc".
        /// </summary>
        public void SetContentString(string content)
        {
            var doc = new FlowDocument();
            Paragraph para = new Paragraph();
            para.Inlines.Add(content ?? string.Empty);
            doc.Blocks.Add(para);

            this.ContentText = doc;
        }

        /// <summary>
        /// async void event handler, so every exception is caught here and passed to
        /// FormMessageHandler. The finally block restores the cursor whether saving succeeded,
        /// failed or was cancelled.
        /// </summary>
        private async void btnSaveAs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dlg = new Microsoft.Win32.SaveFileDialog();
                // The window title is proposed as the file name, and the filter lists .txt first,
                // then all files.
                dlg.FileName = this.Title;
                dlg.Filter = "(*.txt)|*.txt|(*.*)|*.*";
                if (dlg.ShowDialog() == true)
                {
                    this.Cursor = Cursors.Wait;
                    // A range from ContentStart to ContentEnd covers the whole document; its Text
                    // is plain text, so formatting is not written.
                    TextRange textRange = new TextRange(
                        // TextPointer to the start of content in the RichTextBox.
                        txtContent.Document.ContentStart,
                        // TextPointer to the end of content in the RichTextBox.
                        txtContent.Document.ContentEnd
                    );
                    await System.IO.File.WriteAllTextAsync(dlg.FileName, textRange.Text);
                    await Task.Delay(5000);
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                this.Cursor = null;
            }
        }
    }
}

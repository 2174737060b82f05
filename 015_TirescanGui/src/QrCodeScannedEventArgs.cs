/*
 * Carries scanned QR code text and a settable IsHandled flag for handlers.
 */
namespace Tirescan.Gui
{
  public class QrCodeScannedEventArgs : EventArgs
  {

    public string Content { get; set; }

    public bool IsHandled { get; set; }

    public QrCodeScannedEventArgs(string content)
    {
      this.Content = content;
    }
  }
}

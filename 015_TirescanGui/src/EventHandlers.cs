namespace Tirescan.Gui
{
    public delegate void ApiCommandEventHandler(object sender, ApiCommandEventArgs e);
    public delegate void QrCodeScannedEventHandler(object sender, QrCodeScannedEventArgs e);
    public delegate void StartButtonPressedEventHandler(object sender, StartButtonPressedEventArgs e);
    public delegate void StartButtonReleasedEventHandler(object sender, StartButtonReleasedEventArgs e);
    public delegate void InputMismatchEventHandler(object sender, InputPlausibilityEventArgs e);
    public delegate void TireClickedEventHandler(object sender, TireClickedEventArgs e);
    public delegate void AxleClickedEventHandler(object sender, AxleClickedEventArgs e);
    public delegate void TireArticleSelectedEventHandler(object sender, TireArticleSelectedEventArgs e);
    public delegate void FilteredTableChangingEventHandler(object sender, DataViewEventArgs e);
}

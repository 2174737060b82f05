namespace Tirescan.Barcode;

public delegate void ScannedEventHandler(object sender, ScannedEventArgs e);

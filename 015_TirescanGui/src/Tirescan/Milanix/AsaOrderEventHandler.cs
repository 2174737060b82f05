namespace Tirescan.Milanix;

public delegate void AsaOrderEventHandler(object sender, AsaOrderEventArgs e);

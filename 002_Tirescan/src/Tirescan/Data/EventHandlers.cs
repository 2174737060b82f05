namespace Tirescan.Data
{
    public delegate void MapEventHandler(object sender, MapEventArgs e);

    public delegate void MeasurePointEventHandler(object sender, MeasurePointEventArgs e);

    public delegate void TireMapSegmentEventHandler(object sender, TireMapSegmentEventArgs e);

    public delegate void PictureDataChangedEventHandler(object sender, PictureDataChangedEventArgs e);

    public delegate void CustomPropertyEventHandler(object sender, CustomPropertyEventArgs e);

    public delegate void CustomPropertyCollectionChangedEventHandler(object sender, CustomPropertyCollectionChangedEventArgs e);

    public delegate void DropDownListChangedEventHandler(object sender, DropDownListChangedEventArgs e);
}

namespace Tirescan.Gui
{
    /// <summary>
    /// To which tires the article chosen in FindTireDlg is applied (SingleTire: only the tire the dialog was opened for).
    /// </summary>
    public enum EApplySelection
    {
        SingleTire,
        AxleWise,
        AllTires
    }
}

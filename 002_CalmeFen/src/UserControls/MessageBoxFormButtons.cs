namespace UserControls
{
    /// <summary>
    /// Button sets that MessageBoxForm.Show lays out.
    /// </summary>
    public enum MessageBoxFormButtons
    {
        OK,
        OKCancel,
        RetryCancel,
        YesNo,
        YesNoCancel,
        LocateLogOpenClose,
        LogOpenClose,
        UpgradeContinue
    }
}

namespace VALMEBEX.Client.Model
{
    /// <summary>
    /// The stages of a scan that the main window shows in turn.
    /// </summary>
    public enum ScanStage
    {
        Start,
        Progress,
        Result
    }
}

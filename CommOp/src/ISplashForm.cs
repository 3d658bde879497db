namespace CommOp
{
    /// <summary>
    /// A splash screen that shows what the program is doing while it loads.
    /// </summary>
    public interface ISplashForm
    {
        void SetStatusInfo(string NewStatusInfo);
    }
}

namespace TELTATRO.Communication.UI.Components.Model;

public class BeforeEmailQueuedEventArgs
{
    /// <summary>
    /// Set to true to stop the email from being queued.
    /// </summary>
    public bool Cancel { get; set; }
}

/*
 * A Prism notification with a nullable Confirmed flag, so it can report three outcomes: true,
 * false or null.
 */
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TeachBench.Base.Interactivity
{
    public class CancelableConfirmation : Notification
    {
        public bool? Confirmed { get; set; }
    }
}

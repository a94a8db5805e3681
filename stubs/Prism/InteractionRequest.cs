// Stand-in for Prism's Microsoft.Practices.Prism.Interactivity.InteractionRequest: a view model
// raises a request, and a trigger in the view runs an action (a window, a file dialog) for it.
using System;
using System.Windows.Interactivity;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.codeplex.com/prism", "Microsoft.Practices.Prism.Interactivity.InteractionRequest")]
[assembly: XmlnsDefinition("http://www.codeplex.com/prism", "Microsoft.Practices.Prism.Regions")]

namespace Microsoft.Practices.Prism.Interactivity.InteractionRequest
{
    /// <summary>The content of a request: a title and any content.</summary>
    public class Notification
    {
        public string Title { get; set; }
        public object Content { get; set; }
    }

    /// <summary>A notification the user answers with yes or no.</summary>
    public class Confirmation : Notification
    {
        public bool Confirmed { get; set; }
    }

    public interface IInteractionRequest
    {
        event EventHandler<InteractionRequestedEventArgs> Raised;
    }

    public class InteractionRequestedEventArgs : EventArgs
    {
        public InteractionRequestedEventArgs(Notification context, Action callback)
        {
            Context = context;
            Callback = callback;
        }

        public Notification Context { get; private set; }

        /// <summary>Run by the view when the interaction is over.</summary>
        public Action Callback { get; private set; }
    }

    public class InteractionRequest<T> : IInteractionRequest where T : Notification
    {
        public event EventHandler<InteractionRequestedEventArgs> Raised;

        public void Raise(T context)
        {
            Raise(context, c => { });
        }

        public void Raise(T context, Action<T> callback)
        {
            Raised?.Invoke(this, new InteractionRequestedEventArgs(context, () => callback(context)));
        }
    }

    /// <summary>Runs its actions when the bound request is raised.</summary>
    public class InteractionRequestTrigger : EventTrigger
    {
        protected override string GetEventName() => "Raised";
    }
}

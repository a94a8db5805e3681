// Stand-in for System.Windows.Interactivity: attached triggers, trigger actions and behaviours,
// written from what the tree's XAML and code use of them.
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/expression/2010/interactivity", "i")]

namespace System.Windows.Interactivity
{
    /// <summary>An object that can be attached to a host element.</summary>
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    /// <summary>A Freezable collection whose items follow the host it is attached to.</summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        protected AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (AssociatedObject == dependencyObject)
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException("The collection is already attached to another object.");
            AssociatedObject = dependencyObject;
            foreach (T item in this)
                item.Attach(dependencyObject);
        }

        public void Detach()
        {
            foreach (T item in this)
                item.Detach();
            AssociatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (T item in e.OldItems)
                    item.Detach();
            if (e.NewItems != null && AssociatedObject != null)
                foreach (T item in e.NewItems)
                    item.Attach(AssociatedObject);
        }
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore() => new TriggerCollection();
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    /// <summary>Holds the attached trigger and behaviour collections of an element.</summary>
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new FrameworkPropertyMetadata(null, OnCollectionChanged));

        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new FrameworkPropertyMetadata(null, OnCollectionChanged));

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        private static void OnCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (e.OldValue as IAttachedObject)?.Detach();
            (e.NewValue as IAttachedObject)?.Attach(d);
        }
    }

    /// <summary>Something a trigger runs.</summary>
    public abstract class TriggerAction : Animatable, IAttachedObject
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
            "IsEnabled", typeof(bool), typeof(TriggerAction), new FrameworkPropertyMetadata(true));

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public DependencyObject AssociatedObject { get; private set; }

        internal void CallInvoke(object parameter)
        {
            if (IsEnabled)
                Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
                return;
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>Runs its actions when something happens on the host.</summary>
    public abstract class TriggerBase : Animatable, IAttachedObject
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            "Actions", typeof(TriggerActionCollection), typeof(TriggerBase), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        protected TriggerBase()
        {
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsProperty);

        public DependencyObject AssociatedObject { get; private set; }

        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in Actions)
                action.CallInvoke(parameter);
        }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
                return;
            AssociatedObject = dependencyObject;
            Actions.Attach(dependencyObject);
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
            Actions.Detach();
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>
    /// A trigger that listens to an event, by name, on its source: SourceObject when set, else the
    /// host element.
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class EventTriggerBase : TriggerBase
    {
        /// <summary>
        /// Only SourceObject is supported here; the library's EventTriggerBase can also find its
        /// source by SourceName.
        /// </summary>
        public static readonly DependencyProperty SourceObjectProperty = DependencyProperty.Register(
            "SourceObject", typeof(object), typeof(EventTriggerBase), new PropertyMetadata(null, OnSourceObjectChanged));

        private object _source;
        private EventInfo _event;
        private Delegate _handler;

        public object SourceObject
        {
            get { return GetValue(SourceObjectProperty); }
            set { SetValue(SourceObjectProperty, value); }
        }

        protected abstract string GetEventName();

        protected virtual void OnEvent(EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }

        private static void OnSourceObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventTriggerBase)d).Resubscribe();
        }

        protected void Resubscribe()
        {
            Unsubscribe();
            if (AssociatedObject == null)
                return;
            _source = SourceObject ?? AssociatedObject;
            string name = GetEventName();
            if (_source == null || string.IsNullOrEmpty(name))
                return;
            if (name == "Loaded" && _source is FrameworkElement fe && fe.IsLoaded)
            {
                // The host is already loaded: run now, as the event has passed.
                OnEvent(new RoutedEventArgs(FrameworkElement.LoadedEvent));
            }
            _event = _source.GetType().GetEvent(name);
            if (_event == null)
                throw new ArgumentException("The event '" + name + "' is not found on " + _source.GetType().Name + ".");
            var invoke = GetType().GetMethod(nameof(HandleEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, invoke);
            _event.AddEventHandler(_source, _handler);
        }

        private void Unsubscribe()
        {
            if (_event != null && _source != null)
                _event.RemoveEventHandler(_source, _handler);
            _event = null;
            _handler = null;
            _source = null;
        }

        private void HandleEvent(object sender, EventArgs e)
        {
            OnEvent(e);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Resubscribe();
        }

        protected override void OnDetaching()
        {
            Unsubscribe();
            base.OnDetaching();
        }
    }

    /// <summary>Runs its actions when the named event is raised.</summary>
    public class EventTrigger : EventTriggerBase
    {
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
            "EventName", typeof(string), typeof(EventTrigger), new FrameworkPropertyMetadata("Loaded", OnEventNameChanged));

        public EventTrigger() { }

        public EventTrigger(string eventName)
        {
            EventName = eventName;
        }

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        protected override string GetEventName() => EventName;

        private static void OnEventNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventTrigger)d).Resubscribe();
        }
    }

    /// <summary>Executes a command, handing on CommandParameter or else the event arguments.</summary>
    public sealed class InvokeCommandAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(InvokeCommandAction), null);

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            "CommandParameter", typeof(object), typeof(InvokeCommandAction), null);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            // When CommandParameter is null, this hands on the event arguments. The library's
            // InvokeCommandAction always passes CommandParameter, null included, and can also
            // resolve the command through CommandName.
            object argument = CommandParameter ?? parameter;
            var command = Command;
            if (command != null && command.CanExecute(argument))
                command.Execute(argument);
        }
    }

    /// <summary>Adds behaviour to the element it is attached to.</summary>
    public abstract class Behavior : Animatable, IAttachedObject
    {
        public DependencyObject AssociatedObject { get; private set; }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }

        public void Attach(DependencyObject dependencyObject)
        {
            // Attaching to a second host simply replaces the first one here. The library's
            // Behavior throws InvalidOperationException in that case, and it also throws when the
            // host is not of the type given to Behavior<T>.
            if (dependencyObject == AssociatedObject)
                return;
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        /// <summary>
        /// A host of the wrong type only fails at this cast, the first time AssociatedObject is
        /// read, instead of failing when the behaviour is attached.
        /// </summary>
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}

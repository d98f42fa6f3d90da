/*
 * Stand-in for the Blend behaviours library (System.Windows.Interactivity): triggers and their
 * actions. A trigger runs each of its actions, in order, with the parameter it fires with; an
 * EventTrigger fires on an event of its SourceObject (by default the element it is attached to),
 * with that event's args as the parameter.
 */
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    public abstract class TriggerAction : AttachableBase
    {
        internal TriggerAction(Type associatedType) : base(associatedType)
        {
        }

        internal void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        internal TriggerActionCollection()
        {
        }
    }

    [ContentProperty("Actions")]
    public abstract class TriggerBase : AttachableBase
    {
        private readonly TriggerActionCollection actions = new TriggerActionCollection();

        internal TriggerBase() : this(typeof(DependencyObject))
        {
        }

        internal TriggerBase(Type associatedType) : base(associatedType)
        {
            // Makes the trigger the context of its actions, so their bindings find the element.
            OnFreezablePropertyChanged(null, actions);
        }

        /// <summary>Not copied by Clone: a clone starts with no actions.</summary>
        public TriggerActionCollection Actions => actions;

        protected override void OnAttached()
        {
            actions.Attach(AssociatedObject);
        }

        protected override void OnDetaching()
        {
            actions.Detach();
        }

        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in actions)
            {
                action.CallInvoke(parameter);
            }
        }
    }

    /// <summary>Base of a trigger that can be attached only to a T.</summary>
    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected TriggerBase() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        internal TriggerCollection()
        {
        }
    }

    public class EventTrigger : TriggerBase
    {
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
            "EventName", typeof(string), typeof(EventTrigger), new PropertyMetadata("Loaded", OnSourceChanged));

        public static readonly DependencyProperty SourceObjectProperty = DependencyProperty.Register(
            "SourceObject", typeof(object), typeof(EventTrigger), new PropertyMetadata(null, OnSourceChanged));

        private static readonly MethodInfo OnEventMethod =
            typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);

        private object source;
        private EventInfo sourceEvent;
        private Delegate handler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public object SourceObject
        {
            get { return GetValue(SourceObjectProperty); }
            set { SetValue(SourceObjectProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            HookEvent();
        }

        protected override void OnDetaching()
        {
            UnhookEvent();
            base.OnDetaching();
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (EventTrigger)d;
            trigger.UnhookEvent();
            trigger.HookEvent();
        }

        private void HookEvent()
        {
            source = SourceObject ?? AssociatedObject;
            if (source == null || AssociatedObject == null || string.IsNullOrEmpty(EventName))
            {
                return;
            }
            sourceEvent = source.GetType().GetEvent(EventName);
            if (sourceEvent == null)
            {
                // Only a source that was set must have the event: while a bound SourceObject is
                // still null (no DataContext yet) the element stands in and nothing is hooked.
                if (SourceObject != null)
                {
                    throw new ArgumentException(source.GetType().Name + " has no event " + EventName + ".");
                }
                source = null;
                return;
            }
            handler = Delegate.CreateDelegate(sourceEvent.EventHandlerType, this, OnEventMethod);
            sourceEvent.AddEventHandler(source, handler);
        }

        private void UnhookEvent()
        {
            if (sourceEvent != null)
            {
                sourceEvent.RemoveEventHandler(source, handler);
            }
            source = null;
            sourceEvent = null;
            handler = null;
        }

        private void OnEvent(object sender, EventArgs e)
        {
            InvokeActions(e);
        }
    }
}

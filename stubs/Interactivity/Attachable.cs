/*
 * Stand-in for the Blend behaviours library (System.Windows.Interactivity): what behaviours,
 * triggers and actions share. Each is attached to one object at a time; a collection passes its
 * object on to every item it holds, and to items added later.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    /// <summary>
    /// Base of Behavior, TriggerAction and TriggerBase. Being a Freezable, it can be cloned (a
    /// clone starts unattached) and its bindings see the element it is attached to.
    /// </summary>
    public abstract class AttachableBase : Animatable, IAttachedObject
    {
        private readonly Type associatedType;
        private DependencyObject associatedObject;

        internal AttachableBase(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject => associatedObject;

        DependencyObject IAttachedObject.AssociatedObject => associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == associatedObject)
            {
                return;
            }
            if (associatedObject != null)
            {
                throw new InvalidOperationException(GetType().Name + " is already attached to another object.");
            }
            if (dependencyObject != null && !associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException(GetType().Name + " cannot be attached to " + dependencyObject.GetType().Name + ".");
            }
            associatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            if (associatedObject == null)
            {
                return;
            }
            OnDetaching();
            associatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        private readonly List<T> attached = new List<T>();
        private DependencyObject associatedObject;

        internal AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject => associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            associatedObject = dependencyObject;
            OnCollectionChanged(this, null);
        }

        public void Detach()
        {
            foreach (var item in attached)
            {
                item.Detach();
            }
            attached.Clear();
            associatedObject = null;
        }

        /// <summary>Detaches the items that left and attaches the ones that came.</summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (associatedObject == null)
            {
                return;
            }
            foreach (var item in attached.Except(this).ToList())
            {
                item.Detach();
                attached.Remove(item);
            }
            foreach (var item in this.Except(attached).ToList())
            {
                item.Attach(associatedObject);
                attached.Add(item);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType(), true);
        }
    }
}

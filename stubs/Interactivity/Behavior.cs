/*
 * Stand-in for the Blend behaviours library (System.Windows.Interactivity): Behavior, added to an
 * element through Interaction.GetBehaviors; OnAttached and OnDetaching hook and unhook it.
 */
namespace System.Windows.Interactivity
{
    public abstract class Behavior : AttachableBase
    {
        internal Behavior(Type associatedType) : base(associatedType)
        {
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        internal BehaviorCollection()
        {
        }
    }
}

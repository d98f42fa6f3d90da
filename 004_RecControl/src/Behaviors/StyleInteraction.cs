/*
 * Lets a Style carry Interactivity behaviours and triggers through two attached properties, whose
 * changed callbacks clone every item into the element's own Interaction collections. Cloning is
 * needed because a style gives the same collection instance to every element it styles, while a
 * behaviour or trigger can be attached to only one object.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace RecControl.Behaviors
{
	internal class StyleInteraction
	{
		/// <summary>
		/// 添付プロパティの定義
		/// </summary>
		public static readonly DependencyProperty BehaviorsProperty =
			DependencyProperty.RegisterAttached(
				"Behaviors",
				typeof (StyleBehaviorCollection),
				typeof (StyleInteraction),
				new PropertyMetadata((sender, e) =>
				{
					if (e.NewValue == e.OldValue)
					{
						return;
					}
					// A null or other-typed value ends here and leaves any behaviours already
					// added in place.
					var behaviors = e.NewValue as StyleBehaviorCollection;
					if (behaviors == null)
					{
						return;
					}
					var collection = Interaction.GetBehaviors(sender);
					foreach (var behavior in behaviors)
					{
						// Only clones are attached, so the shared instance from the style is never
						// attached itself.
						collection.Add((Behavior) behavior.Clone());
					}
				}));


		public static StyleBehaviorCollection GetBehaviors(DependencyObject obj)
		{
			return (StyleBehaviorCollection) obj.GetValue(BehaviorsProperty);
		}

		public static void SetBehaviors(DependencyObject obj, StyleBehaviorCollection value)
		{
			obj.SetValue(BehaviorsProperty, value);
		}


		/// <summary>
		/// 添付プロパティの定義
		/// </summary>
		public static readonly DependencyProperty TriggersProperty =
			DependencyProperty.RegisterAttached(
				"Triggers",
				typeof (StyleTriggerCollection),
				typeof (StyleInteraction),
				new PropertyMetadata((sender, e) =>
				{
					if (e.NewValue == e.OldValue)
					{
						return;
					}
					var triggers = e.NewValue as StyleTriggerCollection;
					if (triggers == null)
					{
						return;
					}
					var collection = Interaction.GetTriggers(sender);
					foreach (var trigger in triggers)
					{
						// The trigger is cloned first and then each of its actions is cloned into
						// the copy, so no action instance is shared between elements.
						var t = (System.Windows.Interactivity.TriggerBase) trigger.Clone();
						foreach (var action in trigger.Actions)
						{
							t.Actions.Add((System.Windows.Interactivity.TriggerAction) action.Clone());
						}
						collection.Add(t);
					}
				}));


		public static StyleTriggerCollection GetTriggers(DependencyObject obj)
		{
			return (StyleTriggerCollection) obj.GetValue(TriggersProperty);
		}

		public static void SetTriggers(DependencyObject obj, StyleTriggerCollection value)
		{
			obj.SetValue(TriggersProperty, value);
		}
    }

    internal class StyleBehaviorCollection : FreezableCollection<Behavior>
    {
        /// <summary>
        /// Freezable cloning calls this to get the empty instance it copies into, so it must return
        /// this same collection type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new StyleBehaviorCollection();
        }
    }

    internal class StyleTriggerCollection : FreezableCollection<System.Windows.Interactivity.TriggerBase>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new StyleTriggerCollection();
        }
    }
}

// Stand-in for System.Windows.Interactivity (Blend SDK), which no registry here serves.
// Only what the launcher uses: Behavior<T> with AssociatedObject, and the Interaction.Behaviors
// attached collection. Behaviors are Freezables in a FreezableCollection set on the element,
// so their bindings find the element's DataContext.
using System.Collections.Specialized;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : Animatable
    {
        internal abstract void Attach(DependencyObject associatedObject);

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        public T AssociatedObject { get; private set; }

        internal override void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = (T)associatedObject;
        }
    }

    public static class Interaction
    {
        // Registered under another name than "Behaviors" so that XAML fills the collection through GetBehaviors.
        private static readonly DependencyProperty ShadowBehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(FreezableCollection<Behavior>), typeof(Interaction));

        public static FreezableCollection<Behavior> GetBehaviors(DependencyObject obj)
        {
            var behaviors = (FreezableCollection<Behavior>)obj.GetValue(ShadowBehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new FreezableCollection<Behavior>();
                ((INotifyCollectionChanged)behaviors).CollectionChanged += (s, e) =>
                {
                    foreach (Behavior behavior in e.NewItems ?? new Behavior[0])
                        behavior.Attach(obj);
                };
                obj.SetValue(ShadowBehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}

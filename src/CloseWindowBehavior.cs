/*
 * Lets a binding close a window. The behavior is attached to a Window, and when its CloseTrigger
 * property changes to true, that window is closed.
 */
using System.Windows;
using System.Windows.Interactivity;
namespace FentaLor
{
    public class CloseWindowBehavior : Behavior<Window>
    {
        public bool CloseTrigger
        {
            get { return (bool)GetValue(CloseTriggerProperty); }
            set { SetValue(CloseTriggerProperty, value); }
        }
        public static readonly DependencyProperty CloseTriggerProperty =
            DependencyProperty.Register("CloseTrigger", typeof(bool), typeof(CloseWindowBehavior), new PropertyMetadata(false, OnCloseTriggerChanged));

        /// <summary>
        /// The static callback only routes the change to the instance. It fires only when the value
        /// changes, so setting false, or setting true while it is already true, does nothing.
        /// </summary>
        private static void OnCloseTriggerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as CloseWindowBehavior;
            behavior?.OnCloseTriggerChanged();
        }

        private void OnCloseTriggerChanged()
        {
            if (CloseTrigger)
            {
                this.AssociatedObject.Close();
            }
        }
    }
}

/*
 * Two holders of a single Value. The generic one keeps it in a WPF dependency property that
 * defaults to default(T), so bindings see its changes, while the plain one is an ordinary object
 * property without notification.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace DesktopPlayer.Models.Proxy
{
    public class Proxy<T> : DependencyObject
    {
        /// <summary>
        /// Static fields belong to each closed generic type, so every T registers its own Value
        /// property.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(T), typeof(Proxy<T>), new PropertyMetadata(default(T)));

        public T Value
        {
            get { return (T)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }
    }

    public class Proxy
    {
        public object Value { get; set; }
    }
}

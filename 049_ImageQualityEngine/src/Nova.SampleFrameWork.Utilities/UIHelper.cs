using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// WPF element helpers.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>The element of type T under the mouse pointer (the one hit or its nearest ancestor), or null.</summary>
        public static T GetElementUnderMouse<T>() where T : DependencyObject
        {
            DependencyObject element = Mouse.DirectlyOver as DependencyObject;
            while (element != null && !(element is T))
            {
                element = element is Visual || element is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(element)
                    : LogicalTreeHelper.GetParent(element);
            }
            return element as T;
        }
    }
}

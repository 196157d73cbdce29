/*
 * Collects the WPF visual-tree descendants of a given type through VisualTreeHelper.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Commom.Helper
{
    public static class ExtensionsHelper
    {
        /// <summary>
        /// Every element of type T below parent in the visual tree, depth first.
        /// </summary>
        public static List<T> GetVisualChilds<T>(this DependencyObject parent) where T : DependencyObject
        {
            List<T> childs = new List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // A match is added before its own descendants, and the search still goes down into
                // it, so matches nested inside matches are returned too. The parent passed in is
                // never included.
                if (child is T t)
                {
                    childs.Add(t);
                }
                childs.AddRange(GetVisualChilds<T>(child));
            }
            return childs;
        }
    }
}

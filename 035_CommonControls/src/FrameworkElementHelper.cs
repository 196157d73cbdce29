/*
 * Extension method that releases a FrameworkElement. Disposable elements are only disposed. Other
 * elements have their bindings, clip, mouse, stylus and touch captures, resources and data context
 * cleared. Any exception is swallowed.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Common.Controls
{
	public static class FrameworkElementHelper
	{
        public static void ReleseElement(this FrameworkElement frameElement)
        {
            try
            {
                if (frameElement is IDisposable eventObj)
                {
                    eventObj.Dispose();
                    // Returning here means a disposable element skips all of the manual cleanup
                    // below.
                    return;
                }

                BindingOperations.ClearAllBindings(frameElement);
                frameElement.Clip = null;
                frameElement.ReleaseMouseCapture();
                frameElement.ReleaseStylusCapture();
                frameElement.ReleaseAllTouchCaptures();
                frameElement.Resources.Clear();
                frameElement.DataContext = null;
            }
            catch { }
        }

    }
}

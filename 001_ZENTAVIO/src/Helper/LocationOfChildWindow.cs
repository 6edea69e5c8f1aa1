/*
 * Prepares a child window to open centred over its parent. The parent is dimmed until the child
 * closes, and the child is kept no larger than the parent minus a margin. With a null parent, the
 * child is returned untouched.
 */
using System.Windows;

namespace ZENTAVIO.Helper
{
    public class LocationOfChildWindow
    {
        public static Window SetLocation(Window childWindow, Window parent)
        {
            double margin = 20;
            if (parent != null)
            {
                parent.Opacity = 0.7;
                // The margin is taken from each side: a 1000×700 parent caps the child at 960×660.
                // The SizeChanged handler below recomputes this cap whenever the parent is
                // resized.
                double maxWidth = parent.ActualWidth - 2 * margin;
                double maxHeight = parent.ActualHeight - 2 * margin;
                childWindow.MaxWidth = maxWidth;
                childWindow.MaxHeight = maxHeight;
                childWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                childWindow.Owner = parent;
                childWindow.Closed += (s, e) => parent.Opacity = 1; ;
                parent.SizeChanged += (s, e) =>
                {
                    childWindow.MaxWidth = parent.ActualWidth - 2 * margin;
                    childWindow.MaxHeight = parent.ActualHeight - 2 * margin;
                };
            }

            return childWindow;
        }
    }
}

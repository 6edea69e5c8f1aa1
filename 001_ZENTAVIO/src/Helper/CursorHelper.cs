/*
 * Runs a function on a thread-pool thread while the calling thread waits for its result, showing a
 * wait cursor for the duration. The second overload also opens a small "Please wait..." popup
 * beside the pointer over the given window. Each call creates its own JoinableTaskContext and
 * factory. The function's result, or its exception, comes back to the caller. The cursor and popup
 * are reset in finally on both paths.
 */
using System;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Point = System.Windows.Point;

namespace ZENTAVIO.Helper
{
    public static class CursorHelper
    {
        public static T ExecuteWithBusyCursor<T>(Func<T> func)
        {
            JoinableTaskContext joinableTaskContext = new JoinableTaskContext();
            JoinableTaskFactory joinableTaskFactory = new JoinableTaskFactory(joinableTaskContext);

            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // Task.Run moves the work off the calling thread, and Run blocks until it
                // completes, so the method stays synchronous for its callers.
                return joinableTaskFactory.Run(() => Task.Run(func));
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        public static T ExecuteWithBusyCursor<T>(Func<T> func, Window window)
        {
            JoinableTaskContext joinableTaskContext = new JoinableTaskContext();
            JoinableTaskFactory joinableTaskFactory = new JoinableTaskFactory(joinableTaskContext);
            Popup popup = new Popup
            {
                Placement = PlacementMode.Relative,
                PlacementTarget = window,
                IsOpen = false,
                AllowsTransparency = true,
                PopupAnimation = PopupAnimation.Fade,
                Child = new TextBlock
                {
                    Text = "Please wait...",
                    Background = Brushes.LightGray,
                    Padding = new Thickness(10),
                    Foreground = Brushes.Black,
                    FontSize = 12,
                    FontWeight = FontWeights.Bold
                }
            };

            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                popup.IsOpen = true;
                var position = Mouse.GetPosition(window);
                // Under PlacementMode.Relative the offsets count from the window's top-left
                // corner; a pointer at (200, 150) puts the popup at (210, 160).
                popup.HorizontalOffset = position.X + 10; // Offset for better visibility
                popup.VerticalOffset = position.Y + 10;   // Offset for better visibility

                return joinableTaskFactory.Run(() => Task.Run(func));
            }
            finally
            {
                popup.IsOpen = false;
                Mouse.OverrideCursor = null;
            }
        }
    }

}

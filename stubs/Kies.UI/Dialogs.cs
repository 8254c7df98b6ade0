// Stand-in for the host program, which is not available here: the host's message box and the
// list control its views use. There is no screen, so a message is written to the console.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Dialogs
{
    /// <summary>
    /// The host's message box. The stand-in writes each message to the console.
    /// </summary>
    public static class KiesMessageBox
    {
        /// <summary>
        /// Shows a message with no caption.
        /// </summary>
        public static void Show(string message)
        {
            Show(message, null);
        }

        /// <summary>
        /// Shows a message with a caption.
        /// </summary>
        public static void Show(string message, string caption)
        {
            Console.WriteLine("[MessageBox] {0}: {1}", caption, message);
        }

        /// <summary>
        /// Asks a question. With no user to answer, the stand-in answers as a user who declines:
        /// OK for a plain box, No otherwise.
        /// </summary>
        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button)
        {
            Show(message, caption);
            return button == MessageBoxButton.OK ? MessageBoxResult.OK : MessageBoxResult.No;
        }
    }
}

namespace Kies.UI.Controls
{
    /// <summary>
    /// The host's list view that allows dragging several items; a plain list view here. Its
    /// selection can be bound (SelectedItemsList).
    /// </summary>
    public class MultiDragListView : ListView
    {
        public static readonly DependencyProperty SelectedItemsListProperty =
            DependencyProperty.Register("SelectedItemsList", typeof(IList), typeof(MultiDragListView));

        public MultiDragListView()
        {
            SelectionChanged += (sender, e) => SelectedItemsList = SelectedItems;
        }

        /// <summary>
        /// The selected items.
        /// </summary>
        public IList SelectedItemsList
        {
            get { return (IList)GetValue(SelectedItemsListProperty); }
            set { SetValue(SelectedItemsListProperty, value); }
        }
    }
}

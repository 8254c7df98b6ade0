// Stand-in for the host program, which is not available here: the music store's paging control
// (Kies.Plugin.MusicStore.Views.Controls). It shows the page bound to CurrentPageNumber and hands
// the page the user moves to, as a string, to ListPagingChangedCommand.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Kies.Plugin.MusicStore.Views.Controls
{
    /// <summary>
    /// Previous and next buttons around the current page number.
    /// </summary>
    public class NormalNextListPagingControl : UserControl
    {
        #region Dependency properties

        public static readonly DependencyProperty ListPagingChangedCommandProperty =
            DependencyProperty.Register("ListPagingChangedCommand", typeof(ICommand), typeof(NormalNextListPagingControl));

        public static readonly DependencyProperty TotalCountProperty =
            DependencyProperty.Register("TotalCount", typeof(string), typeof(NormalNextListPagingControl));

        public static readonly DependencyProperty DataPerPageProperty =
            DependencyProperty.Register("DataPerPage", typeof(int), typeof(NormalNextListPagingControl), new PropertyMetadata(15));

        public static readonly DependencyProperty CurrentPageNumberProperty =
            DependencyProperty.Register("CurrentPageNumber", typeof(string), typeof(NormalNextListPagingControl), new PropertyMetadata("1"));

        #endregion

        public NormalNextListPagingControl()
        {
            var previous = new Button { Content = "<" };
            previous.Click += (sender, e) => MoveTo(CurrentPage - 1);
            var page = new TextBlock();
            page.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("CurrentPageNumber") { Source = this });
            var next = new Button { Content = ">" };
            next.Click += (sender, e) => MoveTo(CurrentPage + 1);
            Content = new StackPanel { Orientation = Orientation.Horizontal, Children = { previous, page, next } };
        }

        #region Properties

        public ICommand ListPagingChangedCommand
        {
            get { return (ICommand)GetValue(ListPagingChangedCommandProperty); }
            set { SetValue(ListPagingChangedCommandProperty, value); }
        }

        public string TotalCount
        {
            get { return (string)GetValue(TotalCountProperty); }
            set { SetValue(TotalCountProperty, value); }
        }

        public int DataPerPage
        {
            get { return (int)GetValue(DataPerPageProperty); }
            set { SetValue(DataPerPageProperty, value); }
        }

        public string CurrentPageNumber
        {
            get { return (string)GetValue(CurrentPageNumberProperty); }
            set { SetValue(CurrentPageNumberProperty, value); }
        }

        private int CurrentPage
        {
            get
            {
                int page;
                return int.TryParse(CurrentPageNumber, out page) ? page : 1;
            }
        }

        #endregion

        /// <summary>
        /// Asks the command for a page between the first and the last.
        /// </summary>
        private void MoveTo(int page)
        {
            int totalCount;
            int.TryParse(TotalCount, out totalCount);
            int lastPage = Math.Max(1, (totalCount + DataPerPage - 1) / DataPerPage);
            if (page < 1 || page > lastPage || ListPagingChangedCommand == null)
            {
                return;
            }
            ListPagingChangedCommand.Execute(page.ToString());
        }
    }
}

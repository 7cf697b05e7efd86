/*
 * Shows a row of clickable page numbers for a PagingViewModel and keeps it in step with that
 * model. The constructor builds a default model and SetDataContext swaps in another, each hooking
 * ChangeCurrentPageGroup to PropertyChanged; a click writes CurrentPage back, which raises a
 * change and rebuilds the row.
 */
namespace CALSAFEN.Client.UI.UC
{
    using CALSAFEN.Client.UI.ViewModels;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class PagingView : UserControlBase
    {
        public PagingViewModel pagingVM;
        
        public PagingView()
        {
            this.InitializeComponent();
            this.PageInit();
            this.PageBinding();
        }

        /// <summary>
        /// Rebuilds the row on any property change, not only paging ones, with one item per page
        /// from StartPageNum to EndPageNum inclusive; start 11 and end 20 give ten items tagged 11
        /// to 20.
        /// </summary>
        public void ChangeCurrentPageGroup(object sender, PropertyChangedEventArgs e)
        {
            //paging 번호 롤링
            this.lstPaging.Items.Clear();
            for (int i = this.pagingVM.StartPageNum; i <= this.pagingVM.EndPageNum; i++)
            {
                ListViewItem item = new ListViewItem();
                item.Content = i.ToString();
                item.Tag = i;
                item.MouseLeftButtonUp += new MouseButtonEventHandler(this.ChangeCurrentPage);
                // The current page is shown selected but disabled, so it cannot be clicked again.
                if (i == this.pagingVM.CurrentPage)
                {
                    item.IsSelected = true;
                    item.IsEnabled = false;
                }
                this.lstPaging.Items.Add(item);
            }
        }

        private void ChangeCurrentPage(object sender, MouseButtonEventArgs e)
        {
            pagingVM.CurrentPage = Convert.ToInt32(((ListViewItem)sender).Content);
        }
        
        private void PageBinding()
        {
            this.pagingVM.PropertyChanged += new PropertyChangedEventHandler(this.ChangeCurrentPageGroup);
        }

        public void SetDataContext(PagingViewModel vm)
        {
            this.pagingVM = vm;
            base.DataContext = vm;
            this.PageBinding();
        }
        
        private void PageInit()
        {
            this.pagingVM = new PagingViewModel();
            base.DataContext = this.pagingVM;
        }
    }
}

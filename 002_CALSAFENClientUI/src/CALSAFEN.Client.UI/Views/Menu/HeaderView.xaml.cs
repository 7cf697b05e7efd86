/*
 * Sets the header's data context to the shared HeaderMenuViewModel, asks it to set the logo image,
 * and starts a timer on the control's dispatcher that rewrites the date and time text blocks every
 * second.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CALSAFEN.Client.Libs;
using CALSAFEN.Client.UI.Common;

namespace CALSAFEN.Client.UI.Views.Menu
{
    /// <summary>
    /// HeaderView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class HeaderView : UC.MenuControlBase
    {
       

        public HeaderView()
        {
            InitializeComponent();

            PageInit();
            PageBinding();
        }

        public void PageInit()
        {
            this.DataContext =Variables.HeaderMenuViewModel;

            
            // 시간표시
            new DispatcherTimer(
                new TimeSpan(0, 0, 1),   //주기
                DispatcherPriority.Normal,
                (param0, param1) =>
                {
                    
                        // Dots separate year, month and day; tt h:mm puts the culture's AM/PM mark
                        // first, then an hour with no leading zero, so 14:05 reads PM 2:05 in
                        // English.
                        txtBlkDate.Text = DateTime.Now.ToString("yyyy.MM.dd");
                        txtBlkTime.Text = DateTime.Now.ToString("tt h:mm");
                },
                this.Dispatcher
                );

        }

        public void PageBinding()
        {
            Variables.HeaderMenuViewModel.SetLogoImage();
        }

       
    }
}

/*
 * Gives the top menu the same phone and SMS toggling as the other menu controls. Each Start method
 * hides the button, reveals its animation grid and begins a storyboard found by key. Each Stop
 * method does the reverse and stops the storyboard under that key. Here PageInit and PageBinding
 * are public, and both are empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CALSAFEN.Client.UI.Views.Menu
{
    /// <summary>
    /// MenuTop.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MenuTop : UC.MenuControlBase
    {
        public MenuTop()
        {
            InitializeComponent();

            PageInit();
            PageBinding();
        }

        public void PageInit()
        {
        }

        public void PageBinding()
        {
        }
       
        // menuPhone 의 라디오버튼 토글형을 구현
        public void StartPhoneStoryBoard()
        {

            menuPhone.Visibility = Visibility.Hidden;
            grd_AnimationPhone.Visibility = Visibility.Visible;

            System.Windows.Media.Animation.Storyboard stb = (System.Windows.Media.Animation.Storyboard)this.TryFindResource("stb_PhonePlay");
            stb.Begin();
        }

        public void StopPhoneStoryBoard()
        {

            menuPhone.Visibility = Visibility.Visible;
            grd_AnimationPhone.Visibility = Visibility.Hidden;

            System.Windows.Media.Animation.Storyboard stb = (System.Windows.Media.Animation.Storyboard)this.TryFindResource("stb_PhonePlay");
            stb.Stop();

        }

        // menuSMS 의 라디오버튼 토글형을 구현
        public void StartSMSStoryBoard()
        {

            // Showing the grid before Begin means the storyboard's animation is visible from its
            // first frame.
            menuSMS.Visibility = Visibility.Hidden;
            grd_AnimationSms.Visibility = Visibility.Visible;

            System.Windows.Media.Animation.Storyboard stb = (System.Windows.Media.Animation.Storyboard)this.TryFindResource("stb_SmsPlay");
            stb.Begin();
        }

        public void StopSMSStoryBoard()
        {
            menuSMS.Visibility = Visibility.Visible;
            grd_AnimationSms.Visibility = Visibility.Hidden;

            // This lookup uses stb_SmsPlay, the same key StartSMSStoryBoard used, and the resource
            // must resolve from this control for Stop to be reached.
            System.Windows.Media.Animation.Storyboard stb = (System.Windows.Media.Animation.Storyboard)this.TryFindResource("stb_SmsPlay");
            stb.Stop();

        }
    }
}

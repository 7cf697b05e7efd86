/*
 * Opens a given URL in an embedded browser and checks after each navigation for the Google OAuth
 * approval page with a success code in its title. That code is exchanged for tokens, which are
 * stored on Variables.Owner, and the outcome becomes DialogResult.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using CALSAFEN.Client.Libs.Manager;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Common;

namespace CALSAFEN.Client.UI.Views.ConfigSetting
{
	public partial class Browser : Window
	{
        public Browser()
		{
			this.InitializeComponent();            
        }

        public Browser(string url) : this()
        {
            // The handler is attached before Navigate so that the first page load is also checked.
            webBrowser.Navigated += webBrowser_Navigated;
            webBrowser.Navigate(url);
        }

        private void webBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            dynamic doc = webBrowser.Document;

            Logger.WriteDebugLog(this.GetType(), doc.url);
            if (e.Uri.ToString().Contains("https://accounts.google.com/o/oauth2/approval") && doc.title.Contains("Success code="))
            {
                string code = doc.title.Replace("Success code=", "");
                // Setting DialogResult closes a window shown with ShowDialog and hands the token
                // result back to its caller.
                this.DialogResult = RequestTokenAction(code);
            }
        }

        private bool RequestTokenAction(string code)
        {
            bool isSuccess = false;
            var vToken = ContactSyncManager.Instance.RequestGoogleToken(false, code, true);
            if (vToken != null)
            {
                Variables.Owner.GOOGLE_ACCESS_TOKEN = vToken.ACCESS_TOKEN;
                Variables.Owner.GOOGLE_REFRESH_TOKEN = vToken.REFRESH_TOKEN;
                Variables.Owner.GOOGLE_ID = vToken.GOOGLE_ID;
                isSuccess = true;
            }
            return isSuccess;
        }
    }    
}

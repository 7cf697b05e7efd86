/*
 * Window base class that lets a window be dragged with the left button, filters numeric text
 * input, and runs the logout, relogin and shutdown flow. TryShutDown stores the step in
 * Variables.LoginStep and asks for confirmation; OnShutDownButtonClick then uploads pending call
 * logs while the web socket is open and calls OnShutDown. OnShutDown, queued on the dispatcher,
 * either closes every window and shows a LoginWindow for LOGOUT or RELOGIN, or stops the
 * scheduler, finalizes MUC and shuts the application down. _isShutDown marks a planned close so
 * mainWindow_Closed does not force the process to exit.
 */
namespace CALSAFEN.Client.UI
{
    using CALSAFEN.Client.Libs.CRMService;
    using CALSAFEN.Client.Libs.Helper.CRMServer;
    using CALSAFEN.Client.Libs.Models;
    using CALSAFEN.Client.Libs.Util;
    using CALSAFEN.Client.UI.Common;
    using CALSAFEN.Client.UI.UC;
    using CALSAFEN.Client.UI.Views.Login;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using CRM_STATUS = CALSAFEN.Client.Libs.Common.EnumVars.CRM_STATUS;
    using LOGIN_STEP = CALSAFEN.Client.Libs.Common.EnumVars.LOGIN_STEP;

    public class WindowBase : Window
    {
        /// <summary>
        /// True while a planned close is under way; mainWindow_Closed exits the process only when
        /// it is false.
        /// </summary>
        protected bool _isShutDown;

        public WindowBase()
        {
            this.MouseLeftButtonDown += new MouseButtonEventHandler(this.OnMouseLeftButtonDownDragMove);
        }

        protected void OnMouseLeftButtonDownDragMove(object s, MouseButtonEventArgs e)
        {
            // Invoke runs synchronously on the window's dispatcher: the base press handling runs
            // first, then DragMove, which WPF allows only while the left button is down.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                this.CallBaseMouseLeftButtonDown(e);
                this.DragMove();
            }));
        }

        public void TryShutDown(object s, LOGIN_STEP e)
        {
            string message = string.Empty;
            // The step is stored before the check, so a later OnShutDown reads it even when this
            // method returns without showing a dialog.
            Variables.LoginStep = e;
            if (Variables.LoginStep.Equals(LOGIN_STEP.SHUTDOWN))
            {
                message = MessageConstant.Instance.POPUP_CONFIRM_CLOSE;
            }
            else if (Variables.LoginStep.Equals(LOGIN_STEP.LOGOUT))
            {
                message = MessageConstant.Instance.LOGOUT_CONFIRM;
            }
            else
            {
                // Any other step, RELOGIN included, ends here with no confirmation and no
                // shutdown.
                return;
            }

            if (DialogUtil.Confirm(message, "CRM PRO"))
            {
                // Null event args are fine because OnShutDownButtonClick uses neither parameter.
                this.OnShutDownButtonClick(this, null);
            }
        }

        public void TryDetachCrm()
        {
            try
            {
                string enable = "0";
                string crmStatus = CRM_STATUS.Free.ToString();
                MUC.Cmd_Set_Crm_Enable(enable, crmStatus, string.Format(ConfigReader.WEB_SOCKET_URL.Replace("ws://", ""), Variables.Owner.COMPANY_ID));
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message);
                // If the detach fails, the normal shutdown path runs instead.
                this.OnShutDownButtonClick(this, null);
            }
        }

        public void OnWindowCloseButtonClick(object s, RoutedEventArgs e)
        {
            // Set before Close so mainWindow_Closed does not call Environment.Exit.
            this._isShutDown = true;
            this.Close();
        }

        public void OnShutDownButtonClick(object s, RoutedEventArgs e)
        {
            try
            {
                // Logs are uploaded only while the socket is open, and only when the list is
                // non-empty; OnShutDown runs in every case, even after an exception.
                if (WebSocketClient.Instance.Status.Equals(WebSocketSharp.WebSocketState.Open))
                {
                    List<CallLog> callLogs = Variables.CallLogService.GetCallLogForUploadToServer(Variables.Owner.PHONE, Variables.Owner.COMPANY_ID);
                    if (callLogs.Count() > 0)
                    {
                        Variables.CallLogRegService.Regist(callLogs);
                    }
                }
                this.OnShutDown();
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message);
                this.OnShutDown();
            }
        }

        public void OnCallLogRegistCompleted(object sender, Response response)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                try
                {
                    // Only SVC_RT "0000" marks the uploaded logs as saved; any other code changes
                    // nothing.
                    if (response.SVC_RT.Equals("0000"))
                    {
                        Variables.CallLogService.UpdateSavedForUploadedLog();
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteErrorLog(this.GetType(), ex.Message);
                }
            }));
        }

        public void OnShutDown()
        {
            try
            {
                this._isShutDown = true;
                // Queued at Background priority, so the work runs after the current handler
                // returns, and exceptions thrown inside it are not caught by this try block.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    if (Variables.LoginStep.Equals(LOGIN_STEP.LOGOUT))
                    {
                        LoginService.Instance.LogOut();
                        Variables.PageInit();
                        foreach (Window window in Application.Current.Windows)
                        {
                            // Every window is closed, this one included, while _isShutDown is
                            // still true.
                            window.Close();
                        }
                        this._isShutDown = false;
                        LoginWindow loginWindow = new LoginWindow();
                        loginWindow.Show();
                        return;
                    }

                    if (Variables.LoginStep.Equals(LOGIN_STEP.RELOGIN))
                    {
                        LoginService.Instance.LogOut();
                        Variables.PageInit();
                        foreach (Window window in Application.Current.Windows)
                        {
                            window.Close();
                        }
                        this._isShutDown = false;
                        // Same as logout, except the new LoginWindow is created with true.
                        LoginWindow loginWindow = new LoginWindow(true);
                        loginWindow.Show();
                        return;
                    }

                    // Plain shutdown: stop the scheduler if it exists, close this window, finalize
                    // MUC, then end the application.
                    if (CrmScheduler.IsExisted)
                    {
                        CrmScheduler.Stop();
                    }
                    this.Close();
                    MUC.Cmd_Finalize();
                    this._isShutDown = false;
                    if (Application.Current != null)
                    {
                        Application.Current.Shutdown();
                    }
                }));
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message);
            }
        }

        public void NumberValidationIME(object sender, KeyEventArgs e)
        {
            // Marks space and IME composition keys handled, so they produce no input.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }

        public void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            // Blocks any text holding a non-digit: "12" passes, while "1a" and "-" are rejected.
            e.Handled = regex.IsMatch(e.Text);
        }

        protected void mainWindow_Closed(object sender, EventArgs e)
        {
            if (!this._isShutDown)
            {
                // A close that did not go through the shutdown paths ends the whole process with
                // exit code 0.
                Environment.Exit(0);
            }
        }

        private void CallBaseMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Runs the Window class's own handling of the press before DragMove.
            base.OnMouseLeftButtonDown(e);
        }
    }
}

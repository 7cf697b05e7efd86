/*
 * A Quartz job that raises reservation alarms and feeds a queue of SMS messages to send. A shared
 * counter in Variables gates the hourly part. When the counter reaches 60, call reservations open
 * alarm popups on the UI dispatcher, SMS reservations with text join a shared target list, and the
 * counter resets. On each run, at most one queued message is sent on a background task. The
 * popup's result picks quick dial, quick SMS, or editing the reservation.
 */
using Quartz;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.UC;

namespace CALSAFEN.Client.UI.Common
{
    class ReservationJob : IJob
    {
        /// <summary>
        /// DoWork runs synchronously, and an already-completed task is returned; the popups and the
        /// send are only dispatched, not awaited.
        /// </summary>
        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            DoWork();
            return System.Threading.Tasks.Task.CompletedTask;
        }

        private void DoWork()
        {
            List<ReservationItem> ReservList = null;
            DateTime curDT = DateTime.Now;
            try
            {
                #region < ALARM POPUP> 
                /// 실행 주기는 1분이나 정시 알람은 1시간 단위 
                /// 현재 시간(연/월/일/시) == 전화/SMS 예약의 시간(연/월/일/시) 인 경우에 ALARM POPUP open.
                if (Variables.ScheduleCount.Equals(60))
                {
                    ReservList = Variables.ReservationService.GetReservationListForScheduler(EnumVars.CALL_TYPE.CALL, curDT);
                    foreach (ReservationItem item in ReservList)
                    {
                        // BeginInvoke queues each popup without waiting, so this run does not
                        // block while a dialog stays open.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => OpenReservationAlarmPopup(EnumVars.ALARMPOPUP_TYPE.ALARM, item)));
                    }

                    ReservList = Variables.ReservationService.GetReservationListForScheduler(EnumVars.CALL_TYPE.SMS, curDT);
                    int i = 0;
                    foreach (ReservationItem item in ReservList)
                    {
                        // Blank texts are skipped, so i counts only queued entries. For example,
                        // with three reservations and one blank, the log shows 1 and 2.
                        if (!string.IsNullOrWhiteSpace(item.RESERV_TXT))
                        {
                            Variables.SMSTargetList.Add(new CallLog
                            {
                                SMS_MSG = item.RESERV_TXT,
                                PEER_ID = item.PEER_ID,
                                CALLEE = Variables.Owner.PHONE
                            });

                            i++;

                            Logger.WriteDebugLog(typeof(MUC), string.Format("Reservation SMS Target ist Count : {0} ===> {1}", i, item.PEER_ID));
                        }
                    }

                    // The counter is reset to 0 and then raised to 1 below. Runs that see 1 to 59
                    // follow, and the hourly pass repeats on the 60th run after this one.
                    Variables.ScheduleCount = 0;
                }
                #endregion

                // Only the front entry is taken, and only while the status is READY, so queued
                // messages go out one per run.
                if (!Variables.SMSTargetList.Count.Equals(0) && Variables.SMSSendingStatus.Equals(EnumVars.SMS_SENDING_STATUS.READY))
                {
                    Logger.WriteDebugLog(typeof(MUC), "++--------------------------------------------------------------------------------");

                    var _target = Variables.SMSTargetList.First();
                    // Removing the entry before sending keeps the next run from picking the same
                    // target.
                    Variables.SMSTargetList.Remove(_target);
                    Logger.WriteDebugLog(typeof(MUC), "Start SMSSending from Batch ==>" + _target.PEER_ID);

                    Task.Factory.StartNew(() => MUC.Cmd_message_send(_target.SMS_MSG, _target.PEER_ID, _target.CALLEE));
                }

                // This step is skipped if anything above throws, because the catch only logs.
                Variables.ScheduleCount++;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message);
            }
            finally
            {
                if (ReservList != null)
                {
                    ReservList = null;
                }
            }
        }

        /// <summary>
        /// This method runs on the dispatcher after BeginInvoke. It shows the dialog and acts on
        /// the string it returns.
        /// </summary>
        private void OpenReservationAlarmPopup(EnumVars.ALARMPOPUP_TYPE type, ReservationItem item)
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    string result = DialogUtil.ReservationAlarmPopupShow(type, item);

                    // The result is matched as text; any other value does nothing.
                    switch (result)
                    {
                        case "Dial":
                            System.Windows.Application.Current.Dispatcher
                                .Invoke(() => ((MainWindow)System.Windows.Application.Current.MainWindow).OnQuickDial(this, new PropertyChangedEventArgs(item.PEER_ID)));
                            break;
                        case "SMS":
                            System.Windows.Application.Current.Dispatcher
                                .Invoke(() => ((MainWindow)System.Windows.Application.Current.MainWindow).OnQuickSMS(this, new PropertyChangedEventArgs(item.PEER_ID)));
                            break;
                        case "Update":
                            // A TYPE of 1 opens the phone booking editor; any other value opens
                            // the SMS one.
                            DialogUtil.ContentReservationPopupShow(item.TYPE.Equals(1) ? EnumVars.CONTENTPOPUP_TYPE.BOOKING_PHONE : EnumVars.CONTENTPOPUP_TYPE.BOOKING_SMS, item.RESERV_ID);
                            break;
                    }
                }));
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message);
                // Rethrown after logging, so the error surfaces in the dispatcher operation, not
                // in DoWork's catch.
                throw;
            }
        }
    }
}

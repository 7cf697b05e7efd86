/*
 * Drives the emoticon picker popup: EmoticonList shows one page of a fixed built-in list and
 * HistoryList shows recent picks read through EmoticonService. Selecting an entry stores it once
 * as the newest pick, reloads and trims the history, hands the emoticon to _callBackAction and
 * closes the popup window bound to this view model. Page size and history count come from the
 * project resources and are parsed once at construction.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Views.Popup.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace CALSAFEN.Client.UI.ViewModels.Popup.Content
{
    /// <summary>
    /// 이모티콘 고르기: 쪽마다 기본 이모티콘, 최근 쓴 이모티콘(TB_EMOTICON_HISTORY)
    /// </summary>
    public class EmoticonPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// 48 entries; with a page size of 12, page 2 would show entries 13 to 24.
        /// </summary>
        private static readonly string[] EMOTICONS =
        {
            "(^_^)", "(^o^)", "(*^^*)", "(^^;)", "(T_T)", "(;_;)", "(>_<)", "(-_-)", "(=^.^=)", "(^_~)", "(@_@)", "(o_O)",
            "(*_*)", "(^.^)/", "\\(^o^)/", "(-.-)zzZ", "(+_+)", "(~_~)", "(^3^)", "(*'▽')", "(´・ω・`)", "(≧▽≦)", "(╯°□°)╯", "(づ｡◕‿‿◕｡)づ",
            "♥", "♡", "★", "☆", "♪", "♬", "☎", "✉", "☀", "☂", "☺", "✌",
            "m(_ _)m", "(_ _)", "(^_^)v", "(ㅠ_ㅠ)", "(ㅎ_ㅎ)", "(ㅋ_ㅋ)", "(^ㅡ^)", "(ㅡ_ㅡ)", "(ㅇ_ㅇ)", "(^▽^)", "(^∇^)", "(*ㅅ*)"
        };

        private readonly EmoticonService _service = new EmoticonService();
        /// <summary>
        /// Parsed when the view model is created, so a non-numeric resource makes construction
        /// throw.
        /// </summary>
        private readonly int _pageSize = int.Parse(Properties.Resources.UserDefinedEmoticonPageSize);
        private readonly int _historyCount = int.Parse(Properties.Resources.EmoticonHistoryCount);
        private List<string> _emoticonList;
        private List<EMOTICON_HISTORY> _historyList;

        /// <summary>
        /// 고른 이모티콘을 받는 곳
        /// </summary>
        public Action<string> _callBackAction;

        public EmoticonPopupViewModel()
        {
            SetPage(1);
            LoadHistory();
        }

        public List<string> EmoticonList
        {
            get { return _emoticonList; }
            set { _emoticonList = value; OnPropertyChanged("EmoticonList"); }
        }

        public List<EMOTICON_HISTORY> HistoryList
        {
            get { return _historyList; }
            set { _historyList = value; OnPropertyChanged("HistoryList"); }
        }

        public ICommand PageCommand
        {
            // Convert.ToInt32 accepts a string CommandParameter such as 2; null becomes 0, and
            // page 0 or below shows the first page because Skip ignores a negative count, while a
            // page past the end shows an empty list.
            get { return new RelayCommand(p => SetPage(Convert.ToInt32(p))); }
        }

        public ICommand SelectCommand
        {
            get { return new RelayCommand(SelectCmd); }
        }

        private void SetPage(int page)
        {
            EmoticonList = EMOTICONS.Skip((page - 1) * _pageSize).Take(_pageSize).ToList();
        }

        private void LoadHistory()
        {
            // SelectCmd makes the same call starting at _historyCount to find rows to delete, so
            // both calls must keep the same type and order.
            HistoryList = _service.GetEmoticonHistoryList(0, _historyCount, (int)EnumVars.EMOTICON_TYPE.HISTORY, EnumVars.ORDERBY_TYPE.DESC);
        }

        /// <summary>
        /// 고른 이모티콘을 최근 목록 맨 앞에 두고(오래된 것은 뺀다) 넘긴 뒤 창을 닫는다.
        /// </summary>
        private void SelectCmd(object parameter)
        {
            // The parameter is a string when picked from EmoticonList and an EMOTICON_HISTORY when
            // picked from HistoryList; another type throws InvalidCastException and null throws
            // NullReferenceException.
            var emoticon = parameter as string ?? ((EMOTICON_HISTORY)parameter).EMOTICON;
            // Earlier records of the same emoticon in the loaded history are deleted so it appears
            // once after the insert; the loop only reads HistoryList, which LoadHistory replaces
            // afterwards.
            foreach (var same in HistoryList.Where(x => x.EMOTICON == emoticon))
            {
                _service.DeleteEmoticonHistory(same);
            }
            _service.InsertEmoticonHistory(new EMOTICON_HISTORY() { EMOTICON = emoticon, TYPE = (int)EnumVars.EMOTICON_TYPE.HISTORY });
            LoadHistory();
            // Deletes every row the service returns for a listing starting at _historyCount,
            // trimming the stored history after the reload.
            foreach (var old in _service.GetEmoticonHistoryList(_historyCount, int.MaxValue, (int)EnumVars.EMOTICON_TYPE.HISTORY, EnumVars.ORDERBY_TYPE.DESC))
            {
                _service.DeleteEmoticonHistory(old);
            }

            // A null callback is skipped; the history is still updated and the window still
            // closed.
            _callBackAction?.Invoke(emoticon);
            // Only the ContentMessagepopupView whose content is bound to this view model closes;
            // if none matches, nothing closes.
            Application.Current.Windows.OfType<ContentMessagepopupView>().FirstOrDefault(x => x.ContentView != null && x.ContentView.DataContext == this)?.Close();
        }
    }
}

/*
 * Drives a search text box paired with a drop-down of suggestions. Typing restarts a short timer
 * whose tick hops back to the UI thread and, if the trimmed text qualifies, fills SearchedList
 * from ContactService, which opens the drop-down. Picking a suggestion through SelectedItem writes
 * its name into the box and raises SearchEvent; Return or SearchCommand raise it too, with the
 * pick or a free-text item. The box shows COMMON_SEARCH as a placeholder while empty, and most
 * members use the text box and combo box given to the second constructor.
 */
namespace CALSAFEN.Client.UI.ViewModels
{
    using CALSAFEN.Client.Libs.Common;
    using CALSAFEN.Client.Libs.Models;
    using CALSAFEN.Client.Libs.Service;
    using CALSAFEN.Client.Libs.Util;
    using CALSAFEN.Client.UI.Common;
    using CALSAFEN.Client.UI.Command;
    using System;
    using System.Collections.ObjectModel;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using SEARCH_TYPE = CALSAFEN.Client.Libs.Common.EnumVars.SEARCH_TYPE;

    public class AutoSearchViewModel : BaseModel
    {
        /// <summary>
        /// Debounce delay in milliseconds, used as the timer's Interval; 0 or less turns off
        /// lookups while typing, since both places that start the timer check it is above 0.
        /// </summary>
        private int _delayTime = 2;
        private bool _insertText;
        private bool _isDropDownOpen;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why OnTimerTick
        /// goes through the dispatcher.
        /// </summary>
        private System.Timers.Timer _keypressTimer;
        private SearchItem _selectedItem;
        private int _tabIndex;
        private string _text;
        private System.Windows.Input.ICommand _searchCommand;
        private ObservableCollection<SearchItem> _searchedList;
        private SEARCH_TYPE _searchType;
        private string _searchContent = "Search";
        private ComboBox _comboBox;
        private TextBox _textBox;

        /// <summary>
        /// Invoked with this view model as sender and the item to search for, either a picked
        /// suggestion or a free-text item.
        /// </summary>
        public EventHandler<SearchItem> SearchEvent;

        public AutoSearchViewModel()
        {
        }

        /// <summary>
        /// Hooks the text box's focus, click, key and text events and creates the timer, which does
        /// not run until text changes.
        /// </summary>
        public AutoSearchViewModel(TextBox txtBox, ComboBox combo)
        {
            this._textBox = txtBox;
            this._comboBox = combo;
            this._textBox.GotFocus += new RoutedEventHandler(_textBox_GotFocus);
            this._textBox.LostFocus += new RoutedEventHandler(_textBox_LostFocus);
            this._textBox.KeyUp += new KeyEventHandler(this._textBox_KeyUp);
            this._textBox.TextChanged += new TextChangedEventHandler(this._textBox_TextChanged);
            this._textBox.MouseLeftButtonDown += new MouseButtonEventHandler(_textBox_MouseLeftButtonDown);
            this._keypressTimer = new System.Timers.Timer();
            this._keypressTimer.Elapsed += new ElapsedEventHandler(this.OnTimerTick);
        }

        /// <summary>
        /// Clicking or focusing the box removes the placeholder, so typing starts from an empty
        /// box.
        /// </summary>
        private void _textBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(_textBox.Text == MessageConstant.Instance.COMMON_SEARCH)
            {
                _textBox.Clear();
            }
        }

        private void _textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (_textBox.Text == MessageConstant.Instance.COMMON_SEARCH)
            {
                _textBox.Clear();
            }
        }

        /// <summary>
        /// Puts the placeholder back when focus leaves an empty box.
        /// </summary>
        private void _textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrEmpty(_textBox.Text))
            {
                _textBox.Text = MessageConstant.Instance.COMMON_SEARCH;
            }
        }

        /// <summary>
        /// Down moves into the suggestions only if there are any; Return searches at once; any
        /// other key with two or more characters restarts the debounce timer, as TextChanged also
        /// does.
        /// </summary>
        private void _textBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down)
                {
                    if (this.SearchedList != null && this.SearchedList.Count > 0)
                    {
                        this.IsDropDownOpen = true;
                        this._comboBox.Focus();
                    }
                }
                else if (e.Key == Key.Return)
                {
                    this.SearchAction("");
                }
                else if ((this._textBox.Text.Length > 1) && (this._delayTime > 0))
                {
                    // Setting Interval on a running System.Timers.Timer resets its countdown, so
                    // each key press pushes the lookup back by another DelayTime.
                    this._keypressTimer.Interval = this._delayTime;
                    this._keypressTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }
        }

        public System.Windows.Input.ICommand SearchCommand
        {
            get
            {
                // _searchCommand is never assigned in this class, so each read returns a new
                // RelayCommand that calls SearchAction.
                return this._searchCommand ?? new RelayCommand(new Action<object>(this.SearchAction));
            }
        }

        public string SearchContent
        {
            get { return this._searchContent; }
            set
            {
                this._searchContent = value;
                this.OnPropertyChanged("SearchContent");
            }
        }

        public SEARCH_TYPE SearchType
        {
            get { return this._searchType; }
            set { this._searchType = value; }
        }

        public int TabIndex
        {
            get { return this._tabIndex; }
            set { this._tabIndex = value; }
        }

        public string Text
        {
            get { return this._text; }
            set
            {
                this._text = value;
                this.OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// Runs on the UI thread after the debounce timer fires and decides whether the typed text
        /// is worth a lookup.
        /// </summary>
        private void TextChangedAction()
        {
            try
            {
                // _insertText is set when SelectedItem writes a name into the box; that text
                // change must not start another lookup, so the flag swallows exactly one pass and
                // is then cleared.
                if (this._insertText)
                {
                    this._insertText = false;
                }
                else
                {
                    
                    int num;
                    string text = this._textBox.Text.Trim();

                    // Trimmed text needs at least two characters, and all-digit text at least
                    // four: "ab" and "1234" search, while "12" and "123" do not.
                    if (!string.IsNullOrWhiteSpace(text) && text.Length >= 2)
                    {
                        if (int.TryParse(text, out num))
                        {
                            if (text.Length >= 4)
                            {
                                this.ItemSourceBinding();
                            }
                        }
                        else
                        {
                            this.ItemSourceBinding();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message);
            }
        }

        public ObservableCollection<SearchItem> SearchedList
        {
            get { return this._searchedList; }
            set
            {
                this._searchedList = value;
                // The drop-down opens exactly when the new list has items, so an empty result
                // closes it.
                this.IsDropDownOpen = this._searchedList.Count > 0;
                this.OnPropertyChanged("SearchedList");
            }
        }

        public bool IsDropDownOpen
        {
            get { return this._isDropDownOpen; }
            set
            {
                this._isDropDownOpen = value;
                this.OnPropertyChanged("IsDropDownOpen");
            }
        }

        public int DelayTime
        {
            get
            {
                return this._delayTime;
            }
            set
            {
                this._delayTime = value;
            }
        }

        /// <summary>
        /// Assigning null only clears the field; a real pick fills the box with its Name, tags the
        /// item with the current SearchType, refocuses the box and raises SearchEvent.
        /// </summary>
        public SearchItem SelectedItem
        {
            get
            {
                return this._selectedItem;
            }
            set
            {
                this._selectedItem = value;
                if (this._selectedItem != null)
                {
                    this._textBox.Text = this._selectedItem.Name;
                    this._selectedItem.SearchType = this.SearchType;
                    // Set after the Text write, but that change only reaches TextChangedAction
                    // through the timer and the dispatcher, so the flag is already up when it is
                    // checked.
                    this._insertText = true;
                    this._textBox.Focus();
                    this.OnSearchEvent(this._selectedItem);
                }
            }
        }

        public void SearchAction(object param)
        {
            // With no pick, or with a pick but an empty or placeholder box, a free-text item is
            // sent; otherwise the current pick is sent even if the box text was edited since.
            if ((this._selectedItem == null) || ((this._selectedItem != null) && (string.IsNullOrEmpty(this._textBox.Text) || (this._textBox.Text == MessageConstant.Instance.COMMON_SEARCH))))
            {
                // The placeholder counts as no input, so it is sent as an empty string.
                string s = (this._textBox.Text == MessageConstant.Instance.COMMON_SEARCH) ? "" : this._textBox.Text;

                var searchItem = new SearchItem { ID = 0, SearchType = this._searchType, InputText = s};

                OnSearchEvent(searchItem);
            }
            else
            {
                OnSearchEvent(_selectedItem);
            }
        }

        private void ItemSourceBinding()
        {
            SearchedList = GetSearchItemList(this._textBox.Text.Trim());
        }

        /// <summary>
        /// Before raising SearchEvent, shrinks the suggestion list to just the current pick, or to
        /// nothing when there is none.
        /// </summary>
        private void OnSearchEvent(SearchItem e)
        {
            if (this._searchedList != null)
            {
                // The pick is saved before Clear and written back to the field directly, so
                // whatever the list change does to it, the SelectedItem setter and its side
                // effects do not run again.
                var selectedItem = this._selectedItem;
                this._searchedList.Clear();
                // Adding straight to the collection skips the SearchedList setter, so
                // IsDropDownOpen is not recomputed here.
                if (selectedItem != null) this.SearchedList.Add(selectedItem);
                this._selectedItem = selectedItem;
            }

            if (this.SearchEvent != null)
            {
                this.SearchEvent.Invoke(this, e);
            }
        }

        /// <summary>
        /// EmptyText leaves the box blank while ClearText restores the placeholder; both drop the
        /// pick through the field, so no SearchEvent is raised.
        /// </summary>
        public void EmptyText()
        {
            this._textBox.Text = string.Empty;
            this._selectedItem = null;
        }

        public void ClearText()
        {
            this._textBox.Text = MessageConstant.Instance.COMMON_SEARCH;
            this._selectedItem = null;
        }

        /// <summary>
        /// Fires for typed text and for text set in code; with two or more characters and a
        /// positive delay it restarts the debounce timer.
        /// </summary>
        private void _textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((this._textBox.Text.Length > 1) && (this._delayTime > 0))
            {
                this._keypressTimer.Interval = this._delayTime;
                this._keypressTimer.Start();
            }
        }

        /// <summary>
        /// Stopping first makes each burst of typing produce one tick; TextChangedAction touches
        /// the text box, so it must run on the UI dispatcher rather than on this timer thread.
        /// </summary>
        private void OnTimerTick(object sender, ElapsedEventArgs e)
        {
            this._keypressTimer.Stop();
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(this.TextChangedAction));
        }

        /// <summary>
        /// NAME searches pass true to GetContactListByName and every other type passes false,
        /// together with TabIndex and the trimmed text.
        /// </summary>
        private ObservableCollection<SearchItem> GetSearchItemList(string text)
        {
            ObservableCollection<SearchItem> list = new ObservableCollection<SearchItem>();
            try
            {
                switch (SearchType)
                {
                    case SEARCH_TYPE.NAME:
                        list = new ObservableCollection<SearchItem>(new ContactService().GetContactListByName(this.TabIndex, text, true));
                        break;
                    default:
                        list = new ObservableCollection<SearchItem>(new ContactService().GetContactListByName(this.TabIndex, text, false));
                        break;
                }
            }
            catch (Exception exception)
            {
                // A failed lookup is logged and the empty list is returned, which closes the
                // drop-down once assigned to SearchedList.
                Logger.WriteErrorLog(this.GetType(), exception.Message, exception);
            }

            return list;
        }
   }
}

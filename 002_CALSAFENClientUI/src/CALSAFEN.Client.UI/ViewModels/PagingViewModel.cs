using System;
using System.Windows.Input;

using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;

using Page = CALSAFEN.Client.UI.Domain.Page;

namespace CALSAFEN.Client.UI.ViewModels
{
	/// <summary>
	/// 페이징 시 사용하는 ViewModel
	/// </summary>
	public class PagingViewModel : ViewModelBase
	{
		#region commands to initial

		/// <summary>
		/// 처음 버튼 클릭 시 처리하는 command
		/// </summary>
		private ICommand _firstCommand;

		/// <summary>
		/// 처음 버튼 클릭 시 처리하는 command
		/// </summary>
		public ICommand FirstCommnad
		{
			get
			{
				if ( _firstCommand == null )
				{
					// First, Prev, Next and Last all share PagingCmd; the command parameter
					// selects the action.
					_firstCommand = new RelayCommand( PagingCmd );
				}

				return _firstCommand;
			}
		}

		/// <summary>
		/// 이전 버튼 클릭 시 처리하는 command
		/// </summary>
		private ICommand _prevCommand;

		/// <summary>
		/// 다음 버튼 클릭 시 처리하는 command
		/// </summary>
		private ICommand _nextCommand;

		/// <summary>
		/// 마지막 버튼 클릭 시 처리하는 command
		/// </summary>
		private ICommand _lastCommand;

		/// <summary>
		/// 마지막 버튼 클릭 시 처리하는 command
		/// </summary>
		public ICommand LastCommnad
		{
			get
			{
				if ( _lastCommand == null )
				{
					_lastCommand = new RelayCommand( PagingCmd );
				}

				return _lastCommand;
			}
		}

		/// <summary>
		/// 이전 버튼 클릭 시 처리하는 command
		/// </summary>
		public ICommand PrevCommnad
		{
			get
			{
				if ( _prevCommand == null )
				{
					_prevCommand = new RelayCommand( PagingCmd );
				}

				return _prevCommand;
			}
		}

		/// <summary>
		/// 다음 버튼 클릭 시 처리하는 command
		/// </summary>
		public ICommand NextCommnad
		{
			get
			{
				if ( _nextCommand == null )
				{
					_nextCommand = new RelayCommand( PagingCmd );
				}

				return _nextCommand;
			}
		}

		/// <summary>
		/// 페이지 이동 처리 함수
		/// </summary>
		/// <param name="parameter">처리할 명령을 판단하는 숫자</param>
		private void PagingCmd( object parameter )
		{
			// parameter is a Page value as a number; Convert.ToInt32 accepts boxed ints and
			// numeric strings. Unknown values fall back to page 1.
			switch ( Convert.ToInt32( parameter ) )
			{
				//처음 클릭
				case (int)Page.First:
					CurrentPage = 1;
					break;
				case (int)Page.Prev:
					if ( CurrentPageGroup > 1 )
					{
						// Jumps to the first page of the previous group. With group size 10 in
						// group 3, that is (3-2)*10+1 = 11.
						CurrentPage = ( CurrentPageGroup - 2 ) * Variables.PageGroupSize + 1;
					}
					break;
				case (int)Page.Next:
					if ( CurrentPageGroup < TotalPageGroupNum )
					{
						// Jumps to the first page of the next group. With group size 10 in group
						// 2, that is 2*10+1 = 21.
						CurrentPage = CurrentPageGroup * Variables.PageGroupSize + 1;
					}
					break;
				//마지막 클릭
				case (int)Page.Last:
					CurrentPage = TotalPageNum;
					break;
				default:
					CurrentPage = 1;
					break;
			}
		}

		#endregion

		#region member variables

		private int _iCurrentPage = 1;
		private int _pageSize;
		private int _iTotalRowCnt;

		#endregion

		/// <summary>
		/// 초기화
		/// </summary>
		public PagingViewModel()
		{
			// Taken from settings at construction. TotalPageNum divides by it, so it must not be
			// zero.
			_pageSize = Variables.PageSize;
		}

		#region public property

		/// <summary>
		/// 현재 환경선정에 적용된 페이지 사이즈
		/// </summary>
		public int PageSize
		{
			get
			{
				return _pageSize;
			}
			set
			{
				_pageSize = value;
			}
		}

		/// <summary>
		/// 전체 Row 수
		/// </summary>
		public int TotalRowCnt
		{
			get
			{
				return _iTotalRowCnt;
			}
			set
			{
				_iTotalRowCnt = value;
				// Nothing reloads on this change; owners react only to CurrentPage.
				OnPropertyChanged( "TotalRowCnt" );
			}
		}

		/// <summary>
		/// 현재 페이지
		/// </summary>
		public int CurrentPage
		{
			get
			{
				return _iCurrentPage;
			}
			set
			{
				_iCurrentPage = value;
				// Raised even when the value is unchanged, so setting the same page again still
				// makes the owning view models reload.
				OnPropertyChanged( "CurrentPage" );
			}
		}

		/// <summary>
		/// 전체 페이지 수
		/// </summary>
		public int TotalPageNum
		{
			get
			{
				int iTotalPageNum, iLeftNum;

				// Ceiling division with a floor of 1. At 10 per page, 25 rows give 3 pages, and 0
				// rows still give 1.
				iTotalPageNum = _iTotalRowCnt / PageSize;
				iLeftNum = _iTotalRowCnt % PageSize;
				if ( iLeftNum.Equals( 0 ) )
				{
					if ( iTotalPageNum.Equals( 0 ) )
					{
						return 1;
					}
					return iTotalPageNum;
				}
				else
				{
					if ( iTotalPageNum.Equals( 0 ) )
					{
						return 1;
					}
					return iTotalPageNum + 1;
				}
			}
		}

		/// <summary>
		/// 현재 페이지의 그룹 번호
		/// </summary>
		public int CurrentPageGroup
		{
			get
			{
				int iTotalPageNum, iLeftNum;

				// One-based group of the current page. With group size 10, pages 1–10 are group 1
				// and page 11 is group 2; page 0 maps to group 1.
				iTotalPageNum = _iCurrentPage / Variables.PageGroupSize;
				iLeftNum = _iCurrentPage % Variables.PageGroupSize;
				if ( iLeftNum.Equals( 0 ) )
				{
					if ( iTotalPageNum.Equals( 0 ) )
					{
						return 1;
					}
					return iTotalPageNum;
				}
				else
				{
					if ( iTotalPageNum.Equals( 0 ) )
					{
						return 1;
					}
					return iTotalPageNum + 1;
				}
			}
		}

		/// <summary>
		/// 전체 페이지 그룹의 번호
		/// </summary>
		public int TotalPageGroupNum
		{
			get
			{
				int iTotalPageNum, iLeftNum;

				// Number of page groups, at least 1. 23 pages with group size 10 give 3 groups.
				iTotalPageNum = TotalPageNum / Variables.PageGroupSize;
				iLeftNum = TotalPageNum % Variables.PageGroupSize;
				if ( iLeftNum.Equals( 0 ) )
				{
					if ( iTotalPageNum.Equals( 0 ) )
					{
						return 1;
					}
					return iTotalPageNum;
				}
				else
				{
					if ( iTotalPageNum.Equals( 0 ) )
					{
						return 1;
					}
					return iTotalPageNum + 1;
				}
			}
		}

		/// <summary>
		/// 현재 페이지 그룹 내에서의 시작 페이지 번호
		/// </summary>
		public int StartPageNum
		{
			get
			{
				// With group size 10, group 2 starts at page 11.
				return ( CurrentPageGroup - 1 ) * Variables.PageGroupSize + 1;
			}
		}

		/// <summary>
		/// 현재 페이지 그룹 내에서의 마지막 페이지 번호
		/// </summary>
		public int EndPageNum
		{
			get
			{
				// Capped at the last page. Group 3 of size 10 with 23 pages ends at 23, not 30.
				var iTempMaxSize = CurrentPageGroup * Variables.PageGroupSize;
				if ( iTempMaxSize >= TotalPageNum )
				{
					return TotalPageNum;
				}
				return iTempMaxSize;
			}
		}

		#endregion
	}
}

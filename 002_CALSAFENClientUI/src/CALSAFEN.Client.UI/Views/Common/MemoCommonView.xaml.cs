/*
 * A user control whose constructor loads its XAML-defined layout through InitializeComponent and
 * adds no further behaviour.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Login;
using System.Windows;
using System.Windows.Controls;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.ViewModels;
using CALSAFEN.Client.UI.ViewModels.Contact;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;

namespace CALSAFEN.Client.UI.Views.Common
{
    /// <summary>
    /// Interaction logic for MemoCommonView.xaml
    /// </summary>
    public partial class MemoCommonView : UserControlBase
    {
        public MemoCommonView()
        { 
            InitializeComponent(); 
        }

        /// <summary>
        /// The body is empty, so calling this leaves the control unchanged.
        /// </summary>
        public void PageInit()
        {
            
        }        
    }
}

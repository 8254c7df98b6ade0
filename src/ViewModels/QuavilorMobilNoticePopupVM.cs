/*
 * Shows a notice popup with three links and flags whether the reported state is "before". The
 * constructor copies three URLs and the state from a NoticeQuavilorMobilService model carried in
 * the popup parameter. IsBeforeIntegrated is true only when the state, trimmed and lower-cased,
 * equals "before". The navigate command takes a category number from the view, picks one URL and
 * hands it to Process.Start. Any failure there is caught and ignored.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Popup;
using Kies.UI.Dialogs;
using Kies.UI.UICommon.KiesPopups;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    public class QuavilorMobilNoticePopupVM : MusicStorePopupVMBase
    {
        #region Properties
        private string _loginURL;
        public string LoginURL
        {
            get { return _loginURL; }
            set
            {
                _loginURL = value;
                OnPropertyChanged("LoginURL");
            }
        }

        private string _quavilorURL;
        public string QuavilorURL
        {
            get { return _quavilorURL; }
            set
            {
                _quavilorURL = value;
                OnPropertyChanged("QuavilorURL");
            }
        }

        private string _QuaviLorMobileURL;
        public string QuaviLorMobileURL
        {
            get { return _QuaviLorMobileURL; }
            set
            {
                _QuaviLorMobileURL = value;
                OnPropertyChanged("QuaviLorMobileURL");
            }
        }

        private bool _isBeforeIntegrated;
        public bool IsBeforeIntegrated
        {
            get { return _isBeforeIntegrated; }
            set
            {
                _isBeforeIntegrated = value;
                OnPropertyChanged("IsBeforeIntegrated");
            }
        }


        #endregion

        public QuavilorMobilNoticePopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen, IPopupParam popupParam)
            : base(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
            // A direct cast is used here, unlike the "as" casts elsewhere. A null parameter passes
            // through to the null check, but a parameter of another type throws
            // InvalidCastException.
            PopupParam param = (PopupParam)popupParam;
            if (param != null)
            {
                // The model is also cast directly, so a model of another type throws here, while a
                // null model skips the copying and leaves all URLs null.
                NoticeQuavilorMobilService noticeInfo = (NoticeQuavilorMobilService)param.Model;
                if (noticeInfo != null)
                {
                    this.LoginURL = noticeInfo.LoginURL;
                    this.QuavilorURL = noticeInfo.QuavilorURL;  
                    this.QuaviLorMobileURL = noticeInfo.QuavilorMobileURL;

                    // Trim and ToLower make the match ignore spacing and case, so " Before " sets
                    // the flag to true and anything else sets it to false.
                    if (noticeInfo.State.ToLower().Trim().Equals("before"))
                        this.IsBeforeIntegrated = true;
                    else
                        this.IsBeforeIntegrated = false;
                }
            }
 
        }

        private ICommand _NavigateWebBrowser;
        public ICommand NavigateWebBrowserCommand
        {
            get
            {
                return this._NavigateWebBrowser ?? (_NavigateWebBrowser = new RelayCommand(param => this.OnNavigateWebBrowser(param)));
            }
        }

        /// <summary>
        /// The parameter comes from the view as a value whose string form is the category number.
        /// </summary>
        private void OnNavigateWebBrowser(object param)
        {
            try
            {
                string URLString = string.Empty;
                // The command parameter picks the link: 1 for QuavilorURL, 2 for
                // QuaviLorMobileURL, 3 for the fixed account page.
                int Category = int.Parse(param.ToString());

                // A category other than 1, 2 or 3 leaves URLString empty. Process.Start then
                // throws, and the catch below swallows it, so nothing opens.
                if (Category == 1)
                    URLString = this.QuavilorURL;
                else if (Category == 2)
                    URLString = this.QuaviLorMobileURL;
                else if(Category == 3)
                    URLString = "http://account.example/member/accountManager.do?from=agree";

                // Process.Start with a URL string asks the operating system's default handler to
                // open the link.
                System.Diagnostics.Process.Start(URLString);
            }
            catch (Exception)
            { }
        }
    }
}

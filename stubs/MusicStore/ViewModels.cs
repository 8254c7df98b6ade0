// Stand-in for the host program, which is not available here: the music store's base view models
// (Kies.Plugin.MusicStore.ViewModels) with the request path, navigation and popup results they
// offer. They name no WPF type, so view models built on them run without a screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using Kies.Interface.Util;
using Kies.MVVM;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.WebData;

namespace Kies.Plugin.MusicStore.ViewModels
{
    /// <summary>
    /// What every store view model can do: request data and go to another page.
    /// </summary>
    public abstract class MusicStoreVMBase : ViewModelBase
    {
        #region Requests

        /// <summary>
        /// Sends a request through the store; OnModelLoaded gets the reply.
        /// </summary>
        protected void RequestData(IDataRequestParam dataRequestParam)
        {
            RequestData(dataRequestParam, null);
        }

        /// <summary>
        /// Sends a request through the store; the named bool property is true until the reply is
        /// in, then OnModelLoaded gets the reply.
        /// </summary>
        protected void RequestData(IDataRequestParam dataRequestParam, string loadingPropertyName)
        {
            SetLoading(loadingPropertyName, true);
            MusicStoreManager.Instance.RequestData(dataRequestParam, args =>
            {
                SetLoading(loadingPropertyName, false);
                OnModelLoaded(args);
            });
        }

        /// <summary>
        /// Receives the model parsed from the reply to a request.
        /// </summary>
        public virtual void OnModelLoaded(ModelLoadedEventArgs args)
        {
        }

        private void SetLoading(string propertyName, bool isLoading)
        {
            if (propertyName != null)
            {
                GetType().GetProperty(propertyName).SetValue(this, isLoading, null);
            }
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Goes to another store page.
        /// </summary>
        protected void NavigateView(Enum viewType, IContentsStoreModel model)
        {
            MusicStoreManager.Instance.NavigateView(viewType, model);
        }

        #endregion
    }

    /// <summary>
    /// A store page.
    /// </summary>
    public abstract class MusicStoreNavigationVMBase : MusicStoreVMBase, INavigatableVM
    {
        #region Fields

        private string _viewName;
        private bool _isFailToLoadView;

        #endregion

        protected MusicStoreNavigationVMBase(INavigationParam naviParam)
        {
            NaviParam = naviParam;
        }

        #region Properties

        public INavigationParam NaviParam { get; private set; }

        /// <summary>
        /// The page's title.
        /// </summary>
        public string ViewName
        {
            get { return _viewName; }
            set
            {
                _viewName = value;
                OnPropertyChanged("ViewName");
            }
        }

        /// <summary>
        /// True when the page's data could not be loaded.
        /// </summary>
        public bool IsFailToLoadView
        {
            get { return _isFailToLoadView; }
            set
            {
                _isFailToLoadView = value;
                OnPropertyChanged("IsFailToLoadView");
            }
        }

        /// <summary>
        /// The kind of content the page lists.
        /// </summary>
        public virtual string ContentsType
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// True for a page of the user's own content.
        /// </summary>
        public virtual bool IsPrivate
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Loads the page again.
        /// </summary>
        public virtual void RefreshView()
        {
            IsFailToLoadView = false;
        }
    }

    /// <summary>
    /// A store page whose songs can be played.
    /// </summary>
    public abstract class MusicStorePlayVMBase : MusicStoreNavigationVMBase
    {
        private ICommand _playBackCommand;

        protected MusicStorePlayVMBase(INavigationParam naviParam) : base(naviParam)
        {
        }

        /// <summary>
        /// The items selected in the page's list.
        /// </summary>
        public IList SelectedItems { get; set; }

        public PlaylistManager PlaylistManager { get; } = new PlaylistManager();

        public ICommand PlayBackCommand
        {
            get { return _playBackCommand ?? (_playBackCommand = new RelayCommand(PlayBackCommand_Execute)); }
        }

        public virtual void PlayBackCommand_Execute(object param)
        {
        }
    }

    /// <summary>
    /// The store's player. The player is the host's; the stand-in logs what it is asked to play.
    /// </summary>
    public class PlaylistManager
    {
        public void PlaybackItems(object playlist, IEnumerable<Song> songs, Song startSong)
        {
            KiesLogger.Log("[Player] play from " + (startSong == null ? "the first song" : startSong.SongUid));
        }
    }

    /// <summary>
    /// A popup's view model. Setting PopupResult closes the popup with that result.
    /// </summary>
    public abstract class MusicStorePopupVMBase : MusicStoreVMBase
    {
        #region Fields

        private bool _popupResult;
        private ICommand _popupCloseCommand;

        #endregion

        /// <summary>
        /// Keeps the popup's title and asks for its first data. The stand-in has no window, so
        /// the close button and placement are not kept.
        /// </summary>
        protected MusicStorePopupVMBase(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen)
        {
            PopupTitle = popupTitle;
            RequestInitializingData();
        }

        #region Properties

        public string PopupTitle { get; private set; }

        /// <summary>
        /// The popup's result; setting it closes the popup.
        /// </summary>
        public bool PopupResult
        {
            get { return _popupResult; }
            set
            {
                _popupResult = value;
                OnPropertyChanged("PopupResult");
            }
        }

        /// <summary>
        /// Closes the popup with no result.
        /// </summary>
        public ICommand PopupCloseCommand
        {
            get { return _popupCloseCommand ?? (_popupCloseCommand = new RelayCommand(param => PopupResult = false)); }
        }

        #endregion

        /// <summary>
        /// Asks for the data the popup opens with; the base asks for none.
        /// </summary>
        protected virtual void RequestInitializingData()
        {
        }

        /// <summary>
        /// Called before the popup closes.
        /// </summary>
        public virtual void PrepareClose()
        {
        }
    }
}

namespace Kies.Plugin.MusicStore.Core.Utils
{
    /// <summary>
    /// Reflection helpers.
    /// </summary>
    public static class ReflectionUtility
    {
        /// <summary>
        /// The name of the property in an expression such as () => IsLoading.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            return ((MemberExpression)propertyExpression.Body).Member.Name;
        }
    }
}

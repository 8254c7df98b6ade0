/*
 * Lets the user pick a package to extend the current one and shows the date range the extension
 * would cover. The constructor reads a KTPeriodExtentionInfo from the popup parameter. It stores
 * the current package in CurrentGoods and the season goods in Goods, then selects the first goods.
 * Every assignment to SelectedGoods recomputes ExtendingPeriod from CurrentGoods.ServicePeriod and
 * the selected DayPeriod. The buy command writes SelectedGoods into the stored PopupParam's
 * ResultModel and sets PopupResult to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.MusicStore.Models;
using System.Windows.Input;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    /// <summary>
    /// 정금권 재구매 팝업 VM
    /// </summary>
    public class ProductRenewalPopupVM : MusicStorePopupVMBase
    {
        #region Constructors

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="popupTitle"></param>
        /// <param name="hasCloseButton"></param>
        /// <param name="isFullScreenMode"></param>
        /// <param name="isCenterScreen"></param>
        /// <param name="popupParam">KTPeriodExtentionInfo</param>
        public ProductRenewalPopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen, IPopupParam popupParam)
            : base(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
            // Kept so that OnBuyGoods can later hand the chosen goods back through the same
            // parameter object.
            PopupParam = popupParam as PopupParam;

            var param = popupParam as PopupParam;

            if (param != null)
            {
                var periodExtentionInfo = param.Model as KTPeriodExtentionInfo;

                if (periodExtentionInfo != null)
                {
                    var packageBase = periodExtentionInfo.ExtendingPackageInfo;

                    if (periodExtentionInfo.CurrentPackageInfo != null)
                    {
                        // CurrentGoods must be assigned before SelectedGoods below, because the
                        // SelectedGoods setter calls GetExtendedPeriod, which reads
                        // CurrentGoods.ServicePeriod.
                        this.CurrentGoods = periodExtentionInfo.CurrentPackageInfo;
                    }

                    if (packageBase != null)
                    {
                        Goods = packageBase.SeasonGoods;
                        // First() throws InvalidOperationException if SeasonGoods has no items.
                        // Assigning the first item also fills ExtendingPeriod straight away.
                        this.SelectedGoods = this.Goods.First();
                    }
                }
                else
                {
                    Kies.Interface.Util.KiesLogger.Log("[MS][ProductRenewalPopupVM][ProductRenewalPopupVM] kTPeriodExtentionInfo is null");
                }
            }
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// 연장시 연장가능 기간을 Display 합니다.
        /// </summary>
        private void GetExtendedPeriod()
        {
            var currentPeriod = this.CurrentGoods.ServicePeriod; // 이용구간 21013-05-23~2013-08-22

            // The split takes the "-" pieces of the end date, the part after "~" (or the whole
            // value when it holds one date). For "2013-05-23~2013-08-22" they are 2013, 08, 22.
            string[] endDateParts = currentPeriod.Substring(currentPeriod.IndexOf('~') + 1).Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries); // [0]=>2013, [1]=>08, [2]=>22
           
            // DayPeriod is a string and is parsed as a number of days below.
            var selectPeriod = this.SelectedGoods.DayPeriod; // 15, 30, 45일

            // The three parts must be year, month and day in that order; int.Parse throws a
            // FormatException on any non-numeric part.
            var servicePeriodEndDate = new DateTime(int.Parse(endDateParts[0]), int.Parse(endDateParts[1]), int.Parse(endDateParts[2]));
            var startPeriod = servicePeriodEndDate.AddDays(1); // 2013,08,23
            // Worked example: an end date of 2013-08-22 and a DayPeriod of "30" give a start of
            // 2013-08-23 and an end of 2013-09-22, so ExtendingPeriod becomes "2013.08.23 ~
            // 2013.09.22".
            var endPeriod = startPeriod.AddDays(Double.Parse(selectPeriod));

            this.ExtendingPeriod = String.Format("{0} ~ {1}", startPeriod.ToString("yyyy.MM.dd"), endPeriod.ToString("yyyy.MM.dd"));
        }
        #endregion Methods

        #region Properties
        private string _extendingPeriod;
        public string ExtendingPeriod
        {
            get
            {
                return _extendingPeriod;
            }
            set 
            {
                _extendingPeriod = value;
                OnPropertyChanged("ExtendingPeriod");
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification; it is filled once in the constructor.
        /// </summary>
        public IEnumerable<Goods> Goods { get; set; }

        public KTGoods CurrentGoods { get; set; }

        private Goods _selectedGoods;
        public Goods SelectedGoods
        {
            get 
            {
                return _selectedGoods;
            }
            set
            {
                _selectedGoods = value;
                // The setter raises no notification for SelectedGoods itself; the change reaches
                // the view through ExtendingPeriod, which GetExtendedPeriod sets.
                GetExtendedPeriod();
            }
        }


        private ICommand _buyGoodsCommand;
        public ICommand BuyGoodsCommand
        {
            get
            {
                return this._buyGoodsCommand ?? (_buyGoodsCommand = new RelayCommand(param => this.OnBuyGoods(param)));
            }
        }

        private void OnBuyGoods(object param)
        {
            // PopupParam is null if the popup was opened without a PopupParam, and then this line
            // throws.
            PopupParam.ResultModel = SelectedGoods;
            // Set after ResultModel so that the chosen goods are already stored in the parameter
            // when the popup result becomes true.
            this.PopupResult = true;
        }

        #endregion

        #region Privates

        private PopupParam PopupParam { get; set; }
        #endregion Privates
    }
}

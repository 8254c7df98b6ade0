/*
 * Drives a popup for buying a season pass whose price can be split between a cash balance and a
 * point balance. The constructor takes the goods from the popup parameter, sets the agreement text
 * and stores a price raised by ten percent. RequestInitializingData asks for the remaining
 * balances. Their RemainCoin reply decides whether the pay or the charge button shows, and it
 * prefills the two amount boxes. The InputPoint and InputCash setters clamp each entry to its
 * balance and adjust the other box so the two sum toward Price. The buy command sends the amounts
 * only when they sum exactly to IntPrice, and the charge command runs the charging helper and then
 * asks for the balances again.
 */
using Kies.Plugin.MusicStore.CP.KTMusic.Core;
using Kies.Plugin.MusicStore.CP.KTMusic.Core.Helpers;
using Kies.Plugin.MusicStore.CP.KTMusic.Core.Interfaces;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;
using Kies.Plugin.MusicStore.Core;
using Kies.Plugin.MusicStore.Core.Interfaces;
using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.MusicStore.ViewModels;
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.WebData;
using Kies.UI.Dialogs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using KTCommonResource = Kies.Plugin.MusicStore.CP.KTMusic.Models.KTCommonResource;
using Kies.MVVM;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.ViewModels
{
    public class SeasonAgreementPopupVM : MusicStorePopupVMBase, ICashChargableVM
    {
        /// <summary>
        /// Amount text produced by ValidatePoint and copied into _inputPoint by the InputPoint
        /// setter right after; it only ever holds the most recent validated entry.
        /// </summary>
        private string _inputInitPoint;
        /// <summary>
        /// Cash counterpart of _inputInitPoint, written by ValidateCash and read by the InputCash
        /// setter and its rebalancing arithmetic.
        /// </summary>
        private string _inputInitCash;
        /// <summary>
        /// Both visibility fields start Collapsed in the constructor; IsPayable later makes exactly
        /// one of them Visible once the balances arrive.
        /// </summary>
        private Visibility _chargeButtonVisibility;
        private Visibility _paymentButtonVisibility;
        private string _price;
        private bool _isChecked;
        private string _inputPoint;
        private string _inputCash;
        /// <summary>
        /// Limits for the cash and point boxes, set by SetInputBox to the lesser of the balance and
        /// IntPrice; the setters read them through GetDecimalFromString, so comma-formatted balance
        /// text still counts.
        /// </summary>
        private string _maximumCash;
        private string _maximumPoint;
        private string _agreement;
        private ICommand _buySeasonTicketCommand;
        /// <summary>
        /// Balance reply from the RemainCoin request, null until that reply arrives; ValidateCash,
        /// ValidatePoint, IsPayable and SetInputBox all dereference it, so the amount setters need
        /// it loaded first.
        /// </summary>
        private KTBillingInfo _myUsableCash;
        private ICommand _chargeCashCommand;
        /// <summary>
        /// Collapses both buttons so that neither shows before the balances are known. Only a
        /// PopupParam whose Model is a Goods fills BuyingGoods, Agreement, DisplayName and Price;
        /// any other input is logged and leaves them unset.
        /// </summary>
        public SeasonAgreementPopupVM(string popupTitle, bool hasCloseButton, bool isFullScreenMode, bool isCenterScreen, IPopupParam popupParam) : base(popupTitle, hasCloseButton, isFullScreenMode, isCenterScreen)
        {
            CurrentPopupTitle = popupTitle;
            PaymentButtonVisibility = Visibility.Collapsed;
            ChargeButtonVisibility = Visibility.Collapsed;
            if (popupParam is PopupParam)
            {
                PopupParam param = popupParam as PopupParam;
                if (param == null)
                {
                    MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[SeasonAgreementPopupVM] Param is null-21");
                }
                Goods tempGoods = param.Model as Goods;

                if (tempGoods != null)
                {
                    BuyingGoods = tempGoods;
                    // The agreement text is chosen by the service type of the goods.
                    Agreement = CommonResource.Agreements.OnTypeAgreement(BuyingGoods.ServiceType);
                    // With no GoodsPrice, Price stays null, IntPrice evaluates to -1 in the
                    // calculation below, and Price ends up as "-1".
                    if (tempGoods.GoodsPrice != null)
                    {
                        Price = tempGoods.GoodsPrice;
                    }
                    DisplayName = BuyingGoods.GoodsName;
                    // Price is raised by ten percent here, so every later use of Price and
                    // IntPrice (limits, split and the final check) sees the increased amount; for
                    // example 10000 becomes 11000. The result is rounded to a whole amount, so a
                    // price not a multiple of ten still parses; 1005 becomes 1106.
                    double priceWithVat = IntPrice + (IntPrice * 0.1);
                    Price = Math.Round(priceWithVat, MidpointRounding.AwayFromZero).ToString();
                    return;
                }
                MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[SeasonAgreementPopupVM] model is not the KTGoods type");
                return;
            }
            MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[SeasonAgreementPopupVM] type is wrong-20");
            return;
        }
        /// <summary>
        /// Runs the base setup, then asks for the remaining cash and point; the reply arrives in
        /// OnModelLoaded under RemainCoin. UpdateUsableCash calls this again after a charge.
        /// </summary>
        protected override void RequestInitializingData()
        {
            base.RequestInitializingData();
            base.RequestData(new DataRequestParam(KTDataRequestTypes.RemainCoin));
        }
        public override void OnModelLoaded(ModelLoadedEventArgs args)
        {
            base.OnModelLoaded(args);
            // The request type is cast to KTDataRequestTypes; a type outside both cases is logged
            // and sets PopupResult to false.
            switch ((KTDataRequestTypes)args.DataRequestParam.DataRequestType)
            {
                case KTDataRequestTypes.RemainCoin:
                    if (args.Model is KTBillingInfo)
                    {
                        // The balance is stored before IsPayable and SetInputBox run, because both
                        // read MyUsableCash, and so do the amount setters that SetInputBox
                        // triggers.
                        MyUsableCash = (args.Model as KTBillingInfo);
                        IsPayable();
                        SetInputBox();

                        return;
                    }
                    // A RemainCoin reply that holds another model type falls through without
                    // changing any state.
                    break;
                case KTDataRequestTypes.PayPackageResult:
                    KTBillingInfo paymentResult = args.Model as KTBillingInfo;
                    if (paymentResult != null)
                    {
                        // Success is matched as exact text; any other message shows a failure
                        // notice and leaves PopupResult untouched.
                        if (paymentResult.ResultMessage != "Success")
                        {
                            KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0172, CurrentPopupTitle);
                        }
                        else
                        {
                            // On success, the result popup opens with the billing reply, the view
                            // moves to the purchased-history tab of MyInformation, and PopupResult
                            // becomes true.
                            MusicStoreManager.Instance.Popup(new PopupParam(KTPopupTypes.PackagePaymentResult, paymentResult));
                            NavigateView(MusicStoreViewTypes.MyInformation, new SingleStringModel("PurchasedHistoryTab"));
                            PopupResult = true;
                        }
                    }
                    else if (args.Model is Error)
                    {
                        // A server error reply shows its own message text and sets PopupResult to
                        // false.
                        KiesMessageBox.Show((args.Model as Error).ErrorMsg, CurrentPopupTitle);
                        PopupResult = false;
                    }
                    else
                    {
                        MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[OnModelLoaded] fail to loaded the model -28");
                        PopupResult = false;
                    }

                    return;
                default:
                    MusicStoreManager.Instance.Plugin.PluginHost.KiesLogger.Log("[OnModelLoaded] fail to loaded the model");
                    PopupResult = false;
                    break;
            }
        }
        /// <summary>
        /// Always returns true; it only sets _inputInitCash, which holds the entered value clamped
        /// to the usable cash, or "0" when the text is not a whole non-negative number. For
        /// example, typing 9000 with 5,000 usable gives "5000". Empty usable cash counts as zero.
        /// </summary>
        private bool ValidateCash(string inputCash)
        {
            int inputNum = 0;
            try
            {
                // Only surrounding whitespace is accepted, so comma-grouped text such as "1,000"
                // lands in the catch just like "-5".
                inputNum = Int32.Parse(inputCash, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite);

            }
            catch
            {
                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0160, CurrentPopupTitle);
                _inputInitCash = "0";
                return true;
            }
            string currentUsableCash = MyUsableCash.Cash;

            // Balance text such as "5,000" is stripped to "5000" so that Int32.Parse can read it.
            currentUsableCash = currentUsableCash.Replace(",", "");
            if (string.IsNullOrEmpty(currentUsableCash))
                currentUsableCash = "0";
            if (inputNum > Int32.Parse(currentUsableCash))
            {
                _inputInitCash = currentUsableCash;
            }
            else
            {
                // The text is kept as typed, not reformatted, so " 300" or "007" is stored as is;
                // the later Int32.Parse calls still read it, but GetPayType compares it as text.
                _inputInitCash = inputCash;
            }
            return true;
        }
        /// <summary>
        /// Same clamping as ValidateCash, but against the point balance, and a parse failure
        /// silently yields "0" with no message. It always returns true, so the InputPoint setter
        /// always adopts _inputInitPoint.
        /// </summary>
        private bool ValidatePoint(string inputPoint)
        {
            int inputNum = 0;
            try
            {
                inputNum = Int32.Parse(inputPoint, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite);
            }
            catch
            {
                _inputInitPoint = "0";
                return true;
            }
            string currentUsablePoint = MyUsableCash.Point;
            currentUsablePoint = currentUsablePoint.Replace(",", "");
            if (string.IsNullOrEmpty(currentUsablePoint))
                currentUsablePoint = "0";
            if (inputNum > Int32.Parse(currentUsablePoint))
            {
                _inputInitPoint = currentUsablePoint;
            }
            else
            {
                _inputInitPoint = inputPoint;
            }
            return true;
        }
        /// <summary>
        /// Chooses which button shows by comparing the combined balance with IntPrice. For example,
        /// cash "5,000" and point "3,000" against a price of 11000 give 8000 &lt; 11000, so the
        /// charge button shows and the pay button hides; a combined 11000 or more shows the pay
        /// button.
        /// </summary>
        private void IsPayable()
        {
            string currentUsableCash = MyUsableCash.Cash;
            currentUsableCash = currentUsableCash.Replace(",", "");
            if (string.IsNullOrEmpty(currentUsableCash))
                currentUsableCash = "0";
            string currentUsablePoint = MyUsableCash.Point;
            currentUsablePoint = currentUsablePoint.Replace(",", "");
            if (string.IsNullOrEmpty(currentUsablePoint))
                currentUsablePoint = "0";
            if ((Int32.Parse(currentUsableCash) + Int32.Parse(currentUsablePoint)) < IntPrice)
            {
                PaymentButtonVisibility = Visibility.Collapsed;
                ChargeButtonVisibility = Visibility.Visible;
            }
            else
            {
                PaymentButtonVisibility = Visibility.Visible;
                ChargeButtonVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Sets each box's limit to the lesser of its balance and IntPrice. It then prefills only
        /// when one balance alone is strictly greater than the price: that box gets the full price
        /// and the other gets "0", with point winning when both qualify and point is at least as
        /// large. For example, point 20000, cash 15000 and price 11000 give InputPoint "11000" and
        /// InputCash "0". When neither balance exceeds the price, the boxes keep their earlier
        /// values.
        /// </summary>
        private void SetInputBox()
        {
            if (GetDecimalFromString(MyUsableCash.Point) > IntPrice)
            {
                MaximumPoint = IntPrice.ToString();
            }
            else
            {
                // When the balance does not exceed the price, the raw balance text is kept, commas
                // included, for example "3,000".
                MaximumPoint = MyUsableCash.Point;
            }
            if (GetDecimalFromString(MyUsableCash.Cash) > IntPrice)
            {
                MaximumCash = IntPrice.ToString();
            }
            else
            {
                MaximumCash = MyUsableCash.Cash;
            }

            if (GetDecimalFromString(MyUsableCash.Point) > IntPrice && GetDecimalFromString(MyUsableCash.Cash) > IntPrice)
            {
                if (GetDecimalFromString(MyUsableCash.Point) >= GetDecimalFromString(MyUsableCash.Cash))
                {
                    InputPoint = IntPrice.ToString();
                    InputCash = "0";
                }
                else
                {
                    InputCash = IntPrice.ToString();
                    InputPoint = "0";
                }
            }
            else if (GetDecimalFromString(MyUsableCash.Point) > IntPrice)
            {
                InputPoint = IntPrice.ToString();
                InputCash = "0";
            }
            else if (GetDecimalFromString(MyUsableCash.Cash) > IntPrice)
            {
                InputCash = IntPrice.ToString();
                InputPoint = "0";
            }
        }
        /// <summary>
        /// Parses with NumberStyles.Any in the current culture, so group separators, currency
        /// symbols and decimals are accepted, and the int cast drops any fraction: "3,000" gives
        /// 3000 and "12.7" gives 12. Null, empty or unparsable text gives 0.
        /// </summary>
        public int GetDecimalFromString(string price)
        {
            decimal decPrice;
            if (!decimal.TryParse(price, System.Globalization.NumberStyles.Any, null, out decPrice))
            {
                return 0;
            }
            else
            {
                return (int)decPrice;
            }
        }
        /// <summary>
        /// Caption for every message box in this popup, copied from the constructor's title.
        /// </summary>
        private string CurrentPopupTitle
        {
            get;
            set;
        }
        public Visibility ChargeButtonVisibility
        {
            get
            {
                return _chargeButtonVisibility;
            }
            set
            {
                _chargeButtonVisibility = value;
                OnPropertyChanged("ChargeButtonVisibility");
            }
        }

        public Visibility PaymentButtonVisibility
        {
            get
            {
                return _paymentButtonVisibility;
            }
            set
            {
                _paymentButtonVisibility = value;
                OnPropertyChanged("PaymentButtonVisibility");
            }
        }
        /// <summary>
        /// Goods being bought, set only by the constructor; OnBuySeasonTicket reads its CollId,
        /// SeqNo and ProdId for the payment request.
        /// </summary>
        private Goods BuyingGoods
        {
            get;
            set;
        }
        /// <summary>
        /// Amount text bound to the view; after construction it holds the raised price as plain
        /// digits, which the amount setters parse directly with Int32.Parse.
        /// </summary>
        public string Price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
                OnPropertyChanged("Price");
            }
        }
        /// <summary>
        /// Strips commas before parsing. When parsing fails, or no price is set, it shows a message
        /// and returns -1, so callers compare against -1 as the price.
        /// </summary>
        public int IntPrice
        {
            get
            {
                string convertPrice = (Price ?? string.Empty).Replace(",", "");
                try
                {
                    return Int32.Parse(convertPrice);

                }
                catch
                {
                    KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0173, CurrentPopupTitle);
                    return -1;
                }
            }
        }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public string InputPoint
        {
            get
            {
                // Empty or null text is stored back as "0" so that callers can always parse it;
                // the InputCash getter returns "0" without storing it.
                if (string.IsNullOrEmpty(_inputPoint))
                {
                    _inputPoint = "0";
                }
                return _inputPoint;
            }
            set
            {
                // ValidatePoint always returns true, so the clamped value is always taken.
                if (ValidatePoint(value))
                {
                    _inputPoint = _inputInitPoint;
                }
                // Rebalancing runs only when point plus the current cash differs from Price. For
                // example, with price 11000 and cash "8000", typing point "6000" gives 14000, so
                // cash is set to "5000".
                if ((Int32.Parse(_inputInitPoint) + Int32.Parse(InputCash)) != Int32.Parse(Price))
                {
                    // if user input the value more than price
                    if ((Int32.Parse(_inputInitPoint) + Int32.Parse(InputCash)) > Int32.Parse(Price))
                    {
                        // point is valid. but the cash is too big. So make the cash amount just under remain price
                        if (Int32.Parse(Price) > Int32.Parse(_inputInitPoint))
                            InputCash = (Int32.Parse(Price) - Int32.Parse(_inputInitPoint)).ToString();
                        else
                            InputCash = "0";
                    }
                    // if user input the value less than price
                    else
                    {
                        // Example with Price 11000 and 4000 points entered: if MaximumCash is
                        // "8000", cash becomes "7000" through the InputCash setter, whose own
                        // check then sees 11000 and stops. If MaximumCash is "5000", the sum
                        // cannot reach the price, so the cash field is written directly as 5000,
                        // which bypasses that setter's clamping and rebalancing.
                        if (Int32.Parse(_inputInitPoint) + GetDecimalFromString(MaximumCash) >= Int32.Parse(Price))
                        {
                            // if inputed point's value is not valid. but alter point and cash value, the sum value will be the price
                            int remainPrice = Int32.Parse(Price) - Int32.Parse(_inputInitPoint);
                            if (remainPrice > 0)
                                InputCash = remainPrice.ToString();
                        }
                        else
                        {
                            // if inputed point's value is not valid. and alter point and cash value, but the sum value will not be the price, just maximum point
                            _inputCash = GetDecimalFromString(MaximumCash).ToString();
                            // The direct field write needs its own notification, because the
                            // InputCash setter that would raise it was bypassed.
                            OnPropertyChanged("InputCash");
                        }
                    }
                }
                OnPropertyChanged("InputPoint");
            }
        }
        public string InputCash
        {
            get
            {
                if (string.IsNullOrEmpty(_inputCash))
                {
                    return "0";
                }
                return _inputCash;
            }
            set
            {
                // Mirrors the InputPoint setter with the roles swapped: the entry is clamped to
                // the cash balance and the point box is adjusted, so the two setters can call each
                // other until the sum matches Price.
                if (ValidateCash(value))
                {
                    _inputCash = _inputInitCash;
                }
                if ((Int32.Parse(_inputInitCash) + Int32.Parse(InputPoint)) != Int32.Parse(Price))
                {
                    // if user input the value more than price
                    if ((Int32.Parse(_inputInitCash) + Int32.Parse(InputPoint)) > Int32.Parse(Price))
                    {
                        // cash is valid. but the point is too big. So make the cash amount just under remain price
                        if (Int32.Parse(Price) > Int32.Parse(_inputInitCash))
                            InputPoint = (Int32.Parse(Price) - Int32.Parse(_inputInitCash)).ToString();
                        else
                            InputPoint = "0";
                    }
                    // if user input the value less than price
                    else
                    {
                        // Same test as in InputPoint, but against MaximumPoint. With Price 11000,
                        // cash 3000 and MaximumPoint "10000", the point box becomes "8000"; with
                        // MaximumPoint "6000", it is set directly to 6000.
                        if (Int32.Parse(_inputInitCash) + GetDecimalFromString(MaximumPoint) >= Int32.Parse(Price))
                        {
                            // if inputed point's value is not valid. but alter point and cash value, the sum value will be the price
                            int remainPrice = Int32.Parse(Price) - Int32.Parse(_inputInitCash);
                            if (remainPrice > 0)
                                InputPoint = remainPrice.ToString();
                        }
                        else
                        {
                            // if inputed point's value is not valid. and alter point and cash value, but the sum value will not be the price, just maximum point
                            _inputPoint = GetDecimalFromString(MaximumPoint).ToString();
                            OnPropertyChanged("InputPoint");
                        }

                    }
                }
                OnPropertyChanged("InputCash");
            }
        }
        public string MaximumCash
        {
            get
            {
                return _maximumCash;
            }
            set
            {
                _maximumCash = value;
                OnPropertyChanged("MaximumCash");
            }
        }
        public string MaximumPoint
        {
            get
            {
                return _maximumPoint;
            }
            set
            {
                _maximumPoint = value;
                OnPropertyChanged("MaximumPoint");
            }
        }
        public string Agreement
        {
            get
            {
                return _agreement;
            }
            set
            {
                _agreement = value;
                OnPropertyChanged("Agreement");
            }
        }
        /// <summary>
        /// Created on first read and reused afterwards, so every binding gets the same instance.
        /// </summary>
        public ICommand BuySeasonTicketCommand
        {
            get
            {
                if (_buySeasonTicketCommand == null)
                    _buySeasonTicketCommand = new RelayCommand(param => OnBuySeasonTicket(param));
                return _buySeasonTicketCommand;

            }
        }
        /// <summary>
        /// Accepts only an exact split: if cash plus point is below IntPrice, one message shows; if
        /// it is above, another shows; in both cases nothing is sent. For example, cash "3000" and
        /// point "8000" against 11000 pass. The request carries the goods identifiers and both
        /// amounts as text, and its reply is handled under PayPackageResult in OnModelLoaded.
        /// </summary>
        private void OnBuySeasonTicket(object param)
        {
            if ((Int32.Parse(InputCash) + Int32.Parse(InputPoint)) < IntPrice)
            {
                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0174, CurrentPopupTitle);
                return;
            }
            else if ((Int32.Parse(InputCash) + Int32.Parse(InputPoint)) > IntPrice)
            {
                KiesMessageBox.Show(KTCommonResource.StringResource.CP_RES0175, CurrentPopupTitle);
                return;
            }
            KTPackageResultParam packageParam = new KTPackageResultParam()
            {
                PayType = GetPayType(InputPoint, InputCash),
                CollId = BuyingGoods.CollId,
                PaySeqNo = BuyingGoods.SeqNo,
                ProdId = BuyingGoods.ProdId,
                Cash = InputCash,
                Point = InputPoint
            };
            this.RequestData(new DataRequestParam(KTDataRequestTypes.PayPackageResult, packageParam));
        }
        /// <summary>
        /// Compares the amount text literally: point "0" with nonzero cash gives "cash", cash "0"
        /// with nonzero point gives "point", and anything else, including both being "0" or a value
        /// such as "00", gives "mix".
        /// </summary>
        private string GetPayType(string point, string cash)
        {
            if (point == "0" && cash != "0")
                return "cash";
            else if (cash == "0" && point != "0")
                return "point";
            else
                return "mix";
        }
        /// <summary>
        /// The setter only stores and notifies; IsPayable and SetInputBox rerun only from the
        /// RemainCoin reply.
        /// </summary>
        public KTBillingInfo MyUsableCash
        {
            get
            {
                return _myUsableCash;
            }

            set
            {
                _myUsableCash = value;
                OnPropertyChanged("MyUsableCash");
            }
        }
        public ICommand ChargeCashCommand
        {
            get
            {
                if (_chargeCashCommand == null)
                    _chargeCashCommand = new RelayCommand(param => OnChargeCash(param));
                return _chargeCashCommand;
            }
        }
        /// <summary>
        /// Starts charging through KTCashChargingHelper, then asks for the balances again, so the
        /// buttons and limits are recomputed when the new RemainCoin reply arrives.
        /// </summary>
        private void OnChargeCash(object param)
        {
            KTCashChargingHelper cashChargingHelper = new KTCashChargingHelper();
            cashChargingHelper.ChargeCash();
            UpdateUsableCash();
        }
        public void UpdateUsableCash()
        {
            // The override also requests RemainCoin, whose reply resets payability and the limits.
            RequestInitializingData();
        }
    }
}

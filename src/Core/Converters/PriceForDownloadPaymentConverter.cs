/*
 * A multi-binding converter that returns the price string for the chosen payment plan. The first
 * four bound values are the prices for Unlimited, OwnPack, DRM and NonDRM, and values[4] picks
 * which one is returned. An unset or null price, or a plan not handled by the switch, gives "0".
 * Conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Kies.Plugin.MusicStore.CP.KTMusic.ViewModels;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Core.Converters {
    public class PriceForDownloadPaymentConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            string retVal = "0";
            // The fifth binding should be a PaymentType; an unset value or an unknown plan leaves "0".
            PaymentType paymentType = values[4] is PaymentType ? (PaymentType)values[4] : PaymentType.None;
            switch (paymentType) {
                case PaymentType.Unlimited:
                    // Example: with values[4] = Unlimited and values[0] = "1,000", the result is
                    // "1,000". A price bound to a non-string value makes the cast throw. Fewer
                    // than five bound values makes the indexing throw.
                    retVal = values[0] == DependencyProperty.UnsetValue || values[0] == null ? "0" : (string)values[0];
                    break;

                case PaymentType.OwnPack:
                    retVal = values[1] == DependencyProperty.UnsetValue || values[1] == null ? "0" : (string)values[1];
                    break;

                case PaymentType.DRM:
                    retVal = values[2] == DependencyProperty.UnsetValue || values[2] == null ? "0" : (string)values[2];
                    break;

                case PaymentType.NonDRM:
                    retVal = values[3] == DependencyProperty.UnsetValue || values[3] == null ? "0" : (string)values[3];
                    break;
            }

            return retVal;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            // The price is only ever shown, so there is no reverse conversion.
            throw new NotSupportedException();
        }

    }
}

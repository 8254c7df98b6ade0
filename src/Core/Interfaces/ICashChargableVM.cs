/*
 * Declares a view-model contract: a settable KTBillingInfo property, a cash-charge command, and a
 * parameterless update method.
 */
using System.Windows.Input;
using Kies.Plugin.MusicStore.CP.KTMusic.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Core.Interfaces
{
    interface ICashChargableVM
    {
        KTBillingInfo MyUsableCash { get; set; }

        ICommand ChargeCashCommand { get; }

        void UpdateUsableCash();
    }
}

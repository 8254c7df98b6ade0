/*
 * Models goods and package products: KTGoodsInfo holds a page of KTGoods with total count, page
 * size and current page as strings, and each KTGoods holds name, price, service, pack counts,
 * payment and order fields as strings.
 */
using System;
using System.Collections.Generic;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class KTGoodsInfo : IContentsStoreModel
    {
        public IEnumerable<KTGoods> KTGoods { get; set; }
        public string TotalCount { get; set; }
        public string DataPerPage { get; set; }
        public string CurrentPage { get; set; }
    }

    public class KTGoods : IContentsStoreModel
    {
        private string _strPeriod;
        public string GoodsListNo { get; set; }
        public string GoodsUid { get; set; }
        public string GoodsName { get; set; }
        public string GoodsPrice { get; set; }
        public string ServiceName { get; set; }
        public string ServiceDesc { get; set; }
        public string ServicePeriod { get; set; }
        public string ServiceType { get; set; }
        public string OwnPackTotalCnt { get; set; }
        public string OwnPackRemainCnt { get; set; }
        public string PayType { get; set; }
        public string PaySeqNo { get; set; }
        public string CurrencyType { get; set; }
        public string AutoPayDay { get; set; }
        public string OrderDate { get; set; }
        public string BatchPayCancel { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// The getter parses ServicePeriod with DateTime.Parse under the current culture on every
        /// read and formats it with the yyyy, MM and dd specifiers between fixed literal text, so a
        /// null or unparsable ServicePeriod makes the read throw.
        /// </summary>
        public string StrPeriod
        {
            get { return DateTime.Parse(ServicePeriod).ToString("yyyy년 MM월 dd일 까지"); }
            set { _strPeriod = value; }
        }
    }
}

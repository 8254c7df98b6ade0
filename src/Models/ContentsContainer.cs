/*
 * Holds purchase attributes for a set of contents together with an ordered list of content ids.
 * Callers fill the list through AddContent, empty it with ClearContent, and read it back by index
 * or as one underscore-joined string from GetContentsID.
 */
using System.Collections.Generic;
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.MusicStore.CP.KTMusic.Models
{
    public class ContentsContainer : IContentsStoreModel
    {
        public string BillingWay { get; set; }
        /// <summary>
        /// Ids keep insertion order and duplicates; nothing here rejects null or empty ids.
        /// </summary>
        private readonly List<string> _contentID = new List<string>();

        public string IsDrm { get; set; }
        public string DrmFileType { get; set; }
        public string ContentResolution { get; set; }
        public string IsSavebox { get; set; }
        public int IsAlbum { get; set; }
        public int IsNonDrmPack { get; set; }

        public int ContentType { get; set; }
        public string Cash { get ; set; }
        public string Point { get ; set ; }

        public void AddContent(string id)
        {
            _contentID.Add(id);
        }

        public void ClearContent()
        {
            _contentID.Clear();
        }

        public int GetContentCount()
        {
            return _contentID.Count;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when idxContent is negative or not below
        /// GetContentCount().
        /// </summary>
        public string GetContentID(int idxContent)
        {
            return _contentID[idxContent];
        }

        /// <summary>
        /// Appends each id and puts an underscore after every id but the last, so "a", "b", "c"
        /// gives "a_b_c", a single id comes back alone, and an empty list gives an empty string.
        /// </summary>
        public string GetContentsID()
        {
            string result = string.Empty;
            
            for (int i = 0; i < GetContentCount(); i++)
            {
                result += GetContentID(i);
                if (i < GetContentCount() - 1)
                {
                    result += "_";
                }
            }
            return result;
        }
    }
}

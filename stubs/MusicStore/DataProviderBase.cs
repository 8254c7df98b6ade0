// Stand-in for the host program, which is not available here: the base of a content provider's
// data provider and navigation provider (Kies.Plugin.MusicStore.Core). The base parsers read a
// reply's elements into the models' members of the same names, for the members the plug-in
// reads, and nothing more.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kies.Plugin.MusicStore.Models;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.WebData;

namespace Kies.Plugin.MusicStore.Core
{
    /// <summary>
    /// Builds a content provider's request addresses and parses its replies. Every reply has the
    /// root element Root.
    /// </summary>
    public abstract class MusicStoreDataProviderBase : IDataProvider
    {
        #region IDataProvider

        public abstract string GetUri(IDataRequestParam dataRequestParam);

        public abstract IContentsStoreModel ParseData(IDataRequestParam dataRequestParam, string document);

        #endregion

        #region Reading helpers

        /// <summary>
        /// A model whose string properties are read from the element's children of the same names.
        /// </summary>
        protected static T ReadModel<T>(XElement element) where T : new()
        {
            var model = new T();
            if (element == null)
            {
                return model;
            }
            foreach (var property in typeof(T).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite))
            {
                var child = element.Element(property.Name);
                if (child != null)
                {
                    property.SetValue(model, child.Value.Trim(), null);
                }
            }
            return model;
        }

        /// <summary>
        /// Every element of the name in the reply, read as a model.
        /// </summary>
        protected static IList<T> ReadModels<T>(XDocument doc, string elementName) where T : new()
        {
            return doc.Descendants(elementName).Select(ReadModel<T>).ToList();
        }

        #endregion

        #region Base parsers

        /// <summary>
        /// The error the store answered (Root/Error), or null.
        /// </summary>
        protected Error ParsingError(XDocument doc)
        {
            var error = doc.Root.Element("Error");
            return error == null ? null : ReadModel<Error>(error);
        }

        /// <summary>
        /// Root/PageInfo/TotalCount, or null.
        /// </summary>
        protected string ParsingTotalCount(XDocument doc)
        {
            var pageInfo = doc.Root.Element("PageInfo");
            return pageInfo == null ? null : (string)pageInfo.Element("TotalCount");
        }

        /// <summary>
        /// The outcome held in Root/{elementName}.
        /// </summary>
        protected Result ParsingResult(XDocument doc, string elementName)
        {
            return ReadModel<Result>(doc.Root.Element(elementName));
        }

        protected virtual StoreSetting ParsingStoreSetting(XDocument doc)
        {
            var setting = ReadModel<StoreSetting>(doc.Root.Element("StoreSetting"));
            foreach (var property in typeof(StoreSetting).GetProperties())
            {
                var value = property.GetValue(setting, null);
                if (value != null)
                {
                    property.SetValue(CommonResource.StoreSetting, value, null);
                }
            }
            return CommonResource.StoreSetting;
        }

        protected virtual ServiceAvailabilityNotice ParsingServiceAvailabilityNotice(XDocument doc)
        {
            return ReadModel<ServiceAvailabilityNotice>(doc.Root.Element("NoticeInfo"));
        }

        protected SingleStringModel ParsingSessionAvailable(XDocument doc)
        {
            return new SingleStringModel((string)doc.Root.Element("SessionAvailable"));
        }

        protected SingleStringModel ParsingSingleStringModel(XDocument doc)
        {
            return new SingleStringModel(doc.Root.Value.Trim());
        }

        /// <summary>
        /// Keeps the terms of each service type (Root/Agreement with ServiceType and Text).
        /// </summary>
        protected Agreements ParsingGoodsAgreement(XDocument doc)
        {
            foreach (var agreement in doc.Descendants("Agreement"))
            {
                CommonResource.Agreements.SetAgreement((string)agreement.Element("ServiceType"), (string)agreement.Element("Text"));
            }
            return CommonResource.Agreements;
        }

        /// <summary>
        /// Keeps the store's strings (the children of Root/StringResource).
        /// </summary>
        protected Kies.Plugin.MusicStore.Models.CommonResource.StringResource ParsingStringResource(XDocument doc)
        {
            var type = typeof(Kies.Plugin.MusicStore.Models.CommonResource.StringResource);
            foreach (var element in doc.Root.Element("StringResource").Elements())
            {
                var property = type.GetProperty(element.Name.LocalName);
                if (property != null)
                {
                    property.SetValue(null, element.Value, null);
                }
            }
            return new Kies.Plugin.MusicStore.Models.CommonResource.StringResource();
        }

        protected CategoryList ParsingContinentList(XDocument doc)
        {
            return new CategoryList();
        }

        protected CategoryList ParsingCategoryList(XDocument doc)
        {
            return new CategoryList();
        }

        protected Album GetAlbum(XDocument doc)
        {
            return ReadModel<Album>(doc.Descendants("Album").FirstOrDefault());
        }

        protected CommentList GetAlbumReview(XDocument doc)
        {
            return ParsingCommentList(doc);
        }

        protected MusicVideo GetMusicVideo(XDocument doc)
        {
            return ReadModel<MusicVideo>(doc.Descendants("MusicVideo").FirstOrDefault());
        }

        protected AlbumList ParsingAlbumList(XDocument doc)
        {
            return new AlbumList { Albums = ReadModels<Album>(doc, "Album"), TotalCount = ParsingTotalCount(doc) };
        }

        protected SongList ParsingSongList(XDocument doc)
        {
            return new SongList { Songs = ReadModels<Song>(doc, "Song"), TotalCount = ParsingTotalCount(doc) };
        }

        protected MusicVideoList ParsingMusicVideoList(XDocument doc)
        {
            return new MusicVideoList { MusicVideos = ReadModels<MusicVideo>(doc, "MusicVideo"), TotalCount = ParsingTotalCount(doc) };
        }

        protected ArtistList ParsingArtistList(XDocument doc)
        {
            return new ArtistList();
        }

        protected Artist GetArtist(XDocument doc)
        {
            return ReadModel<Artist>(doc.Descendants("Artist").FirstOrDefault());
        }

        /// <summary>
        /// The number of items in the wish list (Root/WishListHeader/TotalCount).
        /// </summary>
        protected SingleStringModel parsingWishHeader(XDocument doc)
        {
            return new SingleStringModel((string)doc.Descendants("TotalCount").FirstOrDefault());
        }

        protected SongList ParsingWishItemAsSong(XDocument doc)
        {
            return ParsingSongList(doc);
        }

        protected MusicVideoList ParsingWishItemAsMusicVideo(XDocument doc)
        {
            return ParsingMusicVideoList(doc);
        }

        protected CommentList ParsingCommentList(XDocument doc)
        {
            var commentList = ReadModel<CommentList>(doc.Root.Element("CommentList"));
            commentList.MyValuationInfo = ReadModel<ValuationInfo>(doc.Descendants("MyValuationInfo").FirstOrDefault());
            return commentList;
        }

        protected BbsList ParsingBbsList(XDocument doc)
        {
            return new BbsList();
        }

        protected Bbs GetBbs(XDocument doc)
        {
            return ReadModel<Bbs>(doc.Descendants("Bbs").FirstOrDefault());
        }

        protected FaqList ParsingFaqList(XDocument doc)
        {
            return new FaqList();
        }

        protected Faq GetFaq(XDocument doc)
        {
            return ReadModel<Faq>(doc.Descendants("Faq").FirstOrDefault());
        }

        protected MyComputerList ParsingMyComputerList(XDocument doc)
        {
            return new MyComputerList();
        }

        protected PackageBase ParsingPackageInfo(XDocument doc)
        {
            return new PackageBase { SeasonGoods = ReadModels<Goods>(doc, "Goods") };
        }

        #endregion
    }

    /// <summary>
    /// Creates the pages of a content provider. The store's own pages are not part of this
    /// stand-in, so the base creates none.
    /// </summary>
    public abstract class MusicStoreNavigationBase : INavigationProvider
    {
        public virtual INavigatableVM CreateVM(INavigationParam naviParam)
        {
            return null;
        }

        /// <summary>
        /// The view that shows a page's view model; the store calls it when it has a window.
        /// </summary>
        public virtual object CreateView(INavigatableVM viewModel)
        {
            return null;
        }
    }
}

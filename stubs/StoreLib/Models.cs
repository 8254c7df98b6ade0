// Stand-in for the host program, which is not available here: the host's base models and request
// types (Kies.Plugin.StoreLib.Models, .WebData, .Arguments), as far as the plug-in uses them.
using System;

namespace Kies.Plugin.StoreLib.Models
{
    /// <summary>
    /// Marks a model that the store hands between its parts.
    /// </summary>
    public interface IContentsStoreModel
    {
    }

    /// <summary>
    /// A model that carries one string.
    /// </summary>
    public class SingleStringModel : IContentsStoreModel
    {
        public SingleStringModel(string content)
        {
            Content = content;
        }

        public string Content { get; private set; }
    }

    /// <summary>
    /// The outcome of a store action ("Success" or "Fail") with its message.
    /// </summary>
    public class Result : IContentsStoreModel
    {
        public string ResultCode { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// An error the store answered in place of the model asked for.
    /// </summary>
    public class Error : IContentsStoreModel
    {
        public string ErrorMsg { get; set; }
    }
}

namespace Kies.Plugin.StoreLib.WebData
{
    using Kies.Plugin.StoreLib.Models;

    /// <summary>
    /// One request to the store: its type, the model it is about and the page asked for.
    /// </summary>
    public interface IDataRequestParam
    {
        Enum DataRequestType { get; }

        IContentsStoreModel Model { get; }

        string PageNumber { get; }
    }

    /// <summary>
    /// A plain request; the first page unless another is given.
    /// </summary>
    public class DataRequestParam : IDataRequestParam
    {
        public DataRequestParam(Enum dataRequestType) : this(dataRequestType, null)
        {
        }

        public DataRequestParam(Enum dataRequestType, IContentsStoreModel model) : this(dataRequestType, model, "1")
        {
        }

        public DataRequestParam(Enum dataRequestType, IContentsStoreModel model, string pageNumber)
        {
            DataRequestType = dataRequestType;
            Model = model;
            PageNumber = pageNumber;
        }

        public Enum DataRequestType { get; private set; }

        public IContentsStoreModel Model { get; private set; }

        public string PageNumber { get; private set; }
    }

    /// <summary>
    /// A request for a list that a store page configures (see CustomListInfo).
    /// </summary>
    public class CustomListDataRequestParam : DataRequestParam
    {
        public CustomListDataRequestParam(Enum dataRequestType, object customListSetting, IContentsStoreModel model, string pageNumber)
            : base(dataRequestType, model, pageNumber)
        {
            CustomListSetting = customListSetting;
        }

        public object CustomListSetting { get; private set; }
    }

    /// <summary>
    /// How a configured list is asked for and shown.
    /// </summary>
    public class CustomListInfo
    {
        public string ContentsType { get; set; }

        public string RequestType { get; set; }

        public Enum ViewType { get; set; }
    }

    /// <summary>
    /// What a content provider offers the host for its requests: the address of each request and
    /// the parsing of each reply.
    /// </summary>
    public interface IDataProvider
    {
        string GetUri(IDataRequestParam dataRequestParam);

        IContentsStoreModel ParseData(IDataRequestParam dataRequestParam, string document);
    }

    /// <summary>
    /// The host's request constants; the plug-in's views import it but use none of them.
    /// </summary>
    public static class Constants
    {
    }
}

namespace Kies.Plugin.StoreLib.Arguments
{
    using Kies.Plugin.StoreLib.Models;
    using Kies.Plugin.StoreLib.WebData;

    /// <summary>
    /// Hands a view model the model parsed from the reply to its request.
    /// </summary>
    public class ModelLoadedEventArgs : EventArgs
    {
        public ModelLoadedEventArgs(IDataRequestParam dataRequestParam, IContentsStoreModel model)
        {
            DataRequestParam = dataRequestParam;
            Model = model;
        }

        public IDataRequestParam DataRequestParam { get; private set; }

        public IContentsStoreModel Model { get; private set; }
    }
}

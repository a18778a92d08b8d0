// Stands in for the maker's web service: the reply envelope (defaultData in src/ServiceCustomModal.cs) the program parses.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>The envelope UnityToService / PCController parse: IsOperationSuccess, ErrorMessage, Result.</summary>
    public static class Reply
    {
        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });

        /// <summary>{IsOperationSuccess:true, ErrorMessage:"", Result:result}. Returns a JObject: add more top-level fields to it when a reply needs them.</summary>
        public static JObject Ok(object result = null)
        {
            var o = new JObject
            {
                ["IsOperationSuccess"] = true,
                ["ErrorMessage"] = "",
                ["Result"] = result == null ? JValue.CreateNull() : JToken.FromObject(result, Serializer)
            };
            return o;
        }

        /// <summary>{IsOperationSuccess:false, ErrorMessage:message}: the envelope alone (defaultData), no Result,
        /// so a typed reply whose Result is a value (an int) reads its default.</summary>
        public static JObject Fail(string message)
        {
            return new JObject
            {
                ["IsOperationSuccess"] = false,
                ["ErrorMessage"] = message ?? ""
            };
        }

        /// <summary>akservice replies (GetCategoryConfig, GetUserDefandImage, UploadFeedBack …) are read through
        /// ActionResult.Result == "Success"; IsOperationSuccess is set too, since the JSON sender checks it first.
        /// Extra top-level fields (e.g. "CategoryConfig") can be added to the returned object.</summary>
        public static JObject Action(bool success, string message = "")
        {
            return new JObject
            {
                ["IsOperationSuccess"] = success,
                ["ErrorMessage"] = success ? "" : (message ?? ""),
                ["ActionResult"] = new JObject { ["Result"] = success ? "Success" : "Failure", ["Message"] = message ?? "" },
            };
        }
    }
}

// Stands in for the maker's web service: endpoints that no other part serves (RegisterMore).
// akservice/GetUserDefandImage: the pictures a customer uploaded for use on walls (a page of them).
// The program has no visible upload of its own; the records are kept per customer in the store's
// "userimages" collection (a list of GetCustomerUploadImageData-shaped objects).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public sealed partial class Service
    {
        public const string UserImages = "userimages";

        partial void RegisterMore()
        {
            Route("/api/akservice/GetUserDefandImage", GetUserDefandImage);
        }

        object GetUserDefandImage(Request r)
        {
            int customerId = r.Int("customID");
            if (customerId <= 0) return Reply.Action(false, "Please sign in first.");
            int page = System.Math.Max(1, r.Int("page", 1));
            int size = System.Math.Max(1, r.Int("pagesize", 20));
            var all = Store.Get<List<JObject>>(UserImages, customerId.ToString(System.Globalization.CultureInfo.InvariantCulture)) ?? new List<JObject>();
            var reply = Reply.Action(true);
            reply["UserImages"] = new JArray(all.Skip((page - 1) * size).Take(size));
            return reply;
        }
    }
}

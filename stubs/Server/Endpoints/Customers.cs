// Stands in for the maker's web service: a designer's own clients (the customer records):
// list (paged, searched), save (create or edit by GUID), delete. A client added is the one listed.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public sealed partial class Service
    {
        const string Clients = "clients";
        static readonly object clientGate = new object();
        static readonly string[] ClientTextFields =
        {
            "Name", "Category", "ContactName", "HouseName", "HouseAddress", "HouseType", "WeiXin", "PhoneNumber",
            "ReminderTime", "ReminderContent", "Country", "Provience", "City",
        };

        void RegisterCustomers()
        {
            Route(A + "GetCustomerClients", GetCustomerClients);
            Route(A + "SaveCustomerClient", SaveCustomerClient);
            Route(A + "DeleteCustomerClient", DeleteCustomerClient);
        }

        /// <summary>A client (ClientsResponseData shape) of the customer by its GUID, or null.</summary>
        public JObject ClientByGuid(int customerId, string guid)
        {
            if (string.IsNullOrEmpty(guid)) return null;
            var c = Store.Get<JObject>(Clients, guid.Trim().ToLowerInvariant());
            return c != null && c.Value<int>("CustomerID") == customerId ? c : null;
        }

        /// <summary>Creates (or, when its GUID is already the customer's, updates) a client from a ClientData /
        /// ClientsResponseData object; returns the stored client, or null when it is not acceptable (no name, GUID of another customer).</summary>
        public JObject CreateClientForDesign(int customerId, JObject data) => SaveClient(customerId, data, out _);

        JObject SaveClient(int customerId, JObject data, out string error)
        {
            error = null;
            if (data == null) { error = "缺少客户信息 (client data missing)"; return null; }
            var name = (data.Value<string>("Name") ?? "").Trim();
            if (name.Length == 0) { error = "客户名称不能为空 (client name is empty)"; return null; }
            var guid = (data.Value<string>("GUID") ?? "").Trim().ToLowerInvariant();
            if (guid.Length == 0) guid = Guid.NewGuid().ToString();
            lock (clientGate)
            {
                var c = Store.Get<JObject>(Clients, guid);
                if (c != null && c.Value<int>("CustomerID") != customerId) { error = "客户不存在 (client belongs to another account)"; return null; }
                var now = NowText();
                if (c == null)
                {
                    c = new JObject
                    {
                        ["ID"] = Store.NextId("client"),
                        ["GUID"] = guid,
                        ["CustomerID"] = customerId,
                        ["CreatedOn"] = now,
                        ["PartnerCode"] = null,
                        ["HouseAreaSquareMeter"] = null,
                    };
                }
                foreach (var f in ClientTextFields)
                {
                    var t = data.GetValue(f, StringComparison.OrdinalIgnoreCase);
                    if (t != null) c[f] = t.Type == JTokenType.Null ? null : (string)t.ToString();
                    else if (c[f] == null) c[f] = null;
                }
                c["Name"] = name;
                var area = data.GetValue("HouseAreaSquareMeter", StringComparison.OrdinalIgnoreCase);
                if (area != null)
                    c["HouseAreaSquareMeter"] = area.Type == JTokenType.Null || !int.TryParse(area.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var sq) ? null : (JToken)sq;
                c["UpdatedOn"] = now;
                Store.Put(Clients, guid, c);
                return c;
            }
        }

        object GetCustomerClients(Request r)
        {
            int cid = CustomerIdOf(r);
            if (AccountOf(cid) == null) return Reply.Fail(NoAccount);
            var list = Store.All<JObject>(Clients).Where(c => c.Value<int>("CustomerID") == cid);
            var guid = r.Str("ClientGUID").Trim().ToLowerInvariant();
            if (guid.Length > 0) list = list.Where(c => c.Value<string>("GUID") == guid);
            var key = r.Str("Key").Trim();
            if (key.Length > 0)
                list = list.Where(c => new[] { "Name", "PhoneNumber", "ContactName", "HouseName", "HouseAddress", "WeiXin", "Category" }
                    .Any(f => (c.Value<string>(f) ?? "").IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0));
            var all = list.OrderByDescending(c => c.Value<string>("UpdatedOn"), StringComparer.Ordinal)
                          .ThenByDescending(c => c.Value<int>("ID")).ToList();
            int size = r.Int("PageSize");
            if (size <= 0) size = 10;
            int index = Math.Max(1, r.Int("PageIndex", 1));
            return Reply.Ok(new JObject
            {
                ["RecordCount"] = all.Count,
                ["Items"] = new JArray(all.Skip((index - 1) * size).Take(size)),
            });
        }

        object SaveCustomerClient(Request r)
        {
            int cid = CustomerIdOf(r);
            if (AccountOf(cid) == null) return Reply.Fail(NoAccount);
            var c = SaveClient(cid, r.Field("ClientData") as JObject, out var error);
            if (c == null) return Reply.Fail(error);
            return Reply.Ok(c.Value<int>("ID"));
        }

        object DeleteCustomerClient(Request r)
        {
            int cid = CustomerIdOf(r);
            if (AccountOf(cid) == null) return Reply.Fail(NoAccount);
            int id = r.Int("ClientID");
            var c = Store.All<JObject>(Clients).FirstOrDefault(x => x.Value<int>("CustomerID") == cid && x.Value<int>("ID") == id);
            if (c == null) return Reply.Fail("客户不存在 (no such client)");
            Store.Delete(Clients, c.Value<string>("GUID"));
            return Reply.Ok();
        }
    }
}

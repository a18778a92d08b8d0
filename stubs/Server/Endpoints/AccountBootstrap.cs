// Stands in for the maker's web service: the start-up calls that give the catalogue's structure
// (category tree, placement-rule config, client menu tree, company logos), computed from Data/seed.json.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public sealed partial class Service
    {
        void RegisterBootstrap()
        {
            Route("/api/akservice/GetCategoryConfig", GetCategoryConfig);
            Route(A + "GetProductCategoryABCs", GetProductCategoryABCs);
            Route(A + "GetClientMenuMateDataOnline", GetClientMenuMateData);
            Route(A + "GetCompanyMiniLogos", GetCompanyMiniLogos);
        }

        static JObject ActionReply(bool ok, string message, string field = null, JToken data = null)
        {
            var o = Reply.Action(ok, message);
            if (field != null) o[field] = data;
            return o;
        }

        object GetCategoryConfig(Request r)
        {
            // one row per placement-rule name (Mark): the comma-separated IDs of the categories carrying it
            var rows = SeedArray("categories").OfType<JObject>()
                .Where(c => !string.IsNullOrEmpty(c.Value<string>("Mark")))
                .GroupBy(c => c.Value<string>("Mark"))
                .Select(g => new JObject { ["CategoryIDText"] = string.Join(",", g.Select(c => c.Value<int>("ID"))), ["Mark"] = g.Key });
            return ActionReply(true, "", "CategoryConfig", new JArray(rows));
        }

        object GetProductCategoryABCs(Request r)
        {
            var cats = SeedArray("categories").OfType<JObject>().ToList();
            var byId = cats.ToDictionary(c => c.Value<int>("ID"));
            string Path(JObject c, string field)
            {
                var parts = new List<string>();
                var seen = new HashSet<int>();
                for (var x = c; x != null && seen.Add(x.Value<int>("ID"));)
                {
                    parts.Insert(0, x.Value<string>(field) ?? x.Value<string>("Value"));
                    var p = x.Value<int?>("ParentID");
                    x = p.HasValue && byId.TryGetValue(p.Value, out var px) ? px : null;
                }
                return string.Join("/", parts);
            }
            var rows = cats.OrderBy(c => c.Value<int?>("ParentID") ?? 0).ThenBy(c => c.Value<double>("Sort")).Select(c => new JObject
            {
                ["ID"] = c.Value<int>("ID"),
                ["Value"] = c.Value<string>("Value"),
                ["Type"] = c.Value<string>("Type"),
                ["ParentID"] = c["ParentID"] == null || c["ParentID"].Type == JTokenType.Null ? null : (JToken)c.Value<int>("ParentID"),
                ["Sort"] = c.Value<double>("Sort"),
                ["Code"] = c.Value<string>("Code"),
                ["PathDescription"] = Path(c, "Value"),
                ["LanguageValue"] = c.Value<string>("LanguageValue"),
                ["LanguagePathDescription"] = Path(c, "LanguageValue"),
            });
            return Reply.Ok(new JArray(rows));
        }

        object GetClientMenuMateData(Request r)
        {
            var cats = SeedArray("categories").OfType<JObject>().ToDictionary(c => c.Value<int>("ID"));
            JObject Menu(JObject m, int level)
            {
                var o = new JObject
                {
                    ["ID"] = m.Value<int>("ID"),
                    ["Title"] = m.Value<string>("Title"),
                    ["LanguageValue"] = m.Value<string>("LanguageValue"),
                    ["TitleDisplayType"] = m.Value<int?>("TitleDisplayType") ?? 0,
                    ["TitleImageUrl"] = m.Value<string>("TitleImageUrl"),
                    ["TitleSelectedImageUrl"] = m.Value<string>("TitleSelectedImageUrl"),
                    ["IsForZXQ"] = m.Value<bool?>("IsForZXQ") ?? false,
                    ["IsShowFactoryFilter"] = m.Value<bool?>("IsShowFactoryFilter") ?? false,
                    ["Scope"] = m.Value<int?>("Scope") ?? 1,
                    ["Type"] = m.Value<int?>("Type") ?? 0,
                    ["ProcessType"] = m.Value<int?>("ProcessType") ?? 0,
                    ["Level"] = m.Value<int?>("Level") ?? level,
                    ["Sequence"] = m.Value<int?>("Sequence") ?? 0,
                };
                o["SubMenus"] = new JArray((m["SubMenus"] as JArray ?? new JArray()).OfType<JObject>().Select(s => Menu(s, level + 1)));
                var sub = new JArray();
                int seq = 0;
                foreach (var idTok in m["CategoryIDs"] as JArray ?? new JArray())
                {
                    if (!cats.TryGetValue((int)idTok, out var c)) continue;
                    sub.Add(new JObject
                    {
                        ["ID"] = c.Value<int>("ID"),
                        ["Title"] = c.Value<string>("Value"),
                        ["LanguageValue"] = c.Value<string>("LanguageValue"),
                        ["TitleDisplayType"] = 0,
                        ["IsForZXQ"] = false,
                        ["IsShowFactoryFilter"] = false,
                        ["Scope"] = o["Scope"],
                        ["Type"] = 0,
                        ["ProcessType"] = 0,
                        ["Level"] = level + 1,
                        ["Sequence"] = ++seq,
                        ["SubMenus"] = new JArray(),
                        ["SubCategorys"] = new JArray(),
                    });
                }
                o["SubCategorys"] = sub;
                return o;
            }
            return Reply.Ok(new JArray(SeedArray("menus").OfType<JObject>().Select(m => Menu(m, 0))));
        }

        object GetCompanyMiniLogos(Request r)
        {
            // the companies of the catalogue (seed "companies"; also any company a product names) with their logo files
            var ids = new HashSet<int>(SeedArray("companies").OfType<JObject>().Select(c => c.Value<int>("CompanyID")));
            foreach (var p in SeedArray("products").OfType<JObject>())
                if (p.Value<int?>("CompanyID") is int pc && pc != 0) ids.Add(pc);
            var rows = ids.OrderBy(i => i).Select(id =>
            {
                var c = CompanyOf(id) ?? new JObject { ["CompanyID"] = id };
                return new JObject { ["CompanyID"] = id, ["LogoUrl"] = LogoUrl(c) };
            });
            return Reply.Ok(new JArray(rows));
        }
    }
}

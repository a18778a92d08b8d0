// Stands in for the maker's web service: endpoints that no other part serves (RegisterMore).
// akservice/GetUserDefandImage: the pictures a customer uploaded for use on walls (a page of them).
// The program has no visible upload of its own; the records are kept per customer in the store's
// "userimages" collection (a list of GetCustomerUploadImageData-shaped objects).
// AngellService/GetRoomTypes: the room functions of the catalogue (seed "roomTypes") for the asked
// range type (0 office, 1 home, 2 both), named in the asked language (LanguageValue; Name for the
// default language).
// AngellService/GetSELVELORCommunityNames, GetSELVELORSolutionJsons: the floor-plan search over the
// catalogue's estates (seed "communities"): the estates of the asked province and city whose name
// holds the typed text, and a page of an estate's plans, each plan's JSON served as a file.
// AngellService/ScanCoreHouseLayoutDiagram: wall recognition in a floor-plan picture is the maker's
// server work and is not rebuilt. This answers in the scan's format (ScanningDto: points and walls in
// picture pixels times the asked Scale) with the walls of the outline of the uploaded picture's dark
// pixels: the rectangle round them, on the middle of its strokes. The scan types 1, 2, 3 ("again")
// take pixels darker than 96, 128 and 160 as drawn.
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
            Route("/api/AngellService/GetRoomTypes", GetRoomTypes);
            Route("/api/AngellService/GetSELVELORCommunityNames", GetCommunityNames);
            Route("/api/AngellService/GetSELVELORSolutionJsons", GetCommunitySolutions);
            Route("/api/AngellService/ScanCoreHouseLayoutDiagram", ScanHouseLayoutDiagram);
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

        object GetRoomTypes(Request r)
        {
            int range = r.Int("RangeType");
            bool own = string.IsNullOrEmpty(r.Str("LanguageCode"));
            var types = SeedArray("roomTypes").OfType<JObject>()
                .Where(t => range == 2 || (int)t["SolutionRangeType"] == range)
                .Select(t =>
                {
                    var row = (JObject)t.DeepClone();
                    if (!own && row["LanguageValue"] != null) row["Name"] = row["LanguageValue"];
                    row.Remove("LanguageValue");
                    row["SolutionRangeType"] = range;
                    row["CustomerID"] = r.Int("CustomerID");
                    return row;
                });
            return Reply.Ok(new JArray(types));
        }

        IEnumerable<JObject> Communities(Request r)
        {
            return SeedArray("communities").OfType<JObject>()
                .Where(c => (string)c["ProvienceName"] == r.Str("ProvienceName") && (string)c["CityName"] == r.Str("CityName"));
        }

        object GetCommunityNames(Request r)
        {
            string typed = r.Str("QueryCommunityName") ?? "";
            var found = Communities(r).Where(c => ((string)c["CommunityName"]).Contains(typed))
                .Select(c => new JObject { ["ProvienceName"] = c["ProvienceName"], ["CityName"] = c["CityName"], ["CommunityName"] = c["CommunityName"] });
            return Reply.Ok(new JArray(found));
        }

        object GetCommunitySolutions(Request r)
        {
            var plans = Communities(r).Where(c => (string)c["CommunityName"] == r.Str("CommunityName"))
                .SelectMany(c => (c["Plans"] as JArray ?? new JArray()).OfType<JObject>().Select(p => new { c, p })).ToList();
            int size = System.Math.Max(1, r.Int("PageSize", 20));
            int page = System.Math.Max(1, r.Int("PageIndex", 1));
            var rows = plans.Skip((page - 1) * size).Take(size).Select(x =>
            {
                string id = ((int)x.p["ID"]).ToString(System.Globalization.CultureInfo.InvariantCulture);
                string json = Store.SaveFile("solutions/" + id + ".json", System.Text.Encoding.UTF8.GetBytes(x.p["Plan"].ToString(Newtonsoft.Json.Formatting.None)));
                return new JObject
                {
                    ["ID"] = x.p["ID"], ["HouseTypeDescription"] = x.p["HouseTypeDescription"], ["SolutionJsonUrl"] = json, ["ScanedJsonUrl"] = "",
                    ["SolutionImageUrl"] = BlankImageUrl(400, 300), ["SolutionSmallImageUrl"] = BlankImageUrl(200, 150),
                    ["ProvienceName"] = x.c["ProvienceName"], ["CityName"] = x.c["CityName"], ["CommunityName"] = x.c["CommunityName"],
                };
            });
            return Reply.Ok(new JObject { ["RecordCount"] = plans.Count, ["SolutionJsons"] = new JArray(rows) });
        }

        object ScanHouseLayoutDiagram(Request r)
        {
            string path = r.Str("TmpFileLocalPath") ?? "";
            int at = path.IndexOf("/files/", System.StringComparison.Ordinal);
            string rel = at >= 0 ? path.Substring(at + 7) : path.TrimStart('/');
            string file = rel.Length == 0 ? null : Store.FilePath(string.Join("/", rel.Split('/').Select(System.Uri.UnescapeDataString)));
            if (file == null) return Reply.Fail("The picture was not uploaded.");
            int threshold = 64 + 32 * System.Math.Max(1, System.Math.Min(3, r.Int("ScanType", 1)));
            double scale = r.Field("Scale") == null ? 1 : (double)r.Field("Scale");
            if (scale <= 0) scale = 1;
            int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1, stroke = 0;
            using (var bmp = new System.Drawing.Bitmap(file))
            {
                System.Func<int, int, bool> dark = (x, y) =>
                {
                    var c = bmp.GetPixel(x, y);
                    return c.A > 0 && (c.R + c.G + c.B) / 3 < threshold;
                };
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                        if (dark(x, y)) { left = System.Math.Min(left, x); right = System.Math.Max(right, x); top = System.Math.Min(top, y); bottom = System.Math.Max(bottom, y); }
                if (right < 0) return Reply.Ok(new { Json = "", AppliedScanType = r.Int("ScanType", 1), ImageUrl = Store.BaseUrl + "/files/" + rel });
                int row = (top + bottom) / 2;
                while (left + stroke <= right && dark(left + stroke, row)) stroke++;
            }
            double half = stroke / 2.0;
            double[,] corners = { { left + half, top + half }, { right + 1 - half, top + half }, { right + 1 - half, bottom + 1 - half }, { left + half, bottom + 1 - half } };
            var points = new JArray();
            var walls = new JArray();
            string[] ids = new string[4];
            for (int i = 0; i < 4; i++)
            {
                ids[i] = System.Guid.NewGuid().ToString();
                points.Add(new JObject { ["gUID"] = ids[i], ["x"] = corners[i, 0] * scale, ["y"] = corners[i, 1] * scale });
            }
            for (int i = 0; i < 4; i++) walls.Add(new JObject { ["BeginPointGUID"] = ids[i], ["EndPointGUID"] = ids[(i + 1) % 4] });
            var scan = new JObject { ["PointList"] = points, ["WallList"] = walls };
            return Reply.Ok(new { Json = scan.ToString(Newtonsoft.Json.Formatting.None), AppliedScanType = r.Int("ScanType", 1), ImageUrl = Store.BaseUrl + "/files/" + rel });
        }
    }
}

// Stands in for the maker's web service: the house-layout designs ("solutions") a customer saves, lists,
// opens, deletes, shares to the solution store and marks as favourite; the AI sample rooms shared with
// them; and the general file upload (CommonUploadFiles). A saved design is the one returned later.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>One saved design as the service keeps it (collection "designs", key = its GUID).</summary>
    public sealed class SavedDesign
    {
        public int ID;
        public string GUID;
        public int CustomerID;
        public string Name;
        public string Description;
        public string Introduction;
        public int Authority;          // 0 private, 1 solution store, 2 factory store
        public int IntentStatus;
        public int Status;             // 1 saved, 3 published to the store
        public int SolutionLayoutType;
        public int DecorationStyle;
        public int SolutionRangeType;
        public int ProviderType;
        public int ProviderVersion;
        public int SolutionUploadType;
        public string SolutionUserGUID;
        public int? ClientID;
        public string ClientName;
        public string ClientPhoneNumber;
        public string JsonUrl;
        public string CADJsonUrl;
        public string KrPanoUrl;
        public string CreatedOn;
        public string UpdatedOn;
        public List<SavedDesignImage> Images = new List<SavedDesignImage>();
        public List<SavedDesignRoom> Rooms = new List<SavedDesignRoom>();
        public List<SavedDesignProduct> Products = new List<SavedDesignProduct>();
        public List<JObject> AIRooms = new List<JObject>();
        public List<int> FavoritedBy = new List<int>();
    }

    public sealed class SavedDesignImage
    {
        public string GUID;
        public string RoomGUID;
        public int Type;
        public bool IsMainImage;
        public string ImageURL;
        public string SmallImageURL;
        public int? CloudRenderID;
        public int RenderLightPackage;
    }

    public sealed class SavedDesignRoom
    {
        public string GUID;
        public string Name;
        public int StyleID;
        public int RoomType;
        public string ProductIDs;
        public List<JObject> TextureColorReplacementResults = new List<JObject>();
    }

    public sealed class SavedDesignProduct
    {
        public string GUID;
        public string RoomGUID;
        public int? PriceID;
        public int ProductID;
        public int Count;
    }

    public sealed partial class Service
    {
        internal const string DesignsCollection = "designs";

        // ---------------------------------------------------------------- shared helpers (all four files)


        /// <summary>One page of a list; PageIndex counts from 1 (0 is read as 1), PageSize 0 means all.</summary>
        internal static List<T> PageOfItems<T>(IEnumerable<T> items, int pageIndex, int pageSize)
        {
            if (pageSize <= 0) return items.ToList();
            if (pageIndex < 1) pageIndex = 1;
            return items.Skip((pageIndex - 1) * pageSize).Take(pageSize).ToList();
        }

        /// <summary>The uploaded file whose part name (file name without extension) or file name is the key.</summary>
        internal static UploadedFile UploadedFileByKey(Request r, string key)
        {
            if (string.IsNullOrEmpty(key) || r.Files == null) return null;
            string bare = System.IO.Path.GetFileNameWithoutExtension(key);
            return r.Files.FirstOrDefault(f => string.Equals(f.Name, key, StringComparison.OrdinalIgnoreCase))
                ?? r.Files.FirstOrDefault(f => string.Equals(f.FileName, key, StringComparison.OrdinalIgnoreCase))
                ?? r.Files.FirstOrDefault(f => string.Equals(f.Name, bare, StringComparison.OrdinalIgnoreCase))
                ?? r.Files.FirstOrDefault(f => string.Equals(System.IO.Path.GetFileNameWithoutExtension(f.FileName ?? ""), bare, StringComparison.OrdinalIgnoreCase));
        }

        internal static string FileExtensionOf(UploadedFile f, string fallback)
        {
            var e = System.IO.Path.GetExtension(f.FileName ?? "");
            if (!string.IsNullOrEmpty(e)) return e;
            var ct = (f.ContentType ?? "").ToLowerInvariant();
            if (ct.Contains("png")) return ".png";
            if (ct.Contains("jpeg") || ct.Contains("jpg")) return ".jpg";
            if (ct.Contains("zip")) return ".zip";
            if (ct.Contains("text")) return ".txt";
            return fallback;
        }

        internal SavedDesign DesignOf(string guid)
            => string.IsNullOrEmpty(guid) ? null : Store.Get<SavedDesign>(DesignsCollection, guid);

        internal List<SavedDesign> AllDesigns() => Store.All<SavedDesign>(DesignsCollection);

        partial void RegisterDesigns()
        {
            Route("/api/AngellService/SaveHouseLayoutSolution", SaveHouseLayoutSolution);
            Route("/api/AngellService/GetHouseLayoutSolutions", GetHouseLayoutSolutions);
            Route("/api/AngellService/GetHouseLayoutSolutionsForSuperAuditing", GetHouseLayoutSolutionsForSuperAuditing);
            Route("/api/AngellService/GetHouseLayoutSolutionDetailOnline", GetHouseLayoutSolutionDetail);
            Route("/api/AngellService/GetHouseLayoutSolutionDetail", GetHouseLayoutSolutionDetail);
            Route("/api/AngellService/DeleteHouseLayoutSolution", DeleteHouseLayoutSolution);
            Route("/api/AngellService/AddHouseLayoutSolutionToCustomerFavorite", r => SetDesignFavourite(r, true));
            Route("/api/AngellService/RemoveHouseLayoutSolutionRomCustomerFavorite", r => SetDesignFavourite(r, false));
            Route("/api/AngellService/GetAIRooms", GetAIRooms);
            Route("/api/AngellService/GetAIRoomTypes", GetAIRoomTypes);
            Route("/api/AngellService/CommonUploadFiles", CommonUploadFiles);
            Route("/api/AngellService/UpdateImageWithFilter", UpdateImageWithFilter);
            Route("/api/AngellService/IdentifyLayoutDwgToDxf", IdentifyLayoutDwgToDxf);
        }

        // ---------------------------------------------------------------- save

        /// <summary>
        /// Multipart: the design JSON as file part &lt;GUID&gt; (JsonFileKey), new screenshots as parts keyed by
        /// image GUID / GUID_s, and the "dto" part (SaveHouseSolutionRequestData). Stores the files and the
        /// record; replies SaveRoomSolutionResponseData {SolutionID, UploadedFileUrls[{Key,Url}], SolutionUser}.
        /// </summary>
        object SaveHouseLayoutSolution(Request r)
        {
            var dto = r.Json;
            if (dto == null) return Reply.Fail("The request has no dto part.");
            int customerId = dto.Value<int?>("CutomerID") ?? 0;
            if (customerId <= 0 || AccountOf(customerId) == null) return Reply.Fail("Please sign in before saving a design.");
            string guid = dto.Value<string>("GUID");
            if (string.IsNullOrWhiteSpace(guid)) return Reply.Fail("The design has no GUID.");

            var design = DesignOf(guid);
            bool isNew = design == null;
            if (!isNew && design.CustomerID != customerId)
                return Reply.Fail("This design belongs to another account; save it as a new design.");

            int authority = dto.Value<int?>("Authority") ?? 0;
            int intent = dto.Value<int?>("IntentStatus") ?? 1;
            if (authority > 0 && !IsModelTester(customerId))
                return Reply.Fail("Only product-model testers may publish designs to the solution store.");

            if (isNew)
            {
                design = new SavedDesign { ID = Store.NextId("design"), GUID = guid, CustomerID = customerId, CreatedOn = NowText() };
            }
            design.UpdatedOn = NowText();
            design.Name = string.IsNullOrEmpty(dto.Value<string>("Name")) ? (design.Name ?? "") : dto.Value<string>("Name");
            design.Description = dto.Value<string>("Description") ?? design.Description;
            design.Introduction = dto.Value<string>("Introduction") ?? design.Introduction;
            design.Authority = authority;
            design.IntentStatus = intent;
            design.Status = authority > 0 && intent == 2 ? 3 : 1;
            design.SolutionLayoutType = dto.Value<int?>("SolutionLayoutType") ?? 0;
            design.DecorationStyle = dto.Value<int?>("DecorationStyle") ?? 0;
            design.SolutionRangeType = dto.Value<int?>("SolutionRangeType") ?? 0;
            design.ProviderType = dto.Value<int?>("ProviderType") ?? 0;
            design.ProviderVersion = dto.Value<int?>("ProviderVersion") ?? 0;
            design.SolutionUploadType = dto.Value<int?>("SolutionUploadType") ?? 0;

            string folder = "designs/" + design.ID + "/";
            var uploaded = new List<object>();
            var urlOfKey = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var f in r.Files)
            {
                string key = string.IsNullOrEmpty(f.Name) ? System.IO.Path.GetFileNameWithoutExtension(f.FileName ?? "") : f.Name;
                string stamp = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                string url = Store.SaveFile(folder + key + "_" + stamp + FileExtensionOf(f, ".bin"), f.Data);
                urlOfKey[key] = url;
                uploaded.Add(new { Key = key, Url = url });
            }

            // The design JSON: the file keyed by JsonFileKey (the GUID); a save without it keeps the last one.
            string jsonKey = dto.Value<string>("JsonFileKey");
            if (string.IsNullOrEmpty(jsonKey)) jsonKey = guid;
            if (urlOfKey.TryGetValue(jsonKey, out var jsonUrl)) design.JsonUrl = jsonUrl;
            string cadKey = dto.Value<string>("CADJsonFileKey");
            if (!string.IsNullOrEmpty(cadKey) && urlOfKey.TryGetValue(cadKey, out var cadUrl)) design.CADJsonUrl = cadUrl;

            // Images: the solution-level list and each room's list.
            var oldImages = design.Images.ToDictionary(i => i.GUID ?? "", i => i);
            var images = new List<SavedDesignImage>();
            void TakeImage(JToken t, string roomGuid)
            {
                var img = new SavedDesignImage
                {
                    GUID = t.Value<string>("GUID"),
                    RoomGUID = roomGuid,
                    Type = t.Value<int?>("Type") ?? 0,
                    IsMainImage = t.Value<bool?>("IsMainImage") ?? false,
                    CloudRenderID = t.Value<int?>("CloudRenderID"),
                };
                oldImages.TryGetValue(img.GUID ?? "", out var old);
                img.ImageURL = ImageUrlFor(t.Value<string>("ImageFileKey"), t.Value<string>("ImageUrl"), urlOfKey, old?.ImageURL);
                img.SmallImageURL = ImageUrlFor(t.Value<string>("SmallImageFileKey"), t.Value<string>("SmallImageUrl"), urlOfKey, old?.SmallImageURL);
                if (old != null) img.RenderLightPackage = old.RenderLightPackage;
                images.RemoveAll(i => i.GUID == img.GUID);
                images.Add(img);
            }
            foreach (var t in dto["Images"] as JArray ?? new JArray()) TakeImage(t, null);

            var rooms = new List<SavedDesignRoom>();
            var products = new List<SavedDesignProduct>();
            foreach (var room in dto["Rooms"] as JArray ?? new JArray())
            {
                string roomGuid = room.Value<string>("GUID");
                var rr = new SavedDesignRoom
                {
                    GUID = roomGuid,
                    Name = room.Value<string>("Name"),
                    StyleID = room.Value<int?>("StyleID") ?? 0,
                    RoomType = room.Value<int?>("RoomType") ?? 0,
                    ProductIDs = room.Value<string>("ProductIDs"),
                };
                int n = 0;
                foreach (var tex in room["UploadTextureColorsReplacementResults"] as JArray ?? new JArray())
                {
                    rr.TextureColorReplacementResults.Add(new JObject
                    {
                        ["ID"] = ++n,
                        ["GUID"] = tex.Value<string>("GUID"),
                        ["TextureID"] = tex.Value<int?>("TextureID") ?? 0,
                        ["TargetGUIDs"] = tex.Value<string>("TargetGUIDs"),
                        ["ImageURL"] = tex.Value<string>("ImageURL") ?? "",
                    });
                }
                rooms.Add(rr);
                foreach (var t in room["Images"] as JArray ?? new JArray()) TakeImage(t, roomGuid);
                foreach (var p in room["Products"] as JArray ?? new JArray())
                {
                    int pid = p.Value<int?>("ProductID") ?? 0;
                    if (pid == 0) continue;
                    products.Add(new SavedDesignProduct
                    {
                        GUID = string.IsNullOrEmpty(p.Value<string>("GUID")) ? Guid.NewGuid().ToString() : p.Value<string>("GUID"),
                        RoomGUID = roomGuid,
                        PriceID = p.Value<int?>("PriceID"),
                        ProductID = pid,
                        Count = Math.Max(1, p.Value<int?>("Count") ?? 1),
                    });
                }
            }
            // Exactly one main picture when there are pictures.
            if (images.Count > 0 && !images.Any(i => i.IsMainImage)) images[0].IsMainImage = true;
            design.Images = images;
            design.Rooms = rooms;
            design.Products = products;
            design.AIRooms = (dto["AIRooms"] as JArray ?? new JArray()).OfType<JObject>().Select(a =>
            {
                var c = (JObject)a.DeepClone();
                if (string.IsNullOrEmpty(c.Value<string>("SolutionGUID"))) c["SolutionGUID"] = guid;
                return c;
            }).ToList();

            // The client (the design's end customer): an unsaved one (ID 0) is created here.
            object solutionUser = null;
            var user = dto["SolutionUser"] as JObject;
            string userGuid = dto.Value<string>("SolutionUserGUID");
            if (user != null && (user.Value<int?>("ID") ?? 0) == 0)
            {
                var created = CreateClientForDesign(customerId, user);
                if (created != null)
                {
                    design.ClientID = created.Value<int?>("ID");
                    // The program matches the reply's GUID with its own client's GUID as it sent it.
                    userGuid = string.IsNullOrEmpty(user.Value<string>("GUID")) ? created.Value<string>("GUID") : user.Value<string>("GUID");
                    design.ClientName = created.Value<string>("Name");
                    design.ClientPhoneNumber = created.Value<string>("PhoneNumber");
                    solutionUser = new { SolutionUserID = design.ClientID ?? 0, GUID = userGuid };
                }
            }
            else if (!string.IsNullOrEmpty(userGuid))
            {
                var client = ClientByGuid(customerId, userGuid);
                if (client != null)
                {
                    design.ClientID = client.Value<int?>("ID");
                    design.ClientName = client.Value<string>("Name");
                    design.ClientPhoneNumber = client.Value<string>("PhoneNumber");
                }
            }
            design.SolutionUserGUID = userGuid;

            Store.Put(DesignsCollection, guid, design);
            return Reply.Ok(new { SolutionID = design.ID, UploadedFileUrls = uploaded, SolutionUser = solutionUser });
        }

        static string ImageUrlFor(string fileKey, string givenUrl, Dictionary<string, string> urlOfKey, string oldUrl)
        {
            if (!string.IsNullOrEmpty(fileKey) && urlOfKey.TryGetValue(fileKey, out var u)) return u;
            if (!string.IsNullOrEmpty(givenUrl)) return givenUrl;
            return oldUrl ?? "";
        }

        // ---------------------------------------------------------------- list / audit

        object GetHouseLayoutSolutions(Request r)
        {
            int login = r.Int("LoginCustomerID");
            var authorities = IntsOf(r.Field("SolutionAuthorityTypes"));
            var statuses = IntsOf(r.Field("Status"));
            string key = r.Str("SolutionName").Trim();
            int? clientId = r.Field("SolutionCustomerID") == null ? (int?)null : r.Int("SolutionCustomerID");
            int? providerType = r.Field("ProviderType") == null ? (int?)null : r.Int("ProviderType");
            bool onlyFav = r.Bool("IsOlnyCustomerFavorite");
            bool own = r.Bool("IsListCustomerAllSolutions");
            bool facHard = r.Bool("GetDisplayToFactory");

            IEnumerable<SavedDesign> q = AllDesigns();
            if (own) q = q.Where(d => d.CustomerID == login);
            else q = q.Where(d => d.Status == 3 && d.Authority > 0);      // the solution store: published designs
            if (facHard) q = q.Where(d => d.Authority == 2);
            if (authorities.Count > 0) q = q.Where(d => authorities.Contains(d.Authority));
            if (statuses.Count > 0) q = q.Where(d => statuses.Contains(d.Status));
            if (clientId.HasValue && clientId.Value > 0) q = q.Where(d => d.ClientID == clientId.Value);
            if (providerType.HasValue) q = q.Where(d => d.ProviderType == providerType.Value);
            if (onlyFav) q = q.Where(d => d.FavoritedBy.Contains(login));
            if (key.Length > 0) q = q.Where(d => (d.Name ?? "").IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0);
            return ListReply(q, r, login);
        }

        object GetHouseLayoutSolutionsForSuperAuditing(Request r)
        {
            int login = r.Int("LoginCustomerID");
            if (!IsModelTester(login)) return Reply.Fail("Only product-model testers may audit designs.");
            string key = r.Str("SearchKey").Trim();
            IEnumerable<SavedDesign> q = AllDesigns().Where(d => d.Authority > 0);
            int? owner = r.Field("SolutionCustomerID") == null ? (int?)null : r.Int("SolutionCustomerID");
            if (owner.HasValue && owner.Value > 0) q = q.Where(d => d.CustomerID == owner.Value);
            if (key.Length > 0) q = q.Where(d => (d.Name ?? "").IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0);
            return ListReply(q, r, login);
        }

        object ListReply(IEnumerable<SavedDesign> q, Request r, int login)
        {
            // OrderBy 8 (the only one the program sends) is the last update time.
            bool desc = r.Field("IsOrderByDescending") == null || r.Bool("IsOrderByDescending");
            var all = (desc ? q.OrderByDescending(d => d.UpdatedOn, StringComparer.Ordinal).ThenByDescending(d => d.ID)
                            : q.OrderBy(d => d.UpdatedOn, StringComparer.Ordinal).ThenBy(d => d.ID)).ToList();
            var page = PageOfItems(all, r.Int("PageIndex", 1), r.Int("PageSize", 10));
            return Reply.Ok(new { RecordCount = all.Count, Solutions = page.Select(d => DesignSummary(d, login)).ToList() });
        }

        static List<int> IntsOf(JToken t)
        {
            var l = new List<int>();
            if (t is JArray a) foreach (var x in a) if (int.TryParse(x.ToString(), out var v)) l.Add(v);
            return l;
        }

        /// <summary>GetHouseLayoutMutiData of a design.</summary>
        JObject DesignSummary(SavedDesign d, int login)
        {
            var main = d.Images.FirstOrDefault(i => i.IsMainImage) ?? d.Images.FirstOrDefault();
            double amount = 0;
            foreach (var p in d.Products)
            {
                var prod = FindProduct(p.ProductID);
                if (prod != null) amount += prod.Price * p.Count;
            }
            return JObject.FromObject(new
            {
                TimeRemaining = 0,
                SolutionID = d.ID,
                SolutionGUID = d.GUID,
                SolutionCustomerID = d.CustomerID,
                CompanyID = 0,
                CompanyName = "",
                SolutionName = d.Name,
                FactorySolutionName = d.Name,
                CreatedOn = d.CreatedOn,
                UpdatedOn = d.UpdatedOn,
                CreatedTime = d.CreatedOn,
                MainImageFullName = main?.ImageURL ?? "",
                SmallImageFullName = string.IsNullOrEmpty(main?.SmallImageURL) ? (main?.ImageURL ?? "") : main.SmallImageURL,
                DefaultLightID = "",
                CreatedBy = d.CustomerID.ToString(CultureInfo.InvariantCulture),
                UserID = d.CustomerID,
                SolutionLayoutType = d.SolutionLayoutType,
                SolutionLayoutTypeName = "",
                DecorationStyle = d.DecorationStyle,
                HouseLayoutDecorationStyleName = "",
                Amount = (double?)amount,
                FurnitureAmount = (double?)amount,
                CorssedFurnitureAmount = (double?)amount,
                CrossedAmount = (double?)amount,
                Status = d.Status,
                StatusName = d.Status == 3 ? "Published" : "Saved",
                Description = d.Description ?? "",
                FavoriteCount = d.FavoritedBy.Count,
                Authority = d.Authority,
                IsCustomerFavorite = d.FavoritedBy.Contains(login),
                SolutionCustomerGUID = d.SolutionUserGUID ?? "",
                Introduction = d.Introduction ?? "",
                IsHotSale = false,
                HotSaleImageURL = "",
                SolutionRangeType = d.SolutionRangeType,
                YZ2cSharingNotes = (int?)null,
                ProviderType = d.ProviderType,
                ProviderVersion = d.ProviderVersion,
                PackageVersion = (int?)null,
                PackageStatus = (int?)null,
                PackageErrorMessage = "",
                PackageTotalSizeByte = (int?)null,
                CADJsonUrl = d.CADJsonUrl ?? "",
                ClientName = d.ClientName ?? "",
                ClientPhoneNumber = d.ClientPhoneNumber ?? "",
                ClientGUID = d.SolutionUserGUID ?? "",
                ClientID = d.ClientID,
            });
        }

        // ---------------------------------------------------------------- detail / delete / favourite

        object GetHouseLayoutSolutionDetail(Request r)
        {
            int login = r.Int("CustomerID");
            var d = DesignOf(r.Str("SolutionGUID"));
            if (d == null) return Reply.Fail("No design with this GUID.");
            if (d.CustomerID != login && d.Status != 3 && !IsModelTester(login))
                return Reply.Fail("This design is not shared with you.");
            var rooms = d.Rooms.Select(x => new
            {
                GUID = x.GUID,
                Name = x.Name,
                RoomType = x.RoomType,
                RoomJson = "",
                RomeTypeCode = x.RoomType.ToString(CultureInfo.InvariantCulture),
                ProductGroups = new object[0],
                TextureColorReplacementResults = x.TextureColorReplacementResults,
            }).ToList();
            var products = d.Products.Select(p => new
            {
                GUID = p.GUID,
                RoomGUID = p.RoomGUID,
                PriceID = p.PriceID,
                ProductID = p.ProductID,
                Count = p.Count,
                Product = ProductData(p.ProductID, login),
            }).ToList();
            var focus = d.Rooms.FirstOrDefault();
            return Reply.Ok(new
            {
                TimeRemaining = 0,
                ID = d.ID,
                CutomerID = d.CustomerID,
                GUID = d.GUID,
                Name = d.Name,
                FactorySolutionName = d.Name,
                SolutionLayoutType = d.SolutionLayoutType,
                SolutionLayoutTypeCode = d.SolutionLayoutType.ToString(CultureInfo.InvariantCulture),
                DecorationStyle = d.DecorationStyle,
                DecorationStyleCode = d.DecorationStyle.ToString(CultureInfo.InvariantCulture),
                RoomStyleID = focus?.StyleID ?? 0,
                SolutionUserGUID = d.SolutionUserGUID ?? "",
                FocusRoomGuid = focus?.GUID ?? "",
                DefaultLightID = "",
                JsonUrl = d.JsonUrl ?? "",
                SolutionRangeType = d.SolutionRangeType,
                CADJsonUrl = d.CADJsonUrl ?? "",
                IsVisibleToWeiXin = d.Status == 3,
                KrPanoUrl = d.KrPanoUrl ?? "",
                Rooms = rooms,
                Products = products,
                Images = d.Images,
                Authority = d.Authority,
                Description = d.Description ?? "",
                Introduction = d.Introduction ?? "",
                IsCustomerFavourite = d.FavoritedBy.Contains(login),
                FavouriteCount = d.FavoritedBy.Count,
                SummaryItem = DesignSummary(d, login),
                ProviderType = d.ProviderType,
                ProviderVersion = d.ProviderVersion,
                SolutionArea = (object)null,
            });
        }

        object DeleteHouseLayoutSolution(Request r)
        {
            int login = r.Int("CustomerID");
            var d = DesignOf(r.Str("GUID"));
            if (d == null) return Reply.Fail("No design with this GUID.");
            if (d.CustomerID != login) return Reply.Fail("Only the owner may delete this design.");
            Store.Delete(DesignsCollection, d.GUID);
            return Reply.Ok();
        }

        object SetDesignFavourite(Request r, bool add)
        {
            int login = r.Int("CustomerID");
            if (login <= 0) return Reply.Fail("Please sign in first.");
            var d = DesignOf(r.Str("SolutionGUID"));
            if (d == null) return Reply.Fail("No design with this GUID.");
            d.FavoritedBy.Remove(login);
            if (add) d.FavoritedBy.Add(login);
            Store.Put(DesignsCollection, d.GUID, d);
            var reply = Reply.Ok(d.FavoritedBy.Count);
            reply["ErrorCode"] = "";
            return reply;
        }

        // ---------------------------------------------------------------- AI sample rooms

        /// <summary>The AI rooms of designs visible to the caller (their own and published ones).</summary>
        IEnumerable<JObject> VisibleAIRooms(int customerId)
            => SeedAIRooms().Concat(AllDesigns().Where(d => d.CustomerID == customerId || d.Status == 3).SelectMany(d => d.AIRooms));

        /// <summary>The catalogue's AI sample rooms (seed "aiRooms"): each one's design JSON is kept as a file and served as its AIHouseJsonURL.</summary>
        IEnumerable<JObject> SeedAIRooms()
        {
            foreach (var a in SeedArray("aiRooms").OfType<JObject>())
            {
                var c = (JObject)a.DeepClone();
                var house = c["House"];
                c.Remove("House");
                if (house != null)
                    c["AIHouseJsonURL"] = Store.SaveFile("airooms/" + c.Value<string>("GUID") + ".json", System.Text.Encoding.UTF8.GetBytes(house.ToString(Newtonsoft.Json.Formatting.None)));
                yield return c;
            }
        }

        object GetAIRooms(Request r)
        {
            int customerId = r.Int("CutomerID");
            int roomType = r.Int("RoomType");
            int? style = r.Field("StyleID") == null ? (int?)null : r.Int("StyleID");
            var q = VisibleAIRooms(customerId).Where(a => roomType == 0 || a.Value<string>("RoomType") == roomType.ToString(CultureInfo.InvariantCulture));
            if (style.HasValue) q = q.Where(a => (a.Value<int?>("StyleID") ?? 0) == style.Value);
            var all = q.ToList();
            return Reply.Ok(new { RecordCount = all.Count, AIRooms = PageOfItems(all, r.Int("PageIndex", 1), r.Int("PageSize", 10)) });
        }

        object GetAIRoomTypes(Request r)
        {
            var types = VisibleAIRooms(r.Int("CutomerID"))
                .Select(a => int.TryParse(a.Value<string>("RoomType"), out var t) ? t : 0).Where(t => t != 0)
                .Distinct().OrderBy(t => t).Select(t => new { RoomType = t, Description = RoomTypeName(t) }).ToList();
            var reply = Reply.Ok(types);
            reply["ErrorCode"] = "";
            return reply;
        }

        static string RoomTypeName(int t) => "RoomType " + t.ToString(CultureInfo.InvariantCulture);

        // ---------------------------------------------------------------- uploads

        /// <summary>CommonUploadFiles: each file part is kept and served; Result lists ClientFileName, ServerPathInfo, FileUrl.</summary>
        object CommonUploadFiles(Request r)
        {
            if (r.Files.Count == 0) return Reply.Fail("No file was uploaded.");
            var result = new List<object>();
            string batch = Guid.NewGuid().ToString("N");
            foreach (var f in r.Files)
            {
                string name = string.IsNullOrEmpty(f.FileName) ? (f.Name ?? "file") + FileExtensionOf(f, ".bin") : System.IO.Path.GetFileName(f.FileName);
                string rel = "uploads/" + batch + "/" + name;
                string url = Store.SaveFile(rel, f.Data);
                result.Add(new { ClientFileName = name, ServerPathInfo = "/files/" + rel, FileUrl = url });
            }
            var reply = Reply.Ok(result);
            reply["ErrorCode"] = "";
            return reply;
        }

        /// <summary>
        /// UpdateImageWithFilter: a picture of a design edited on the client (brightness, contrast …) replaces
        /// the stored one. The parts are matched by the names in ImageStream / SmallImageStream, else taken in
        /// order (big picture first).
        /// </summary>
        object UpdateImageWithFilter(Request r)
        {
            var d = DesignOf(r.Str("SolutionGUID"));
            if (d == null) return Reply.Fail("No design with this GUID.");
            string imageGuid = r.Str("ImageGUID");
            var img = d.Images.FirstOrDefault(i => i.GUID == imageGuid);
            if (img == null) return Reply.Fail("The design has no picture with this GUID.");
            var big = UploadedFileByKey(r, r.Str("ImageStream")) ?? r.Files.ElementAtOrDefault(0);
            var small = UploadedFileByKey(r, r.Str("SmallImageStream")) ?? r.Files.Where(f => f != big).FirstOrDefault();
            if (big == null) return Reply.Fail("No picture was uploaded.");
            string stamp = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            img.ImageURL = Store.SaveFile("designs/" + d.ID + "/" + imageGuid + "_" + stamp + FileExtensionOf(big, ".jpg"), big.Data);
            img.SmallImageURL = small == null ? img.ImageURL
                : Store.SaveFile("designs/" + d.ID + "/" + imageGuid + "_s_" + stamp + FileExtensionOf(small, ".jpg"), small.Data);
            d.UpdatedOn = NowText();
            Store.Put(DesignsCollection, d.GUID, d);
            return Reply.Ok(new { ImageURL = img.ImageURL, SmallImageURL = img.SmallImageURL });
        }
        /// <summary>
        /// CAD import: the drawing uploaded by CommonUploadFiles (TmpFileLocalPath = its ServerPathInfo) as a
        /// DXF the program reads. A DXF upload is checked and served as it is; this service has no DWG converter,
        /// so a DWG (or anything that is not a text DXF) is refused.
        /// </summary>
        object IdentifyLayoutDwgToDxf(Request r)
        {
            string path = r.Str("TmpFileLocalPath");
            int at = path.IndexOf("/files/", StringComparison.Ordinal);
            string rel = at >= 0 ? path.Substring(at + 7) : path.TrimStart('/');
            var file = string.IsNullOrEmpty(rel) ? null : Store.FilePath(string.Join("/", rel.Split('/').Select(Uri.UnescapeDataString)));
            if (file == null) return WithErrorCode(Reply.Fail("The drawing was not uploaded."));
            var head = System.IO.File.ReadAllBytes(file);
            string text = Encoding.ASCII.GetString(head, 0, Math.Min(head.Length, 4096));
            if (text.StartsWith("AC10", StringComparison.Ordinal))
                return WithErrorCode(Reply.Fail("DWG drawings cannot be converted here; save the drawing as DXF and import that."));
            bool isDxf = text.Replace("\r", "").Split('\n').Select(l => l.Trim()).Take(8).Contains("SECTION");
            if (!isDxf) return WithErrorCode(Reply.Fail("The file is not a DXF drawing."));
            string url = Store.SaveFile("cadimport/" + Guid.NewGuid().ToString("N") + ".dxf", head);
            return WithErrorCode(Reply.Ok(new { dxfFileURL = url }));
        }
    }
}

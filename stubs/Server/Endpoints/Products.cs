// Stands in for the maker's web service: the product catalogue (lists, details, summaries, filters and
// category metadata, models and materials, picture search, recommendations, prices), product favourites
// and favourite furniture groups, the customer's own products / brands / series, and the product-model
// quality check. The catalogue is the "products" section of Data/seed.json plus the products customers
// create; its model and texture files are blank placeholders this service serves (the program's
// downloads are encrypted, and nothing here decodes them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>A product as the seed lists it ("products" section), or as a customer created it (collection "customerproducts").</summary>
    public sealed class CatalogueProduct
    {
        public int ID;
        public string Name;
        public int CategoryID;
        public int BrandID;
        public string BrandName;
        public int SeriesID;
        public string SeriesName;
        public string Style;
        public string Meterial;
        public int ColorID;
        public string ColorName;
        /// <summary>"#RRGGBB": the colour the picture search compares.</summary>
        public string ColorHex;
        public int Length, Width, Height;
        public double Price;
        public double CrossedPrice;
        public bool IsMaterial;
        public bool CanUseIn3D = true;
        /// <summary>A model whose materials the design's material editor can change.</summary>
        public bool IsMiniVersion;
        public string Unit;
        public string Code;
        public string PublishDate;
        /// <summary>0 for the catalogue; the owner for a customer's own product.</summary>
        public int CustomerID;
        public List<string> ImageUrls = new List<string>();
        /// <summary>The specifications a person chooses among, each its own price; none: the product's one size at its price.</summary>
        public List<ProductSpecification> Specifications;
    }

    /// <summary>A specification of a product (seed "Specifications"): its option's title, its own price, stock and code.</summary>
    public sealed class ProductSpecification
    {
        public string Title;
        public double Price;
        public double CrossedPrice;
        /// <summary>
        /// When the seed gives a specification no count, its stock is 100. The code shown here
        /// never lowers that count, so sale-price replies keep reporting it. The imitated service
        /// reports the stock a product really has.
        /// </summary>
        public int StockCount = 100;
        public string Code;
    }

    /// <summary>A customer's brand with its series (collection "customerbrands", key = customer ID).</summary>
    public sealed class CustomerBrands
    {
        public int CustomerID;
        public List<CustomerBrand> Brands = new List<CustomerBrand>();
    }

    public sealed class CustomerBrand
    {
        public int ID;
        public string Name;
        public List<CustomerSeries> Series = new List<CustomerSeries>();
    }

    public sealed class CustomerSeries
    {
        public int ID;
        public string Name;
    }

    /// <summary>A favourite furniture group (collection "favoritegroups", key = its relation GUID).</summary>
    public sealed class FavoriteGroup
    {
        public int ID;
        public string GUID;
        public int CustomerID;
        public string GroupName;
        public string ImageURL;
        public string CreatedOn;
        public List<JObject> Groups = new List<JObject>();
        public List<JObject> Products = new List<JObject>();
    }

    public sealed partial class Service
    {
        const string CustomerProducts = "customerproducts";
        const string ProductFavorites = "productfavorites";
        const string ProductQC = "productqc";
        const string CustomerBrandsCollection = "customerbrands";
        const string FavoriteGroups = "favoritegroups";

        List<CatalogueProduct> seedProducts;
        readonly Dictionary<int, (string model, string texture)> placeholderUrls = new Dictionary<int, (string, string)>();

        // ---------------------------------------------------------------- catalogue access

        List<CatalogueProduct> SeedProducts()
        {
            if (seedProducts == null)
            {
                var l = new List<CatalogueProduct>();
                foreach (var t in SeedArray("products"))
                {
                    try { var p = t.ToObject<CatalogueProduct>(); if (p != null && p.ID != 0) l.Add(p); } catch (Exception) { }
                }
                seedProducts = l;
            }
            return seedProducts;
        }

        /// <summary>The catalogue as a customer sees it: the seed products and the customer's own products.</summary>
        List<CatalogueProduct> CatalogueFor(int customerId)
        {
            var l = new List<CatalogueProduct>(SeedProducts());
            if (customerId > 0) l.AddRange(Store.All<CatalogueProduct>(CustomerProducts).Where(p => p.CustomerID == customerId));
            return l;
        }

        /// <summary>A product by ID (seed or any customer's own); null when unknown.</summary>
        internal CatalogueProduct FindProduct(int id)
            => SeedProducts().FirstOrDefault(p => p.ID == id) ?? Store.Get<CatalogueProduct>(CustomerProducts, NumKey(id));

        List<int> FavoriteProductIds(int customerId)
            => customerId <= 0 ? new List<int>() : (Store.Get<List<int>>(ProductFavorites, NumKey(customerId)) ?? new List<int>());

        /// <summary>0 not yet checked, 1 passed, 2 failed.</summary>
        int QCStatusOf(int productId) => Store.Get<JObject>(ProductQC, NumKey(productId))?.Value<int?>("Status") ?? 0;

        JObject CategoryOf(int id) => SeedArray("categories").OfType<JObject>().FirstOrDefault(c => (c.Value<int?>("ID") ?? 0) == id);

        static string CategoryName(JObject c) => c == null ? "" : (c.Value<string>("LanguageValue") ?? c.Value<string>("Value") ?? c.Value<string>("Name") ?? "");

        /// <summary>The given categories and every category below them in the seed's tree.</summary>
        HashSet<int> WithDescendants(IEnumerable<int> ids)
        {
            var set = new HashSet<int>(ids);
            var cats = SeedArray("categories").OfType<JObject>().ToList();
            bool grew = true;
            while (grew)
            {
                grew = false;
                foreach (var c in cats)
                {
                    int id = c.Value<int?>("ID") ?? 0, parent = c.Value<int?>("ParentID") ?? 0;
                    if (parent != 0 && set.Contains(parent) && set.Add(id)) grew = true;
                }
            }
            return set;
        }

        /// <summary>The categories a client menu shows (its SubCategorys / CategoryIDs, and those of its sub-menus); null for an unknown menu.</summary>
        HashSet<int> CategoriesOfMenu(int menuId)
        {
            JObject Find(JArray list)
            {
                foreach (var m in list.OfType<JObject>())
                {
                    if ((m.Value<int?>("ID") ?? 0) == menuId) return m;
                    var sub = Find(m["SubMenus"] as JArray ?? new JArray());
                    if (sub != null) return sub;
                }
                return null;
            }
            var menu = Find(SeedArray("menus"));
            if (menu == null) return null;
            var ids = new List<int>();
            void Collect(JObject m)
            {
                foreach (var c in (m["SubCategorys"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    ids.Add(c.Value<int?>("ID") ?? 0);
                    Collect(c);
                }
                foreach (var c in m["CategoryIDs"] as JArray ?? new JArray()) if (int.TryParse(c.ToString(), out var v)) ids.Add(v);
                foreach (var s in (m["SubMenus"] as JArray ?? new JArray()).OfType<JObject>()) Collect(s);
            }
            Collect(menu);
            return WithDescendants(ids);
        }

        /// <summary>Blank placeholder files for a product's model and texture, served by this service.</summary>
        (string model, string texture) PlaceholderFiles(CatalogueProduct p)
        {
            lock (placeholderUrls)
            {
                if (!placeholderUrls.TryGetValue(p.ID, out var u))
                {
                    // Both files are saved with no bytes, so every product's model and texture
                    // download is empty, and the replies give each file size as 0. The service
                    // this imitates serves each product's own bundles instead. The URL pair is
                    // saved once for each product ID and then reused from placeholderUrls.
                    u = (Store.SaveFile("catalogue/" + p.ID + "/model.unity3d", new byte[0]),
                         Store.SaveFile("catalogue/" + p.ID + "/texture.unity3d", new byte[0]));
                    placeholderUrls[p.ID] = u;
                }
                return u;
            }
        }

        static int PriceIdOf(CatalogueProduct p) => p.ID * 10 + 1;

        /// <summary>A product's specifications: the seed's, or its one size at its price; the k-th has price ID PriceIdOf + k.</summary>
        static List<ProductSpecification> SpecificationsOf(CatalogueProduct p)
            => p.Specifications != null && p.Specifications.Count > 0 ? p.Specifications
                : new List<ProductSpecification> { new ProductSpecification { Title = p.Length + "*" + p.Width + "*" + p.Height, Price = p.Price, CrossedPrice = p.CrossedPrice, Code = p.Code } };

        string ProductImage(CatalogueProduct p, int w, int h)
            => p.ImageUrls != null && p.ImageUrls.Count > 0 ? p.ImageUrls[0] : BlankImageUrl(w, h);

        /// <summary>ServiceResponseProductData of a product for a customer; null when unknown.</summary>
        internal JObject ProductData(int id, int customerId)
        {
            var p = FindProduct(id);
            if (p == null) return null;
            return ProductJson(p, customerId, FavoriteProductIds(customerId));
        }

        JObject ProductJson(CatalogueProduct p, int customerId, List<int> favourites)
        {
            var files = PlaceholderFiles(p);
            var cat = CategoryOf(p.CategoryID);
            int modelId = p.ID * 10 + 1, textureId = p.ID * 10 + 2, priceId = PriceIdOf(p);
            var specs = SpecificationsOf(p);
            string image = ProductImage(p, 512, 512);
            var textures = new JArray();
            if (p.IsMaterial)
                textures.Add(JObject.FromObject(new
                {
                    ID = textureId, ModelID = modelId, ProductID = p.ID, Width = Math.Max(1, p.Length), Height = Math.Max(1, p.Width),
                    ImageU3DUrl = files.texture, ImageU3DFileSizeByte = 0, AroundCornerU3DUrl = "", SmallImageU3DUrl = files.texture,
                    SmallImageU3DFileSizeByte = 0, NormalU3DUrl = "", NormalU3DFileSizeByte = 0, AroundCornerU3DSizeByte = 0,
                    ImageUrl = image, ImageFileSizeByte = 0, SmallImageUrl = ProductImage(p, 128, 128), SmallImageFileSizeByte = 0,
                    Wrapper = (object)null,
                }));
            // a floor pattern piece (its category marked 拼花) is a flat picture: its model has no size of its
            // own, as the program takes a flat overlay's; the product's size stays in ProductLength/Width/Height
            bool flat = cat?.Value<string>("Mark") == "拼花";
            var model = JObject.FromObject(new
            {
                ID = modelId, Length = flat ? 0 : p.Length, Width = flat ? 0 : p.Width, Height = flat ? 0 : p.Height,
                ProductLength = p.Length, ProductWidth = p.Width, ProductHeight = p.Height,
                U3DFileSizeByte = 0, U3DFileUrl = p.IsMaterial ? "" : files.model, PlanformUrl = "",
                Materials = new object[0], SubGroups = new object[0],
            });
            model["Textures"] = textures;
            var o = JObject.FromObject(new
            {
                ID = p.ID, CategoryID = p.CategoryID, CustomerID = p.CustomerID, ProductCompanyID = 0,
                DefaultFinallyPrice = p.Price, DefaultPriceID = priceId, IsMaterial = p.IsMaterial, CanSell = p.Price > 0,
                Length = p.Length, Width = p.Width, Height = p.Height,
                IsCustomerFavorite = favourites.Contains(p.ID),
                DefaultCrossedPrice = p.CrossedPrice > 0 ? p.CrossedPrice : p.Price,
                MyCategoryID = p.CategoryID,
                Name = p.Name, Title = p.Name,
                ImageURL = image, MiddleImageURL = ProductImage(p, 256, 256), SmallImageURL = ProductImage(p, 128, 128), ButtonImageUrl = ProductImage(p, 128, 128),
                PublishDate = p.PublishDate ?? "",
                BrandName = p.BrandName ?? "", BrandID = p.BrandID, SeriesID = p.SeriesID, SeriesName = p.SeriesName ?? "",
                Meterial = p.Meterial ?? "", MeterialDescription = p.Meterial ?? "", Style = p.Style ?? "",
                ColorID = p.ColorID,
                Unit = string.IsNullOrEmpty(p.Unit) ? (p.IsMaterial ? "m²" : "pcs") : p.Unit,
                productSizeInfo = p.Length + "*" + p.Width + "*" + p.Height,
                DefaultProductCode = p.Code ?? ("P" + p.ID),
                DefaultSpecification = p.Length + "*" + p.Width + "*" + p.Height,
                AreaSizeSquareMeters = p.IsMaterial ? (double?)(p.Length * (double)p.Width / 1e6) : null,
                CanUseIn3D = p.CanUseIn3D,
                CanSellTootips = "",
                CategoryCName = CategoryName(cat),
                CanShow = true,
                ModelQCStatus = QCStatusOf(p.ID),
                IsMiniVersion = p.IsMiniVersion,
                RenderCanPassLight = false,
                ModelLength = p.Length, ModelWidth = p.Width, ModelHeight = p.Height,
                Prices = specs.Select((s, k) => new
                {
                    ID = priceId + k, ProductID = p.ID, FinallyPrice = s.Price, CrossedPrice = s.CrossedPrice > 0 ? s.CrossedPrice : s.Price,
                    StockCount = s.StockCount, ProductCode = s.Code ?? p.Code ?? ("P" + p.ID), Description = p.Name, VolumeCubicMeter = (double?)null,
                    WeightKG = (double?)null, PackageCount = (int?)1, MaterialDescription = p.Meterial ?? "",
                }).ToList(),
                // each price is chosen through one option (its specification, a detail of that price), as the catalogue's price panel lists it
                PriceDetails = specs.Select((s, k) => new { ID = priceId + k, PriceID = priceId + k, PriceOptionID = p.ID, PriceOptionDetailID = priceId + k, PriceOptoinDetailTitle = s.Title }).ToList(),
                PriceOptions = new[] { new { ID = p.ID, ProductID = p.ID, DisplayType = 0, Title = "规格" } },
                PriceOptionDetails = specs.Select((s, k) => new { ID = priceId + k, PriceOptionID = p.ID, ProductID = p.ID, DisplayType = 0, BindType = 0, TextureID = (int?)null, Title = s.Title }).ToList(),
                ProductImages = (p.ImageUrls ?? new List<string>()).Select((u, i) => new { IDID = i + 1, IDProductDraftID = p.ID, ImageUrl = u, SmallImageUrl = u, IDisMainPhoto = i == 0 }).ToList(),
            });
            o["Models"] = new JArray(model);
            return o;
        }

        // ---------------------------------------------------------------- filtering

        IEnumerable<CatalogueProduct> Filtered(Request r, int customerId)
        {
            IEnumerable<CatalogueProduct> q = CatalogueFor(customerId);
            var cids = IntsOf(r.Field("ProductCategoryCIDs"));
            if (cids.Count > 0) { var set = WithDescendants(cids); q = q.Where(p => set.Contains(p.CategoryID)); }
            if (r.Field("ClientMenuID") != null && r.Int("ClientMenuID") > 0)
            {
                var set = CategoriesOfMenu(r.Int("ClientMenuID"));
                if (set != null) q = q.Where(p => set.Contains(p.CategoryID));
            }
            string key = r.Str("SearchKey").Trim();
            if (key.Length > 0)
                q = q.Where(p => new[] { p.Name, p.BrandName, p.SeriesName, p.Style, p.Meterial, p.ColorName, p.Code, CategoryName(CategoryOf(p.CategoryID)) }
                    .Any(s => !string.IsNullOrEmpty(s) && s.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0));
            string Eq(string name) => r.Str(name).Trim();
            if (Eq("Meterial").Length > 0) q = q.Where(p => string.Equals(p.Meterial, Eq("Meterial"), StringComparison.OrdinalIgnoreCase));
            if (Eq("BrandName").Length > 0) q = q.Where(p => string.Equals(p.BrandName, Eq("BrandName"), StringComparison.OrdinalIgnoreCase));
            if (Eq("Style").Length > 0) q = q.Where(p => string.Equals(p.Style, Eq("Style"), StringComparison.OrdinalIgnoreCase));
            if (Eq("ColorName").Length > 0) q = q.Where(p => string.Equals(p.ColorName, Eq("ColorName"), StringComparison.OrdinalIgnoreCase));
            if (Eq("SeriesName").Length > 0) q = q.Where(p => string.Equals(p.SeriesName, Eq("SeriesName"), StringComparison.OrdinalIgnoreCase));
            if (r.Field("BrandID") != null && r.Int("BrandID") > 0) q = q.Where(p => p.BrandID == r.Int("BrandID"));
            if (r.Field("SeriesID") != null && r.Int("SeriesID") > 0) q = q.Where(p => p.SeriesID == r.Int("SeriesID"));
            if (r.Bool("isShowIn3D")) q = q.Where(p => p.CanUseIn3D);
            if (r.Bool("IsOlnyCustomerFavorite")) { var fav = FavoriteProductIds(customerId); q = q.Where(p => fav.Contains(p.ID)); }
            if (r.Bool("IsOnlyCustomerCreate")) q = q.Where(p => p.CustomerID == customerId && customerId > 0);
            if (r.Bool("IsOnlyPendingProductModelTest")) q = q.Where(p => p.CanUseIn3D && QCStatusOf(p.ID) == 0);
            bool desc = r.Bool("IsDescending");
            switch (r.Int("OrderByType"))
            {
                case 1: q = desc ? q.OrderByDescending(p => p.Price) : q.OrderBy(p => p.Price); break;
                case 2: q = desc ? q.OrderBy(p => p.ID) : q.OrderByDescending(p => p.ID); break;   // newest first
                default: q = desc ? q.OrderByDescending(p => p.ID) : q.OrderBy(p => p.ID); break;
            }
            return q;
        }

        partial void RegisterProducts()
        {
            Route("/api/AngellService/GetProductsOnline", GetProductsOnline);
            Route("/api/AngellService/GetProductDetailsOnline", GetProductDetailsOnline);
            Route("/api/YZApp/GetProductDetailsOnline", GetProductDetailsOnline);
            Route("/api/AngellService/GetProductModels", GetProductDetailsOnline);
            Route("/api/YZApp/GetProductModels", GetProductDetailsOnline);
            Route("/api/AngellService/GetProductPrices", GetProductDetailsOnline);
            Route("/api/AngellService/GetProductSummaries", GetProductSummaries);
            Route("/api/AngellService/GetProductParent", GetProductParent);
            Route("/api/AngellService/GetProductCategoryMetaData", GetProductCategoryMetaData);
            Route("/api/AngellService/GetFilterData", GetFilterData);
            Route("/api/AngellService/GetProductsByImageOnline", GetProductsByImageOnline);
            Route("/api/AngellService/GetRecommedingProductsOnline", GetRecommedingProductsOnline);
            Route("/api/AngellService/GetCustomerMiniProductsOnline", GetCustomerMiniProductsOnline);
            Route("/api/AngellService/GetProductSalePriceDetails", GetProductSalePriceDetails);
            Route("/api/AngellService/GetMaterialCategories", GetMaterialCategories);
            Route("/api/AngellService/GetMaterials", GetMaterials);
            Route("/api/AngellService/AddCustomerFavorite", AddCustomerFavorite);
            Route("/api/akservice/DoDelFavorite", DoDelFavorite);
            Route("/api/AngellService/ProductModelQCTestSuccess", r => ProductModelQCTest(r, true));
            Route("/api/AngellService/ProductModelQCTestFailed", r => ProductModelQCTest(r, false));
            Route("/api/AngellService/CreateOrEditCustomerProduct", CreateOrEditCustomerProduct);
            Route("/api/AngellService/DeleteCustomerProduct", DeleteCustomerProduct);
            Route("/api/AngellService/CreateBrandSeries", CreateBrandSeries);
            Route("/api/AngellService/DeleteCustomerBrandSeries", DeleteCustomerBrandSeries);
            Route("/api/AngellService/DeleteCustomerSeriesAndProduct", DeleteCustomerSeriesAndProduct);
            Route("/api/AngellService/GetAllCustomerProduceBySeriesIDs", GetAllCustomerProduceBySeriesIDs);
            Route("/api/AngellService/GetMenuRelationalProperty", GetMenuRelationalProperty);
            Route("/api/akservice/CollectFavoriteGroup", CollectFavoriteGroup);
            Route("/api/AngellService/AddCustomerFavoriteGroup", CollectFavoriteGroup);
            Route("/api/akservice/CancelFavoriteGroup", CancelFavoriteGroup);
            Route("/api/akservice/GetMyFavoriteList", GetMyFavoriteList);
            Route("/api/AngellService/GetCustomerFavoriteGroupDetailOnline", GetFavoriteGroupDetail);
            Route("/api/AngellService/GetCustomerFavoriteGroupDetail", GetFavoriteGroupDetail);
        }

        object ProductPage(List<CatalogueProduct> all, Request r, int customerId, object extra = null)
        {
            var fav = FavoriteProductIds(customerId);
            var page = PageOfItems(all, r.Int("PageIndex", 1), r.Int("PageSize", 20));
            var result = new JObject
            {
                ["RecordCount"] = all.Count,
                ["Products"] = new JArray(page.Select(p => ProductJson(p, customerId, fav))),
            };
            if (extra != null) foreach (var kv in JObject.FromObject(extra)) result[kv.Key] = kv.Value;
            return Reply.Ok(result);
        }

        object GetProductsOnline(Request r)
        {
            int customerId = r.Int("CustomerID");
            if (r.Bool("IsOnlyPendingProductModelTest") && !IsModelTester(customerId))
                return Reply.Fail("Only product-model testers may list products waiting for the model check.");
            return ProductPage(Filtered(r, customerId).ToList(), r, customerId);
        }

        /// <summary>Details of the products whose IDs are listed (in that order; unknown IDs are left out).</summary>
        object GetProductDetailsOnline(Request r)
        {
            int customerId = r.Int("CustomerID");
            var fav = FavoriteProductIds(customerId);
            var list = new JArray();
            var seen = new HashSet<int>();
            foreach (var t in r.Field("ProductIDs") as JArray ?? new JArray())
            {
                if (!int.TryParse(t.ToString(), out var id) || !seen.Add(id)) continue;
                var p = FindProduct(id);
                if (p == null || (p.CustomerID != 0 && p.CustomerID != customerId && !UsedInVisibleDesign(id, customerId))) continue;
                list.Add(ProductJson(p, customerId, fav));
            }
            return Reply.Ok(new JObject { ["RecordCount"] = list.Count, ["Products"] = list });
        }

        /// <summary>A customer's own product shows to others only through a design they may open.</summary>
        bool UsedInVisibleDesign(int productId, int customerId)
            => AllDesigns().Any(d => d.Status == 3 && d.Products.Any(p => p.ProductID == productId));

        /// <summary>The product a variant belongs to: the catalogue has no variants, so a product is its own parent.</summary>
        object GetProductParent(Request r)
        {
            var p = FindProduct(r.Int("ProductID"));
            if (p == null) return Reply.Fail("No product with this ID.");
            return Reply.Ok(new { ParentProductID = p.ID });
        }

        object GetProductSummaries(Request r)
        {
            int customerId = r.Int("CustomerID");
            var all = Filtered(r, customerId).ToList();
            var page = PageOfItems(all, r.Int("PageIndex", 1), r.Int("PageSize", 20));
            return Reply.Ok(new { RecordCount = all.Count, Products = page.Select(ProductSummary).ToList() });
        }

        object ProductSummary(CatalogueProduct p) => new
        {
            DraftID = p.ID, ID = p.ID, CategoryID = p.CategoryID, CanUseIn3D = p.CanUseIn3D, CustomerID = p.CustomerID,
            Name = p.Name, Title = p.Name, BrandName = p.BrandName ?? "", BrandID = p.BrandID, SeriesName = p.SeriesName ?? "",
            SeriesID = p.SeriesID, Style = p.Style ?? "", Meterial = p.Meterial ?? "", MiddleImageURL = ProductImage(p, 256, 256),
            ProductCompanyID = 0, UpdatedOn = p.PublishDate ?? "", IsMaterial = p.IsMaterial,
            AreaSizeSquareMeters = p.IsMaterial ? (double?)(p.Length * (double)p.Width / 1e6) : null,
            ProductCompanyIsPublicSelling = true, CanSell = p.Price > 0, CanSellTootips = "",
            DefaultFinallyPrice = (double?)p.Price, DefaultCrossedPrice = (double?)(p.CrossedPrice > 0 ? p.CrossedPrice : p.Price),
            DefaultPriceID = (int?)PriceIdOf(p), PublishDate = p.PublishDate ?? "", ProductDetailURL = "",
        };

        static List<(string desc, double? from, double? to)> PriceBands(IEnumerable<double> prices)
        {
            var bands = new List<(string, double?, double?)> { ("0-999", 0, 999.99), ("1000-4999", 1000, 4999.99), ("5000+", 5000, null) };
            return bands.Where(b => prices.Any(x => x >= (b.Item2 ?? 0) && (b.Item3 == null || x <= b.Item3))).ToList();
        }

        object GetProductCategoryMetaData(Request r)
        {
            int customerId = r.Int("CustomerID");
            IEnumerable<CatalogueProduct> q = CatalogueFor(customerId);
            if (r.Field("ClientMenuID") != null && r.Int("ClientMenuID") > 0)
            {
                var set = CategoriesOfMenu(r.Int("ClientMenuID"));
                if (set != null) q = q.Where(p => set.Contains(p.CategoryID));
            }
            if (r.Bool("Has3DModel")) q = q.Where(p => p.CanUseIn3D);
            return Reply.Ok(CategoryMeta(q.ToList()));
        }

        object CategoryMeta(List<CatalogueProduct> list)
        {
            var byCat = list.GroupBy(p => p.CategoryID).OrderBy(g => g.Key).ToList();
            List<string> Names(IEnumerable<string> s) => s.Where(x => !string.IsNullOrEmpty(x)).Distinct().OrderBy(x => x, StringComparer.Ordinal).ToList();
            var brandNames = Names(list.Select(p => p.BrandName));
            return new
            {
                BrandSeries = byCat.Select(g => new
                {
                    CategoryID = g.Key,
                    Brands = g.Where(p => p.BrandID != 0).GroupBy(p => p.BrandID).Select((b, i) => new
                    {
                        ID = b.Key, Name = b.First().BrandName ?? "", Sequence = i + 1,
                        Series = b.Where(p => p.SeriesID != 0).GroupBy(p => p.SeriesID).Select((s, j) => new { ID = s.Key, Name = s.First().SeriesName ?? "", Sequence = j + 1 }).ToList(),
                    }).ToList(),
                }).ToList(),
                // A group per category and owner: the catalogue's brands belong to no customer (0), a customer's own to that customer.
                BrandNames = byCat.SelectMany(g => g.GroupBy(p => p.CustomerID).Select(o => new { CustomerID = o.Key, CategoryID = g.Key, Names = Names(o.Select(p => p.BrandName)) })).ToList(),
                Styles = byCat.Select(g => new { CategoryID = g.Key, Names = Names(g.Select(p => p.Style)) }).ToList(),
                Materials = byCat.Select(g => new { CategoryID = g.Key, Names = Names(g.Select(p => p.Meterial)) }).ToList(),
                PriceRangs = byCat.Select(g => new
                {
                    CategoryID = g.Key,
                    PriceRanges = PriceBands(g.Select(p => p.Price)).Select(b => new { _CategoryID = g.Key, Description = b.desc, FromPrice = b.from, ToPrice = b.to }).ToList(),
                }).ToList(),
                ProductExtraData = new object[0],
                BrandSequences = brandNames.Select((n, i) => new { Name = n, Sequence = i + 1, CompanySequence = (double)(i + 1) }).ToList(),
                CompanyColors = list.Where(p => p.ColorID != 0).GroupBy(p => p.ColorID).OrderBy(g => g.Key).Select((g, i) => new
                {
                    ID = g.Key, ColorHEX = g.First().ColorHex ?? "", ColorName = g.First().ColorName ?? "", LanguageValue = g.First().ColorName ?? "", Sequence = i + 1,
                }).ToList(),
            };
        }

        object GetFilterData(Request r)
        {
            int customerId = r.Int("CustomerID");
            IEnumerable<CatalogueProduct> q = CatalogueFor(customerId);
            var set = r.Int("ClientMenuID") > 0 ? CategoriesOfMenu(r.Int("ClientMenuID")) : null;
            if (set != null) q = q.Where(p => set.Contains(p.CategoryID));
            if (r.Bool("IsShowIn3D")) q = q.Where(p => p.CanUseIn3D);
            var list = q.ToList();
            List<string> Names(IEnumerable<string> s) => s.Where(x => !string.IsNullOrEmpty(x)).Distinct().OrderBy(x => x, StringComparer.Ordinal).ToList();
            var brands = Names(list.Select(p => p.BrandName));
            return Reply.Ok(new
            {
                BrandNames = brands,
                Materials = Names(list.Select(p => p.Meterial)),
                ProductTags = Names(list.Select(p => p.ColorName)),
                Styles = Names(list.Select(p => p.Style)),
                BrandSequences = brands.Select((n, i) => new { Name = n, Sequence = i + 1 }).ToList(),
                PriceRanges = PriceBands(list.Select(p => p.Price)).Select(b => new { Description = b.desc, FromPrice = b.from, ToPrice = b.to }).ToList(),
                ProductExtraData = new object[0],
                BrandSeries = list.Where(p => p.BrandID != 0).GroupBy(p => p.BrandID).Select((b, i) => new
                {
                    ID = b.Key, Name = b.First().BrandName ?? "", Sequence = i + 1,
                    Series = b.Where(p => p.SeriesID != 0).GroupBy(p => p.SeriesID).Select((s, j) => new { ID = s.Key, Name = s.First().SeriesName ?? "", Sequence = j + 1 }).ToList(),
                }).ToList(),
            });
        }

        // ---------------------------------------------------------------- picture search

        /// <summary>
        /// Products like the uploaded picture: the picture's mean colour (PNG pictures are decoded here;
        /// other formats count as mid grey) picks the closest-coloured product, and the products of that
        /// product's category come first, closest colour first, then the rest of the catalogue by colour.
        /// </summary>
        object GetProductsByImageOnline(Request r)
        {
            int customerId = r.Int("CustomerID");
            string path = r.Str("SearchImagePath");
            if (string.IsNullOrEmpty(path)) return Reply.Fail("No picture to search with.");
            string rel = path;
            int at = rel.IndexOf("/files/", StringComparison.Ordinal);
            if (at >= 0) rel = rel.Substring(at + 7);
            var file = Store.FilePath(string.Join("/", rel.Split('/').Select(Uri.UnescapeDataString)));
            if (file == null) return Reply.Fail("The picture was not uploaded.");
            var colour = MeanColour(File.ReadAllBytes(file)) ?? (128, 128, 128);
            var candidates = Filtered(r, customerId).ToList();
            if (candidates.Count == 0) return ProductPage(candidates, r, customerId, new { allProductIDsByImage = new long[0] });
            double Dist(CatalogueProduct p)
            {
                var c = ParseHex(p.ColorHex) ?? (128, 128, 128);
                double dr = c.r - colour.r, dg = c.g - colour.g, db = c.b - colour.b;
                return dr * dr + dg * dg + db * db;
            }
            var best = candidates.OrderBy(Dist).ThenBy(p => p.ID).First();
            var ranked = candidates.Where(p => p.CategoryID == best.CategoryID).OrderBy(Dist).ThenBy(p => p.ID)
                .Concat(candidates.Where(p => p.CategoryID != best.CategoryID).OrderBy(Dist).ThenBy(p => p.ID)).ToList();
            return ProductPage(ranked, r, customerId, new { allProductIDsByImage = ranked.Select(p => (long)p.ID).ToList() });
        }

        static (int r, int g, int b)? ParseHex(string hex)
        {
            if (string.IsNullOrEmpty(hex)) return null;
            hex = hex.TrimStart('#');
            if (hex.Length < 6 || !int.TryParse(hex.Substring(0, 6), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v)) return null;
            return ((v >> 16) & 255, (v >> 8) & 255, v & 255);
        }

        /// <summary>Mean colour of an 8-bit RGB / RGBA / grey PNG (not interlaced); null for anything else.</summary>
        static (int r, int g, int b)? MeanColour(byte[] png)
        {
            try
            {
                // The picture search only compares colours: the picture's mean colour is matched
                // against each product's ColorHex. A picture that cannot be decoded counts as mid
                // grey, so its ranking comes from the products' colours alone. The imitated
                // service searches by what the picture shows.
                if (png.Length < 33 || png[0] != 137 || png[1] != 80 || png[2] != 78 || png[3] != 71) return null;
                int pos = 8, width = 0, height = 0, depth = 0, ctype = 0, interlace = 0;
                var idat = new MemoryStream();
                while (pos + 8 <= png.Length)
                {
                    int len = (png[pos] << 24) | (png[pos + 1] << 16) | (png[pos + 2] << 8) | png[pos + 3];
                    string type = System.Text.Encoding.ASCII.GetString(png, pos + 4, 4);
                    int data = pos + 8;
                    if (type == "IHDR")
                    {
                        width = (png[data] << 24) | (png[data + 1] << 16) | (png[data + 2] << 8) | png[data + 3];
                        height = (png[data + 4] << 24) | (png[data + 5] << 16) | (png[data + 6] << 8) | png[data + 7];
                        depth = png[data + 8]; ctype = png[data + 9]; interlace = png[data + 12];
                    }
                    else if (type == "IDAT") idat.Write(png, data, len);
                    else if (type == "IEND") break;
                    pos = data + len + 4;
                }
                int channels = ctype == 2 ? 3 : ctype == 6 ? 4 : ctype == 0 ? 1 : ctype == 4 ? 2 : 0;
                if (depth != 8 || channels == 0 || interlace != 0 || width <= 0 || height <= 0) return null;
                var z = idat.ToArray();
                byte[] raw;
                using (var ds = new DeflateStream(new MemoryStream(z, 2, z.Length - 2), CompressionMode.Decompress))
                using (var outp = new MemoryStream()) { ds.CopyTo(outp); raw = outp.ToArray(); }
                int stride = width * channels;
                var prev = new byte[stride];
                var cur = new byte[stride];
                long sr = 0, sg = 0, sb = 0;
                for (int y = 0; y < height; y++)
                {
                    int o = y * (stride + 1);
                    if (o + stride >= raw.Length + 0 && o + stride > raw.Length - 1) break;
                    int f = raw[o];
                    for (int x = 0; x < stride; x++)
                    {
                        int a = x >= channels ? cur[x - channels] : 0, b = prev[x], c = x >= channels ? prev[x - channels] : 0;
                        int v = raw[o + 1 + x];
                        switch (f)
                        {
                            case 1: v += a; break;
                            case 2: v += b; break;
                            case 3: v += (a + b) / 2; break;
                            case 4: { int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c); v += pa <= pb && pa <= pc ? a : pb <= pc ? b : c; break; }
                        }
                        cur[x] = (byte)v;
                    }
                    for (int x = 0; x < width; x++)
                    {
                        if (channels >= 3) { sr += cur[x * channels]; sg += cur[x * channels + 1]; sb += cur[x * channels + 2]; }
                        else { sr += cur[x * channels]; sg += cur[x * channels]; sb += cur[x * channels]; }
                    }
                    var t = prev; prev = cur; cur = t;
                }
                long n = (long)width * height;
                return ((int)(sr / n), (int)(sg / n), (int)(sb / n));
            }
            catch (Exception) { return null; }
        }

        // ---------------------------------------------------------------- related lists and prices

        object GetRecommedingProductsOnline(Request r)
        {
            int customerId = r.Int("CustomerID");
            var seed = FindProduct(r.Int("ProductID"));
            int series = r.Int("SeriesID");
            if (seed == null && series == 0) return Reply.Fail("No product to match.");
            var list = CatalogueFor(customerId).Where(p => seed == null || p.ID != seed.ID).ToList();
            var ranked = list.Where(p => series != 0 && p.SeriesID == series || seed != null && seed.SeriesID != 0 && p.SeriesID == seed.SeriesID)
                .Concat(list.Where(p => seed != null && p.Style == seed.Style && p.CategoryID != seed.CategoryID))
                .Distinct().ToList();
            return ProductPage(ranked, r, customerId);
        }

        object GetCustomerMiniProductsOnline(Request r)
        {
            int customerId = r.Int("CustomerID");
            IEnumerable<CatalogueProduct> q = CatalogueFor(customerId);
            int c = r.Int("CategoryCID"), b = r.Int("CategoryBID");
            if (c > 0) q = q.Where(p => p.CategoryID == c);
            else if (b > 0) { var set = WithDescendants(new[] { b }); q = q.Where(p => set.Contains(p.CategoryID)); }
            return ProductPage(q.OrderBy(p => p.ID).ToList(), r, customerId);
        }

        object GetProductSalePriceDetails(Request r)
        {
            var list = new List<object>();
            foreach (var priceId in IntsOf(r.Field("ProductPriceIDs")))
            {
                var p = FindProduct(priceId / 10);
                if (p == null || priceId < PriceIdOf(p) || priceId - PriceIdOf(p) >= SpecificationsOf(p).Count) continue;
                var spec = SpecificationsOf(p)[priceId - PriceIdOf(p)];
                list.Add(new
                {
                    ProductName = p.Name, Unit = string.IsNullOrEmpty(p.Unit) ? (p.IsMaterial ? "m²" : "pcs") : p.Unit,
                    MaterialDescription = p.Meterial ?? "", PriceID = priceId, ProductID = p.ID, FinallyPrice = spec.Price,
                    StockCount = spec.StockCount, CanSellStockCount = true, CanSellTootip = "", CanModifyPrice = true,
                });
            }
            return Reply.Ok(list);
        }

        object GetMaterialCategories(Request r)
        {
            int customerId = r.Int("CustomerID");
            // the first level: the categories above the materials' own; under one of them (MaterialCategoryID), its
            // own categories that hold materials, whose materials GetMaterials lists
            int parent = r.Int("MaterialCategoryID");
            var own = CatalogueFor(customerId).Where(p => p.IsMaterial).Select(p => p.CategoryID).Distinct();
            var ids = parent > 0 ? own.Where(id => (CategoryOf(id)?.Value<int?>("ParentID") ?? 0) == parent)
                : own.Select(id => CategoryOf(id)?.Value<int?>("ParentID") ?? 0).Where(id => id > 0).Distinct();
            var cats = ids.OrderBy(x => x)
                .Select(id => { var c = CategoryOf(id); return new { ID = id, LanguageValue = CategoryName(c), Name = CategoryName(c) }; }).ToList();
            var reply = Reply.Ok(cats);
            reply["ErrorCode"] = "";
            return reply;
        }

        object GetMaterials(Request r)
        {
            int customerId = r.Int("CustomerID");
            IEnumerable<CatalogueProduct> q = CatalogueFor(customerId).Where(p => p.IsMaterial);
            if (r.Int("CategoryID") > 0) q = q.Where(p => p.CategoryID == r.Int("CategoryID"));
            string key = r.Str("SearchChar").Trim();
            if (key.Length > 0) q = q.Where(p => (p.Name ?? "").IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0);
            var all = q.OrderBy(p => p.ID).ToList();
            var fav = FavoriteProductIds(customerId);
            var reply = Reply.Ok(new JObject
            {
                ["RecordCount"] = all.Count,
                // each with its texture bundle at the top (MaterialLibraryData reads it there)
                ["Materials"] = new JArray(PageOfItems(all, r.Int("PageIndex", 1), r.Int("PageSize", 20)).Select(p => { var o = ProductJson(p, customerId, fav); o["ImageU3DUrl"] = PlaceholderFiles(p).texture; return o; })),
            });
            reply["ErrorCode"] = "";
            return reply;
        }

        // ---------------------------------------------------------------- favourites

        object AddCustomerFavorite(Request r)
        {
            int customerId = r.Int("CustomerID");
            if (customerId <= 0) return Reply.Fail("Please sign in first.");
            int id = r.Int("ObjectID");
            if (FindProduct(id) == null) return Reply.Fail("No product with this ID.");
            var fav = FavoriteProductIds(customerId);
            if (!fav.Contains(id)) fav.Add(id);
            Store.Put(ProductFavorites, NumKey(customerId), fav);
            return Reply.Ok(fav.Count);
        }

        static JObject AkActionReply(bool ok, string message, JObject extra = null)
        {
            var o = new JObject
            {
                ["IsOperationSuccess"] = ok,
                ["ErrorMessage"] = ok ? "" : message,
                ["ErrorCode"] = "",
                ["ActionResult"] = new JObject { ["Result"] = ok ? "Success" : "Failed", ["Message"] = message ?? "" },
            };
            if (extra != null) foreach (var kv in extra) o[kv.Key] = kv.Value;
            return o;
        }

        object DoDelFavorite(Request r)
        {
            int customerId = r.Int("customerID");
            if (customerId <= 0) return AkActionReply(false, "Please sign in first.");
            var fav = FavoriteProductIds(customerId);
            bool removed = fav.Remove(r.Int("objectID"));
            Store.Put(ProductFavorites, NumKey(customerId), fav);
            return AkActionReply(removed, removed ? "" : "The product was not a favourite.");
        }

        object CollectFavoriteGroup(Request r)
        {
            int customerId = r.Int("LoginCustomID");
            if (customerId <= 0) customerId = r.Int("CustomerID");
            if (customerId <= 0) return AkActionReply(false, "Please sign in first.");
            var groups = (r.Field("groupList") as JArray ?? new JArray()).OfType<JObject>().ToList();
            var products = (r.Field("groupProList") as JArray ?? new JArray()).OfType<JObject>().ToList();
            if (groups.Count == 0) return AkActionReply(false, "The group is empty.");
            var g = new FavoriteGroup
            {
                ID = Store.NextId("favoritegroup"),
                GUID = Guid.NewGuid().ToString(),
                CustomerID = customerId,
                CreatedOn = NowText(),
                Groups = groups,
                Products = products,
            };
            g.GroupName = string.Join(" + ", products.Select(p => FindProduct(p.Value<int?>("productID") ?? 0)?.Name).Where(n => n != null).Distinct().Take(3));
            string imageKey = groups.Select(x => x.Value<string>("ImageKey")).FirstOrDefault(k => !string.IsNullOrEmpty(k));
            var image = UploadedFileByKey(r, imageKey) ?? r.Files.FirstOrDefault();
            g.ImageURL = image == null ? BlankImageUrl(256, 256) : Store.SaveFile("favoritegroups/" + g.ID + FileExtensionOf(image, ".png"), image.Data);
            foreach (var x in g.Groups) x["GroupRelaionGUID"] = g.GUID;
            Store.Put(FavoriteGroups, g.GUID, g);
            var top = groups.FirstOrDefault(x => (x.Value<int?>("Level") ?? 0) == 1) ?? groups[0];
            return AkActionReply(true, "", new JObject
            {
                ["GroupRelation"] = new JObject { ["GUID"] = g.GUID, ["GroupGUID"] = top.Value<string>("GUID"), ["RelationGUID"] = g.GUID, ["RelationImageUrl"] = g.ImageURL },
            });
        }

        object CancelFavoriteGroup(Request r)
        {
            int customerId = r.Int("LoginCustomID");
            var g = Store.Get<FavoriteGroup>(FavoriteGroups, r.Str("Guid"));
            if (g == null || g.CustomerID != customerId) return AkActionReply(false, "No such favourite group.");
            Store.Delete(FavoriteGroups, g.GUID);
            return AkActionReply(true, "");
        }

        object GetMyFavoriteList(Request r)
        {
            int customerId = r.Int("CustomerID");
            var all = Store.All<FavoriteGroup>(FavoriteGroups).Where(g => g.CustomerID == customerId).OrderByDescending(g => g.ID).ToList();
            var page = PageOfItems(all, r.Int("PageIndex", 1), r.Int("PageSize", 10));
            return AkActionReply(true, "", new JObject
            {
                ["FavoriteGroupRelation"] = JArray.FromObject(page.Select(g => new
                {
                    ID = g.ID, GUID = g.GUID, ImageURL = g.ImageURL, LoginCustomID = g.CustomerID, isDownloaded = 0, allProIsDownloaded = 0, GroupName = g.GroupName ?? "",
                })),
                ["RecordCount"] = all.Count,
            });
        }

        object GetFavoriteGroupDetail(Request r)
        {
            int customerId = r.Int("CustomerID");
            var g = Store.Get<FavoriteGroup>(FavoriteGroups, r.Str("RelationGUID"));
            if (g == null || g.CustomerID != customerId) return Reply.Fail("No such favourite group.");
            var fav = FavoriteProductIds(customerId);
            var core = g.Products.Select(p => p.Value<int?>("productID") ?? 0).Distinct().Select(FindProduct).Where(p => p != null)
                .Select(p => ProductJson(p, customerId, fav)).ToList();
            var reply = Reply.Ok(new JObject
            {
                ["FavoriteGroups"] = new JArray(g.Groups),
                ["FavoriteGroupRelations"] = JArray.FromObject(new[] { new { ID = g.ID, GUID = g.GUID, ImageURL = g.ImageURL, LoginCustomID = g.CustomerID, isDownloaded = 0, allProIsDownloaded = 0, GroupName = g.GroupName ?? "" } }),
                ["FavoriteGroupProducts"] = new JArray(g.Products),
                ["CoreProducts"] = new JArray(core),
            });
            reply["ErrorCode"] = "";
            return reply;
        }

        // ---------------------------------------------------------------- model quality check (testers)

        object ProductModelQCTest(Request r, bool passed)
        {
            int customerId = r.Int("CustomerID");
            if (!IsModelTester(customerId)) return Reply.Fail("Only product-model testers may check models.");
            int id = r.Int("ProductID");
            if (FindProduct(id) == null) return Reply.Fail("No product with this ID.");
            Store.Put(ProductQC, NumKey(id), new JObject
            {
                ["ProductID"] = id, ["Status"] = passed ? 1 : 2, ["Note"] = passed ? "" : r.Str("Note"),
                ["TesterID"] = customerId, ["CheckedOn"] = NowText(),
            });
            var reply = Reply.Ok(passed ? 1 : 2);
            reply["ErrorCode"] = "";
            return reply;
        }

        // ---------------------------------------------------------------- the customer's own products, brands and series

        CustomerBrands BrandsOf(int customerId) => Store.Get<CustomerBrands>(CustomerBrandsCollection, NumKey(customerId)) ?? new CustomerBrands { CustomerID = customerId };

        object CreateOrEditCustomerProduct(Request r)
        {
            int customerId = r.Int("CustomerID");
            if (customerId <= 0 || AccountOf(customerId) == null) return Reply.Fail("Please sign in first.");
            string name = r.Str("ProductName").Trim();
            if (name.Length == 0) return Reply.Fail("The product has no name.");
            int id = r.Int("ProductID");
            CatalogueProduct p;
            if (id > 0)
            {
                p = Store.Get<CatalogueProduct>(CustomerProducts, NumKey(id));
                if (p == null || p.CustomerID != customerId) return Reply.Fail("Only your own products can be edited.");
            }
            else p = new CatalogueProduct { ID = 900000 + Store.NextId("customerproduct"), CustomerID = customerId, CanUseIn3D = false, PublishDate = NowText() };
            p.Name = name;
            p.CategoryID = r.Int("CategoryCID");
            var brands = BrandsOf(customerId);
            p.BrandID = r.Int("BrandID");
            p.BrandName = r.Str("BrandName");
            p.SeriesID = r.Int("SerieID");
            var brand = brands.Brands.FirstOrDefault(b => b.ID == p.BrandID);
            if (brand != null) { p.BrandName = brand.Name; p.SeriesName = brand.Series.FirstOrDefault(s => s.ID == p.SeriesID)?.Name; }
            p.Meterial = r.Str("MaterialName").Length > 0 ? r.Str("MaterialName") : r.Str("MeterialDescription");
            p.ColorID = r.Int("ColorID");
            p.ColorName = r.Str("ColorDescription");
            p.Code = r.Str("ProductCode");
            var size = r.Str("Size").Split(new[] { '*', 'x', 'X', '×' }, StringSplitOptions.RemoveEmptyEntries);
            int Dim(int i) => i < size.Length && int.TryParse(size[i].Trim(), out var v) ? v : 0;
            p.Length = Dim(0); p.Width = Dim(1); p.Height = Dim(2);
            p.Price = double.TryParse(r.Str("Price"), NumberStyles.Float, CultureInfo.InvariantCulture, out var price) ? price : 0;
            // Pictures: the Images list names the uploaded parts (main first); names not uploaded keep their old URL.
            var urls = new List<string>();
            var images = (r.Field("Images") as JArray ?? new JArray()).OfType<JObject>().OrderByDescending(i => i.Value<bool?>("isMain") ?? false).ToList();
            foreach (var img in images)
            {
                string n = img.Value<string>("ImageName");
                var f = UploadedFileByKey(r, n);
                if (f != null) urls.Add(Store.SaveFile("customerproducts/" + p.ID + "/" + Guid.NewGuid().ToString("N") + FileExtensionOf(f, ".jpg"), f.Data));
                else if (!string.IsNullOrEmpty(n) && n.StartsWith("http", StringComparison.OrdinalIgnoreCase)) urls.Add(n);
                else { var old = p.ImageUrls.FirstOrDefault(u => u.IndexOf(n ?? "\0", StringComparison.OrdinalIgnoreCase) >= 0); if (old != null) urls.Add(old); }
            }
            foreach (var f in r.Files.Where(f => images.All(i => UploadedFileByKey(r, i.Value<string>("ImageName")) != f)))
                urls.Add(Store.SaveFile("customerproducts/" + p.ID + "/" + Guid.NewGuid().ToString("N") + FileExtensionOf(f, ".jpg"), f.Data));
            if (urls.Count > 0 || images.Count > 0) p.ImageUrls = urls;
            Store.Put(CustomerProducts, NumKey(p.ID), p);
            return Reply.Ok(p.ID);
        }

        object DeleteCustomerProduct(Request r)
        {
            int customerId = r.Int("CustomerID");
            int id = r.Int("ProductID");
            var p = Store.Get<CatalogueProduct>(CustomerProducts, NumKey(id));
            if (p == null || p.CustomerID != customerId) return Reply.Fail("Only your own products can be deleted.");
            Store.Delete(CustomerProducts, NumKey(id));
            return Reply.Ok();
        }

        /// <summary>Creates a brand (when new) and a series under it; replies with the customer's brands as category metadata.</summary>
        object CreateBrandSeries(Request r)
        {
            int customerId = r.Int("CustomerID");
            if (customerId <= 0) return Reply.Fail("Please sign in first.");
            string brandName = r.Str("BrandName").Trim(), seriesName = r.Str("SerieName").Trim();
            if (brandName.Length == 0) return Reply.Fail("The brand has no name.");
            var all = BrandsOf(customerId);
            var brand = all.Brands.FirstOrDefault(b => string.Equals(b.Name, brandName, StringComparison.OrdinalIgnoreCase));
            if (brand == null) { brand = new CustomerBrand { ID = 800000 + Store.NextId("customerbrand"), Name = brandName }; all.Brands.Add(brand); }
            if (seriesName.Length > 0 && !brand.Series.Any(s => string.Equals(s.Name, seriesName, StringComparison.OrdinalIgnoreCase)))
                brand.Series.Add(new CustomerSeries { ID = 700000 + Store.NextId("customerseries"), Name = seriesName });
            Store.Put(CustomerBrandsCollection, NumKey(customerId), all);
            return Reply.Ok(OwnBrandsMeta(all));
        }

        object OwnBrandsMeta(CustomerBrands all) => new
        {
            BrandSeries = new[]
            {
                new
                {
                    CategoryID = 0,
                    Brands = all.Brands.Select((b, i) => new { ID = b.ID, Name = b.Name, Sequence = i + 1, Series = b.Series.Select((s, j) => new { ID = s.ID, Name = s.Name, Sequence = j + 1 }).ToList() }).ToList(),
                },
            },
            BrandNames = new[] { new { CustomerID = all.CustomerID, CategoryID = 0, Names = all.Brands.Select(b => b.Name).ToList() } },
            Styles = new object[0], Materials = new object[0], PriceRangs = new object[0], ProductExtraData = new object[0],
            BrandSequences = all.Brands.Select((b, i) => new { Name = b.Name, Sequence = i + 1, CompanySequence = (double)(i + 1) }).ToList(),
            CompanyColors = new object[0],
        };

        /// <summary>Deletes one series (SeriesID) or, with deleteSeries false, the whole brand named BrandName.</summary>
        object DeleteCustomerBrandSeries(Request r)
        {
            int customerId = r.Int("CustomerID");
            var all = BrandsOf(customerId);
            int seriesId = r.Int("SeriesID");
            bool changed;
            if (r.Bool("deleteSeries") || seriesId > 0)
                changed = all.Brands.Any(b => b.Series.RemoveAll(s => s.ID == seriesId) > 0);
            else
                changed = all.Brands.RemoveAll(b => string.Equals(b.Name, r.Str("BrandName"), StringComparison.OrdinalIgnoreCase)) > 0;
            if (!changed) return Reply.Fail("No such brand or series.");
            Store.Put(CustomerBrandsCollection, NumKey(customerId), all);
            return Reply.Ok();
        }

        /// <summary>Deletes the customer's products of the given series (SeriesIDs), and the series themselves.</summary>
        object DeleteCustomerSeriesAndProduct(Request r)
        {
            int customerId = r.Int("CustomerID");
            var ids = IntsOf(r.Field("SeriesIDs"));
            if (ids.Count == 0 && r.Int("SeriesID") > 0) ids.Add(r.Int("SeriesID"));
            int n = 0;
            foreach (var p in Store.All<CatalogueProduct>(CustomerProducts).Where(p => p.CustomerID == customerId && ids.Contains(p.SeriesID)))
                if (Store.Delete(CustomerProducts, NumKey(p.ID))) n++;
            var all = BrandsOf(customerId);
            foreach (var b in all.Brands) b.Series.RemoveAll(s => ids.Contains(s.ID));
            Store.Put(CustomerBrandsCollection, NumKey(customerId), all);
            return Reply.Ok(n);
        }

        object GetAllCustomerProduceBySeriesIDs(Request r)
        {
            int customerId = r.Int("CustomerID");
            var ids = IntsOf(r.Field("SeriesIDs"));
            if (ids.Count == 0 && r.Int("SeriesID") > 0) ids.Add(r.Int("SeriesID"));
            var list = Store.All<CatalogueProduct>(CustomerProducts).Where(p => p.CustomerID == customerId && (ids.Count == 0 || ids.Contains(p.SeriesID))).OrderBy(p => p.ID).ToList();
            return Reply.Ok(new { RecordCount = list.Count, Products = list.Select(ProductSummary).ToList() });
        }

        /// <summary>The category's names (field, else Value) from the top of the seed's tree down to it, joined by ">>" (CreateProductPanel shows them with "-").</summary>
        string CategoryPath(JObject c, string field)
        {
            var parts = new List<string>();
            for (var seen = new HashSet<int>(); c != null && seen.Add(c.Value<int?>("ID") ?? 0); c = CategoryOf(c.Value<int?>("ParentID") ?? 0))
                parts.Insert(0, c.Value<string>(field) ?? c.Value<string>("Value"));
            return string.Join(">>", parts);
        }

        /// <summary>The categories of a client menu, in the ProductCategoryABCs form.</summary>
        object GetMenuRelationalProperty(Request r)
        {
            var set = CategoriesOfMenu(r.Int("ClientMenuID"));
            if (set == null) return Reply.Fail("No menu with this ID.");
            var list = SeedArray("categories").OfType<JObject>().Where(c => set.Contains(c.Value<int?>("ID") ?? 0)).Select(c => new
            {
                ID = c.Value<int?>("ID") ?? 0,
                Value = c.Value<string>("Value") ?? CategoryName(c),
                Type = c.Value<string>("Type") ?? "",
                ParentID = c.Value<int?>("ParentID") ?? 0,
                Sort = c.Value<float?>("Sort") ?? 0f,
                Code = c.Value<string>("Code") ?? "",
                PathDescription = CategoryPath(c, "Value"),
                LanguageValue = CategoryName(c),
                LanguagePathDescription = CategoryPath(c, "LanguageValue"),
            }).ToList();
            return Reply.Ok(list);
        }
    }
}

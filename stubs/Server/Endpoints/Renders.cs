// Stands in for the maker's web service: its cloud render service (render coins, render configuration,
// render tasks and their status, results, resolution upgrades, panoramas and panorama tours). There is no
// renderer: a finished render is a blank PNG of the requested size that this service makes (Png.Blank),
// a video render an MP4 video of the requested size and length (VideoRender.cs).
// Render coins are paid: an account starts at 0 and only AddRenderCoins (a test's own call) adds coins.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>A customer's render account (collection "renderaccounts", key = customer ID).</summary>
    public sealed class RenderAccount
    {
        public int CustomerID;
        public double Balance;
        /// <summary>Free preview renders left (0 unless a test grants some).</summary>
        public int FreeImages;
        public int Video480p, Video720p, Video1080p;
        public List<RenderCoinChange> Changes = new List<RenderCoinChange>();
    }

    public sealed class RenderCoinChange
    {
        /// <summary>1 bought, 2 used, 3 earned (refund) — the ChangeTypeFlag tabs of the coin history.</summary>
        public int Kind;
        public double ChangeAmount;
        public string CreatedOn;
        public string Note;
    }

    /// <summary>One render task (collection "rendertasks", key = its ID).</summary>
    public sealed class RenderTask
    {
        public int ID;
        public int CustomerID;
        public string SolutionGUID;
        public string RoomGUID;
        public string ImageGUID;
        public int ExportImageType;
        public int ResolutionID;
        public int Width, Height;
        public double Coin;
        public bool UsedFreeImage;
        public string LoadingImagePath;
        public int InputJsonLength;
        public string InputJson;         // the submitted render request, kept as sent
        public int UpdateResolutionRenderID;
        public long SubmittedUtcTicks;
        public int Polls;
        public int Status;               // 1 queued, 2 rendering, 3 done, 4 failed
        public string CreatedOn;
        public string CompletedOn;
        public string ExportImageUrl;
        public string ExportSmallImageUrl;
        public string PanoUrl;
    }

    /// <summary>Test hooks (tests only): render coins and render allowances of a customer.</summary>
    public static class RenderState
    {
        /// <summary>Adds n render coins to a customer of the running service; returns the new balance.</summary>
        public static double AddRenderCoins(int customerId, double n)
            => (Service.Current ?? throw new InvalidOperationException("no stand-in service is running")).AddRenderCoins(customerId, n);

        /// <summary>The same on a data folder (for a service in another process).</summary>
        public static double AddRenderCoins(string dataFolder, int customerId, double n)
            => Service.AddRenderCoins(new Store(dataFolder, ""), customerId, n);

        /// <summary>Grants free preview renders / video renders to a customer of the running service.</summary>
        public static void AddRenderAllowance(int customerId, int freeImages, int video480p = 0, int video720p = 0, int video1080p = 0)
            => (Service.Current ?? throw new InvalidOperationException("no stand-in service is running")).AddRenderAllowance(customerId, freeImages, video480p, video720p, video1080p);

        /// <summary>The same on a data folder.</summary>
        public static void AddRenderAllowance(string dataFolder, int customerId, int freeImages, int video480p = 0, int video720p = 0, int video1080p = 0)
            => Service.AddRenderAllowance(new Store(dataFolder, ""), customerId, freeImages, video480p, video720p, video1080p);
    }

    public sealed partial class Service
    {
        const string RenderAccounts = "renderaccounts";
        const string RenderTasks = "rendertasks";
        /// <summary>A task is done after this many status polls or this much time, whichever comes first.</summary>
        public static int RenderPollsToFinish = 2;
        public static TimeSpan RenderTimeToFinish = TimeSpan.FromSeconds(8);

        // ---------------------------------------------------------------- test hooks

        /// <summary>Test hook: adds n render coins to a customer's account (a purchase); returns the new balance.</summary>
        public double AddRenderCoins(int customerId, double n)
        {
            lock (renderGate) return AddRenderCoins(Store, customerId, n);
        }

        /// <summary>The same on a store (RenderState uses it for a service in another process: it reads the folder on each request).</summary>
        internal static double AddRenderCoins(Store store, int customerId, double n)
        {
            var a = store.Get<RenderAccount>(RenderAccounts, NumKey(customerId)) ?? new RenderAccount { CustomerID = customerId };
            a.Balance += n;
            a.Changes.Add(new RenderCoinChange { Kind = n >= 0 ? 1 : 2, ChangeAmount = n, CreatedOn = NowText(), Note = "test" });
            store.Put(RenderAccounts, NumKey(customerId), a);
            return a.Balance;
        }

        /// <summary>Test hook: grants free preview renders and video renders (ImageType 7/8/9) to a customer.</summary>
        public void AddRenderAllowance(int customerId, int freeImages, int video480p = 0, int video720p = 0, int video1080p = 0)
        {
            lock (renderGate) AddRenderAllowance(Store, customerId, freeImages, video480p, video720p, video1080p);
        }

        internal static void AddRenderAllowance(Store store, int customerId, int freeImages, int video480p, int video720p, int video1080p)
        {
            var a = store.Get<RenderAccount>(RenderAccounts, NumKey(customerId)) ?? new RenderAccount { CustomerID = customerId };
            a.FreeImages += freeImages; a.Video480p += video480p; a.Video720p += video720p; a.Video1080p += video1080p;
            store.Put(RenderAccounts, NumKey(customerId), a);
        }

        readonly object renderGate = new object();

        static string NumKey(int id) => id.ToString(CultureInfo.InvariantCulture);

        RenderAccount RenderAccountOf(int customerId)
            => Store.Get<RenderAccount>(RenderAccounts, NumKey(customerId)) ?? new RenderAccount { CustomerID = customerId };

        // ---------------------------------------------------------------- the render price list

        sealed class Resolution
        {
            public int ID, ScaleType, ImageType, Width, Height, Coin;
            public string DisplayName;
        }

        static readonly (int type, string name, int w, int h)[] Scales =
        {
            (1, "16:9", 16, 9), (2, "9:16", 9, 16), (3, "4:3", 4, 3), (4, "3:4", 3, 4), (5, "1:1", 1, 1),
        };

        // ImageType: 1 preview, 2 HD, 3 panorama, 4 4K; 7/8/9 video 480p/720p/1080p.
        static readonly (int imageType, string name, int longSide, int coin)[] Qualities =
        {
            (1, "预览图", 1280, 1), (2, "高清图", 1920, 3), (4, "4k图", 3840, 8),
        };

        static List<Resolution> AllResolutions(bool withVideo)
        {
            var l = new List<Resolution>();
            foreach (var s in Scales)
                foreach (var q in Qualities)
                {
                    int w, h;
                    if (s.w >= s.h) { w = q.longSide; h = q.longSide * s.h / s.w; }
                    else { h = q.longSide; w = q.longSide * s.w / s.h; }
                    l.Add(new Resolution { ID = s.type * 10 + q.imageType, ScaleType = s.type, ImageType = q.imageType, Width = w, Height = h, Coin = q.coin, DisplayName = q.name });
                }
            // Panoramas are 2:1 whatever the picture scale: listed under a scale of their own, type 0 (no ratio to choose),
            // whose resolutions the program lists in its panorama mode.
            l.Add(new Resolution { ID = 13, ScaleType = 0, ImageType = 3, Width = 4096, Height = 2048, Coin = 5, DisplayName = "全景图" });
            if (withVideo)
            {
                l.Add(new Resolution { ID = 17, ScaleType = 1, ImageType = 7, Width = 854, Height = 480, Coin = 0, DisplayName = "480p" });
                l.Add(new Resolution { ID = 18, ScaleType = 1, ImageType = 8, Width = 1280, Height = 720, Coin = 0, DisplayName = "720p" });
                l.Add(new Resolution { ID = 19, ScaleType = 1, ImageType = 9, Width = 1920, Height = 1080, Coin = 0, DisplayName = "1080p" });
            }
            return l;
        }

        static Resolution ResolutionOf(int id) => AllResolutions(true).FirstOrDefault(x => x.ID == id);

        partial void RegisterRenders()
        {
            Route("/api/AngellService/GetCustomerRenderCoinBalance", GetCustomerRenderCoinBalance);
            Route("/api/AngellService/GetCustomerRenderCoinAccountBalanceChangeHistories", GetCoinHistories);
            Route("/api/AngellService/GetRenderConfig", GetRenderConfig);
            Route("/api/AngellService/GetRenderFees", GetRenderFees);
            Route("/api/AngellService/SubmitRenderRequest", SubmitRenderRequest);
            Route("/api/AngellService/GetMultipleRenderProejctStatus", GetMultipleRenderProejctStatus);
            Route("/api/AngellService/GetRenderImage", GetRenderImage);
            Route("/api/AngellService/GetValidResolutionForRenderID", GetValidResolutionForRenderID);
            Route("/api/AngellService/RenderWithNewResolution", RenderWithNewResolution);
            Route("/api/AngellService/RenderHouseLayoutSolution2ImagePanorama", RenderPanorama);
            Route("/api/AngellService/GenerateKrPanoNavUrl", GenerateKrPanoNavUrl);
        }

        object GetCustomerRenderCoinBalance(Request r)
        {
            int id = r.Int("CustomerID");
            if (id <= 0) return Reply.Fail("Please sign in first.");
            return Reply.Ok((int)Math.Floor(RenderAccountOf(id).Balance));
        }

        object GetCoinHistories(Request r)
        {
            int id = r.Int("CustomerID");
            if (id <= 0) return Reply.Fail("Please sign in first.");
            var a = RenderAccountOf(id);
            int flag = r.Int("ChangeTypeFlag");
            var items = a.Changes.Where(c => flag == 0 || c.Kind == flag).Reverse().ToList();
            object summary = null;
            if (r.Int("IsNeedSummaryAmounts") != 0)
                summary = new
                {
                    CurrentBalance = a.Balance,
                    TotalBuyAmount = a.Changes.Where(c => c.Kind == 1).Sum(c => c.ChangeAmount),
                    TotalUsedAmount = -a.Changes.Where(c => c.Kind == 2).Sum(c => c.ChangeAmount),
                };
            return Reply.Ok(new
            {
                ChangeItems = new
                {
                    RecordCount = items.Count,
                    Items = PageOfItems(items, r.Int("PageIndex", 1), r.Int("PageSize", 10)).Select(c => new { c.ChangeAmount, c.CreatedOn }).ToList(),
                },
                SummaryAmounts = summary,
            });
        }

        object GetRenderConfig(Request r)
        {
            int id = r.Int("CustomerID");
            if (id <= 0) return Reply.Fail("Please sign in first.");
            var a = RenderAccountOf(id);
            bool video = r.Int("DisplayVideoConfig") != 0;
            var res = AllResolutions(video);
            var scales = new[] { (type: 0, name: "全景", w: 2, h: 1) }.Concat(Scales).Select(s => new
            {
                DisplayName = s.name,
                Type = s.type,
                Resolution = res.Where(x => x.ScaleType == s.type).Select(x => new
                {
                    x.Height, x.ID, x.Width, x.Coin, x.DisplayName,
                    FreeImageNum = x.ImageType == 1 ? a.FreeImages : 0,
                    x.ImageType,
                }).ToList(),
            }).ToList();
            return Reply.Ok(new
            {
                Video1080p = a.Video1080p,
                Video480p = a.Video480p,
                Video720p = a.Video720p,
                ImageScale = scales,
                OutsideImage = new[]
                {
                    new { ButtonImageURL = BlankImageUrl(64, 64), DefaultBrightness = 100, DisplayName = "Day", ID = 1 },
                    new { ButtonImageURL = BlankImageUrl(64, 64), DefaultBrightness = 40, DisplayName = "Dusk", ID = 2 },
                    new { ButtonImageURL = BlankImageUrl(64, 64), DefaultBrightness = 10, DisplayName = "Night", ID = 3 },
                },
            });
        }

        object GetRenderFees(Request r)
        {
            return Reply.Ok(AllResolutions(true).Select(x => new { x.ID, x.ImageType, x.Width, x.Height, x.Coin, x.DisplayName }).ToList());
        }

        /// <summary>Checks and charges the account (free preview / video allowance / coins), then records a task.</summary>
        object SubmitRenderRequest(Request r)
        {
            int id = r.Int("CustomerID");
            if (id <= 0 || AccountOf(id) == null) return Reply.Fail("Please sign in first.");
            var res = ResolutionOf(r.Int("ExportImageResolutionID"));
            if (res == null) return Reply.Fail("Unknown render resolution.");
            int imageType = r.Field("ExportImageType") == null ? res.ImageType : r.Int("ExportImageType");
            if (string.IsNullOrEmpty(r.Str("InputJson"))) return Reply.Fail("The render request has no scene.");
            lock (renderGate)
            {
                var a = RenderAccountOf(id);
                var mine = Store.All<RenderTask>(RenderTasks).Where(t => t.CustomerID == id).ToList();
                int pending = mine.Count(t => Advance(t).Status < 3);
                var task = new RenderTask
                {
                    CustomerID = id,
                    SolutionGUID = r.Str("SolutionGUID"),
                    RoomGUID = r.Str("RoomGUID"),
                    ImageGUID = r.Str("ImageGUID"),
                    ExportImageType = imageType,
                    ResolutionID = res.ID,
                    Width = res.Width,
                    Height = res.Height,
                    LoadingImagePath = r.Str("LoadingImagePath"),
                    InputJsonLength = r.Str("InputJson").Length,
                    InputJson = r.Str("InputJson"),
                };
                string refused = Charge(a, task, res);
                if (refused != null) return Reply.Fail(refused);
                task.ID = Store.NextId("render");
                task.Status = 1;
                task.SubmittedUtcTicks = DateTime.UtcNow.Ticks;
                task.CreatedOn = NowText();
                Store.Put(RenderAccounts, NumKey(id), a);
                Store.Put(RenderTasks, NumKey(task.ID), task);
                return Reply.Ok(new
                {
                    PendingProejectsCount = pending + 1,
                    RenderTaskID = task.ID,
                    Video480p = a.Video480p,
                    Video720p = a.Video720p,
                    Video1080p = a.Video1080p,
                });
            }
        }

        /// <summary>Takes the price of a render from the account; returns the refusal text, or null when paid.</summary>
        static string Charge(RenderAccount a, RenderTask task, Resolution res)
        {
            switch (res.ImageType)
            {
                case 7: if (a.Video480p <= 0) return "No 480p video renders left."; a.Video480p--; return null;
                case 8: if (a.Video720p <= 0) return "No 720p video renders left."; a.Video720p--; return null;
                case 9: if (a.Video1080p <= 0) return "No 1080p video renders left."; a.Video1080p--; return null;
            }
            if (res.ImageType == 1 && a.FreeImages > 0)
            {
                a.FreeImages--;
                task.UsedFreeImage = true;
                return null;
            }
            if (a.Balance < res.Coin) return "Not enough render coins: this render costs " + res.Coin + ", the balance is " + Math.Floor(a.Balance) + ".";
            a.Balance -= res.Coin;
            task.Coin = res.Coin;
            a.Changes.Add(new RenderCoinChange { Kind = 2, ChangeAmount = -res.Coin, CreatedOn = NowText(), Note = "render " + res.DisplayName });
            return null;
        }

        /// <summary>Moves a task on: rendering at once, done after RenderPollsToFinish polls or RenderTimeToFinish.</summary>
        RenderTask Advance(RenderTask t, bool poll = false)
        {
            if (t.Status >= 3) return t;
            if (poll) t.Polls++;
            var age = TimeSpan.FromTicks(DateTime.UtcNow.Ticks - t.SubmittedUtcTicks);
            if (t.Polls >= RenderPollsToFinish || age >= RenderTimeToFinish)
            {
                t.Status = 3;
                t.CompletedOn = NowText();
                t.ExportImageUrl = t.ExportImageType >= 7 && t.ExportImageType <= 9 ? VideoFileUrl(t) : BlankImageUrl(t.Width, t.Height);   // a video render's result is its video
                int sw = Math.Min(608, t.Width), sh = Math.Max(1, t.Height * sw / Math.Max(1, t.Width));
                t.ExportSmallImageUrl = BlankImageUrl(sw, sh);
                if (t.ExportImageType == 3) t.PanoUrl = PanoramaPage("Panorama " + t.ID, new[] { t.ExportImageUrl }, "render" + t.ID);
            }
            else t.Status = t.Polls > 0 || age.TotalSeconds >= 1 ? 2 : 1;
            return t;
        }

        int ProgressOf(RenderTask t)
        {
            if (t.Status >= 3) return 100;
            double byPolls = (double)t.Polls / Math.Max(1, RenderPollsToFinish);
            double byTime = (DateTime.UtcNow.Ticks - t.SubmittedUtcTicks) / (double)RenderTimeToFinish.Ticks;
            return (int)Math.Min(99, 100 * Math.Max(byPolls, byTime));
        }

        object GetMultipleRenderProejctStatus(Request r)
        {
            int id = r.Int("CustomerID");
            var ids = IntsOf(r.Field("RenderProjectIDList"));
            var result = new List<object>();
            lock (renderGate)
            {
                foreach (var rid in ids)
                {
                    var t = Store.Get<RenderTask>(RenderTasks, NumKey(rid));
                    if (t == null || t.CustomerID != id) continue;
                    Advance(t, poll: true);
                    Store.Put(RenderTasks, NumKey(t.ID), t);
                    result.Add(StatusOf(t));
                }
            }
            return Reply.Ok(result);
        }

        object StatusOf(RenderTask t) => new
        {
            ID = t.ID,
            Status = t.Status,
            RenderCompleted = t.CompletedOn ?? "",
            ExportImageUrl = t.ExportImageUrl ?? "",
            ExportSmallImageUrl = t.ExportSmallImageUrl ?? "",
            Progress = ProgressOf(t),
            MaxStartTime = t.CreatedOn,
            ExportImageType = t.ExportImageType,
            PanoUrl = t.PanoUrl ?? "",
            UpdateResolutionRenderID = t.UpdateResolutionRenderID,
            LoadingImageServerPath = t.LoadingImagePath ?? "",
        };

        /// <summary>The finished renders of a customer (UserID), optionally of one client's designs and/or given IDs.</summary>
        object GetRenderImage(Request r)
        {
            int user = r.Int("UserID");
            int client = r.Int("ClientID");
            var ids = IntsOf(r.Field("renderIDs"));
            HashSet<string> clientDesigns = null;
            if (client > 0)
                clientDesigns = new HashSet<string>(AllDesigns().Where(d => d.CustomerID == user && d.ClientID == client).Select(d => d.GUID));
            List<RenderTask> done;
            lock (renderGate)
            {
                done = new List<RenderTask>();
                foreach (var t in Store.All<RenderTask>(RenderTasks).Where(t => t.CustomerID == user))
                {
                    if (t.Status < 3) { Advance(t); if (t.Status >= 3) Store.Put(RenderTasks, NumKey(t.ID), t); }
                    if (t.Status == 3) done.Add(t);
                }
            }
            IEnumerable<RenderTask> q = done;
            if (ids.Count > 0) q = q.Where(t => ids.Contains(t.ID));
            if (clientDesigns != null) q = q.Where(t => clientDesigns.Contains(t.SolutionGUID ?? ""));
            var all = q.OrderByDescending(t => t.ID).ToList();
            return Reply.Ok(new
            {
                RecordCount = (float)all.Count,
                Images = PageOfItems(all, r.Int("PageIndex", 1), r.Int("PageSize", 10)).Select(t => new
                {
                    CreateDate = t.CompletedOn,
                    ImageGUID = t.ImageGUID ?? "",
                    ImageType = t.ExportImageType,
                    ImageUrl = t.ExportImageUrl,
                    Panourl = t.PanoUrl ?? "",
                    RenderLightPackage = 0,
                    SmallImageUrl = t.ExportSmallImageUrl,
                    ID = t.ID,
                }).ToList(),
            });
        }

        /// <summary>For each finished still render: the resolution IDs of the same scale above its own.</summary>
        object GetValidResolutionForRenderID(Request r)
        {
            int id = r.Int("CustomerID");
            var list = new List<object>();
            foreach (var rid in IntsOf(r.Field("RenderIDs")))
            {
                var t = Store.Get<RenderTask>(RenderTasks, NumKey(rid));
                if (t == null || t.CustomerID != id) continue;
                var own = ResolutionOf(t.ResolutionID);
                var valid = own == null || t.Status != 3 || own.ImageType == 3 || own.ImageType >= 7 ? new List<int>()
                    : AllResolutions(false).Where(x => x.ScaleType == own.ScaleType && x.ImageType != 3 && x.Width * x.Height > own.Width * own.Height)
                        .Select(x => x.ID).ToList();
                list.Add(new { ID = t.ID, ResolutionValid = valid });
            }
            return Reply.Ok(list);
        }

        /// <summary>Renders a finished picture again at a higher resolution of its scale (charged like a new render).</summary>
        object RenderWithNewResolution(Request r)
        {
            int id = r.Int("CustomerID");
            if (id <= 0) return Reply.Fail("Please sign in first.");
            lock (renderGate)
            {
                var source = Store.Get<RenderTask>(RenderTasks, NumKey(r.Int("RenderID")));
                if (source == null || source.CustomerID != id) return Reply.Fail("No render with this ID.");
                if (Advance(source).Status != 3) return Reply.Fail("The render is not finished yet.");
                var own = ResolutionOf(source.ResolutionID);
                var res = ResolutionOf(r.Int("ExportImageResolutionID"));
                if (res == null || own == null || res.ScaleType != own.ScaleType || res.ImageType == 3 || res.ImageType >= 7
                    || res.Width * res.Height <= own.Width * own.Height)
                    return Reply.Fail("This resolution is not an upgrade of the render.");
                var a = RenderAccountOf(id);
                var task = new RenderTask
                {
                    CustomerID = id, SolutionGUID = source.SolutionGUID, RoomGUID = source.RoomGUID, ImageGUID = source.ImageGUID,
                    ExportImageType = res.ImageType, ResolutionID = res.ID, Width = res.Width, Height = res.Height,
                    LoadingImagePath = source.LoadingImagePath, InputJsonLength = source.InputJsonLength, UpdateResolutionRenderID = source.ID,
                };
                string refused = Charge(a, task, res);
                if (refused != null) return Reply.Fail(refused);
                task.ID = Store.NextId("render");
                task.Status = 1;
                task.SubmittedUtcTicks = DateTime.UtcNow.Ticks;
                task.CreatedOn = NowText();
                Store.Put(RenderAccounts, NumKey(id), a);
                Store.Put(RenderTasks, NumKey(task.ID), task);
                return Reply.Ok(new { RenderTaskID = task.ID });
            }
        }

        /// <summary>A web page showing panorama pictures (there is no panorama viewer here: the pictures are shown as they are).</summary>
        string PanoramaPage(string title, IEnumerable<string> imageUrls, string name)
        {
            var sb = new StringBuilder();
            string enc(string s) => System.Net.WebUtility.HtmlEncode(s ?? "");
            sb.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>").Append(enc(title)).Append("</title></head><body><h1>")
              .Append(enc(title)).Append("</h1>");
            foreach (var u in imageUrls) sb.Append("<p><img style=\"max-width:100%\" src=\"").Append(enc(u)).Append("\"></p>");
            sb.Append("</body></html>");
            return Store.SaveFile("panoramas/" + name + ".html", Encoding.UTF8.GetBytes(sb.ToString()));
        }

        /// <summary>The link of one panorama picture of a design.</summary>
        object RenderPanorama(Request r)
        {
            int id = r.Int("CustomerID");
            var d = DesignOf(r.Str("SolutionGUID"));
            if (d == null) return Reply.Fail("No design with this GUID.");
            if (d.CustomerID != id && d.Status != 3) return Reply.Fail("This design is not shared with you.");
            string imageGuid = r.Str("ImageGUID");
            string url = r.Str("ImageURL");
            var img = d.Images.FirstOrDefault(i => i.GUID == imageGuid);
            if (string.IsNullOrEmpty(url)) url = img?.ImageURL;
            if (string.IsNullOrEmpty(url)) return Reply.Fail("The design has no such panorama picture.");
            string page = PanoramaPage((d.Name ?? "") + " panorama", new[] { url }, "pano_" + d.ID + "_" + (string.IsNullOrEmpty(imageGuid) ? "x" : imageGuid));
            var reply = Reply.Ok(page);
            reply["ErrorCode"] = "";
            return reply;
        }

        /// <summary>A whole-house tour page over the chosen panoramas; kept as the design's KrPanoUrl.</summary>
        object GenerateKrPanoNavUrl(Request r)
        {
            int id = r.Int("CustomerID");
            var d = DesignOf(r.Str("SolutionGUID"));
            if (d == null) return Reply.Fail("No design with this GUID.");
            if (d.CustomerID != id) return Reply.Fail("Only the owner may make a tour of this design.");
            var pics = r.Field("PanoImages") as JArray ?? new JArray();
            if (pics.Count == 0) return Reply.Fail("Choose at least one panorama.");
            var urls = new List<string>();
            foreach (var p in pics)
            {
                int rid = p.Value<int?>("CloudRenderID") ?? 0;
                var t = rid > 0 ? Store.Get<RenderTask>(RenderTasks, NumKey(rid)) : null;
                urls.Add(t?.PanoUrl != null && t.CustomerID == id ? t.ExportImageUrl : p.Value<string>("SmallImageUrl"));
            }
            string name = r.Str("PanoNavName");
            d.KrPanoUrl = PanoramaPage(string.IsNullOrEmpty(name) ? (d.Name ?? "") : name, urls.Where(u => !string.IsNullOrEmpty(u)), "tour_" + d.ID);
            Store.Put(DesignsCollection, d.GUID, d);
            return Reply.Ok(d.KrPanoUrl);
        }
    }
}

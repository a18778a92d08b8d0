// Stands in for the maker's web service: quotation orders (save, list, delete), their notes and bank
// accounts, the Excel export of an order (a real .xlsx written here), and the CAD export of a design
// (a minimal real DXF of the drawing data the program sends: walls, dimension lines, openings,
// furniture and room names, with a PDF of the same drawing and a blank picture).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>A saved quotation order (collection "quotationorders", key = its GUID): the posted order plus what the service adds.</summary>
    public sealed class QuotationOrder
    {
        public int ID;
        public string GUID;
        public int CustomerID;
        public string RunningNumber;
        public string CoverImageUrl;
        public string CreatedTime;
        public string UpdatedTime;
        public bool IsSendingFinanceAuditing;
        public bool IsDeleted;
        /// <summary>The order as posted (SaveQuotationOrder2ReqeustData), detail pictures resolved to URLs.</summary>
        public JObject Order;
        public int ExcelID;
        public string ExcelUrl;
        public string ExcelMadeFor;   // UpdatedTime the workbook was made from
    }

    /// <summary>A CAD export of a design (collection "cadexports", key = its DwgID).</summary>
    public sealed class CadExport
    {
        public int ID;
        public int CustomerID;
        public string SolutionGUID;
        public string Email;
        public string Format;
        public string CreatedOn;
        public string DxfUrl;
        public string PdfUrl;
        public string ImageUrl;
        public string SmallImageUrl;
        public int LineCount;
    }

    public sealed partial class Service
    {
        const string QuotationOrders = "quotationorders";
        const string QuotationNotes = "quotationnotes";
        const string CadExports = "cadexports";

        partial void RegisterQuotations()
        {
            Route("/api/AngellService/SaveQuotationOrder2", SaveQuotationOrder2);
            Route("/api/AngellService/GetQuotationOrdere2s", GetQuotationOrders);
            Route("/api/AngellService/DeleteQuotationOrder2", DeleteQuotationOrder);
            Route("/api/AngellService/ExportQuotationOrderToExcelWithID", ExportQuotationOrderToExcel);
            Route("/api/AngellService/GetURLsForExcelGenerated", GetURLsForExcelGenerated);
            Route("/api/AngellService/GetQuotationOrderNoteAndBankInfo", GetQuotationOrderNoteAndBankInfo);
            Route("/api/AngellService/SaveQuotationOrderNoteAndBankInfo", SaveQuotationOrderNoteAndBankInfo);
            Route("/api/AngellService/GetCustomerOrderTemplatePPT", GetCustomerOrderTemplatePPT);
            Route("/api/AngellService/ExportHouseLayoutSolutionToDWGWithID", ExportHouseLayoutSolutionToDWG);
            Route("/api/AngellService/GetURLsForDwgGenerated", GetURLsForDwgGenerated);
            Route("/api/AngellService/GetHouseLayoutSolutionCADImage", GetHouseLayoutSolutionCADImage);
        }

        static JObject WithErrorCode(JObject o) { o["ErrorCode"] = ""; return o; }

        // ---------------------------------------------------------------- quotation orders

        /// <summary>Multipart: the cover picture (CoverImageKey) and product pictures (Details[].ImageKey) as file parts, the order as "dto".</summary>
        object SaveQuotationOrder2(Request r)
        {
            var dto = r.Json;
            if (dto == null) return WithErrorCode(Reply.Fail("The request has no dto part."));
            int customerId = dto.Value<int?>("CustomerID") ?? 0;
            if (customerId <= 0 || AccountOf(customerId) == null) return WithErrorCode(Reply.Fail("Please sign in first."));
            string guid = dto.Value<string>("GUID");
            if (string.IsNullOrWhiteSpace(guid)) return WithErrorCode(Reply.Fail("The order has no GUID."));
            var details = dto["Details"] as JArray ?? new JArray();
            if (details.Count == 0) return WithErrorCode(Reply.Fail("The order has no products."));

            var order = Store.Get<QuotationOrder>(QuotationOrders, guid);
            if (order != null && order.CustomerID != customerId) return WithErrorCode(Reply.Fail("This order belongs to another account."));
            if (order == null)
            {
                int id = Store.NextId("quotation");
                order = new QuotationOrder
                {
                    ID = id, GUID = guid, CustomerID = customerId, CreatedTime = NowText(),
                    RunningNumber = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + id.ToString("D5", CultureInfo.InvariantCulture),
                };
            }
            var copy = (JObject)dto.DeepClone();
            string folder = "quotations/" + order.ID + "/";
            string SaveKeyed(string key)
            {
                var f = UploadedFileByKey(r, key);
                return f == null ? null : Store.SaveFile(folder + key + "_" + DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture) + FileExtensionOf(f, ".jpg"), f.Data);
            }
            string cover = SaveKeyed(dto.Value<string>("CoverImageKey"));
            if (cover != null) order.CoverImageUrl = cover;
            foreach (var d in copy["Details"].OfType<JObject>())
            {
                string url = SaveKeyed(d.Value<string>("ImageKey"));
                if (url != null) d["ProductImageUrl"] = url;
                if (string.IsNullOrEmpty(d.Value<string>("ProductImageUrl")))
                {
                    var p = FindProduct(d.Value<int?>("ProductID") ?? 0);
                    if (p != null) d["ProductImageUrl"] = ProductImage(p, 256, 256);
                }
            }
            order.Order = copy;
            order.IsSendingFinanceAuditing = dto.Value<bool?>("IsSendingFinanceAuditing") ?? false;
            order.IsDeleted = false;
            order.UpdatedTime = NowText() + "." + DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            Store.Put(QuotationOrders, guid, order);
            if (dto.Value<bool?>("AutoExportExcel") == true) MakeExcel(order);
            return WithErrorCode(Reply.Ok(order.ID));
        }

        static double NumberOf(JToken t, string name) => t.Value<double?>(name) ?? 0;

        /// <summary>A detail's line amount: the modified price (else the price) times the count; free lines count 0.</summary>
        static double LineAmount(JObject d)
        {
            if (d.Value<bool?>("IsFree") == true) return 0;
            if (d["FormulaModifiledAmount"] != null && d["FormulaModifiledAmount"].Type != JTokenType.Null) return NumberOf(d, "FormulaModifiledAmount");
            double price = NumberOf(d, "ModifiedPrice") > 0 ? NumberOf(d, "ModifiedPrice") : NumberOf(d, "Price");
            return price * Math.Max(0, d.Value<int?>("ProductCount") ?? 0);
        }

        JObject OrderJson(QuotationOrder o)
        {
            var src = o.Order ?? new JObject();
            var details = (src["Details"] as JArray ?? new JArray()).OfType<JObject>().ToList();
            double total = details.Sum(LineAmount);
            double? final = src.Value<double?>("FinalTotalAmount");
            var cats = details.GroupBy(d => d.Value<int?>("DisplayCategoryID") ?? 0).Select(g =>
            {
                var c = CategoryOf(g.Key);
                return new JObject
                {
                    ["IsFree"] = g.All(d => d.Value<bool?>("IsFree") == true),
                    ["IsFromBuyCar"] = false,
                    ["ID"] = g.Key,
                    ["Name"] = c != null ? CategoryName(c) : (g.First().Value<string>("RoomName") ?? ""),
                    ["TotalProductCount"] = g.Sum(d => d.Value<int?>("ProductCount") ?? 0),
                    ["TotalAmount"] = (decimal)g.Sum(LineAmount),
                    ["Details"] = new JArray(g),
                };
            });
            var j = new JObject
            {
                ["ID"] = o.ID,
                ["CompanyName"] = "",
                ["PriceDiscountDescripiton"] = src.Value<double?>("PriceDiscount") is double pd && pd > 0 && pd < 10 ? pd.ToString("0.#", CultureInfo.InvariantCulture) : "",
                ["OrderAmount"] = final ?? total,
                ["CreatedByCustomerName"] = "",
                ["CoverImageLocalPath"] = "",
                ["RunningNumber"] = o.RunningNumber,
                ["SolutionGUID"] = src.Value<string>("SolutionGUID") ?? "",
                ["IsDeleted"] = o.IsDeleted,
                ["PartnerData"] = src["PartnerData"],
                ["Client"] = src["Client"],
                ["Payment"] = src["Payment"],
                ["Delivery"] = src["Delivery"],
                ["Details"] = new JArray(details),
                ["DisplayCategories"] = new JArray(cats),
                ["Seller"] = new JObject { ["OrderID"] = o.ID, ["Nickname"] = "", ["PartnerCode"] = "", ["CompanyName"] = "", ["DistributorCompanyName"] = "", ["SellerPhoneNumber"] = "", ["CustomizedCompanyName"] = "" },
                ["CustomerID"] = o.CustomerID,
                ["GUID"] = o.GUID,
                ["FormulaTotalAmount"] = src["FormulaTotalAmount"] ?? total,
                ["PriceDiscount"] = src["PriceDiscount"],
                ["FinalTotalAmount"] = final ?? total,
                ["ProductTotalCount"] = details.Sum(d => d.Value<int?>("ProductCount") ?? 0),
                ["CreatedTime"] = o.CreatedTime,
                ["Note"] = src.Value<string>("Note") ?? "",
                ["CoverImageUrl"] = o.CoverImageUrl ?? "",
                ["DepositPercent"] = src.Value<int?>("DepositPercent") ?? 0,
                ["DisplayName"] = src.Value<string>("DisplayName") ?? "",
            };
            return j;
        }

        object GetQuotationOrders(Request r)
        {
            int customerId = r.Int("CustomerID");
            if (customerId <= 0) return WithErrorCode(Reply.Fail("Please sign in first."));
            string client = r.Str("ClientGUID");
            string flag = r.Str("HasSubmitToFinanceAuditingFlag").Trim().ToLowerInvariant();
            IEnumerable<QuotationOrder> q = Store.All<QuotationOrder>(QuotationOrders).Where(o => o.CustomerID == customerId && !o.IsDeleted);
            if (!string.IsNullOrEmpty(client)) q = q.Where(o => o.Order?["Client"]?.Value<string>("GUID") == client);
            if (flag == "1" || flag == "true") q = q.Where(o => o.IsSendingFinanceAuditing);
            else if (flag == "0" || flag == "false") q = q.Where(o => !o.IsSendingFinanceAuditing);
            var all = q.OrderByDescending(o => o.ID).ToList();
            return WithErrorCode(Reply.Ok(new JObject
            {
                ["RecordCount"] = all.Count,
                ["Orders"] = new JArray(PageOfItems(all, r.Int("PageIndex", 1), r.Int("PageSize", 10)).Select(OrderJson)),
            }));
        }

        object DeleteQuotationOrder(Request r)
        {
            var o = Store.Get<QuotationOrder>(QuotationOrders, r.Str("GUID"));
            if (o == null || o.CustomerID != r.Int("CustomerID") || o.IsDeleted) return WithErrorCode(Reply.Fail("No such quotation order."));
            o.IsDeleted = true;
            Store.Put(QuotationOrders, o.GUID, o);
            return WithErrorCode(Reply.Ok());
        }

        object ExportQuotationOrderToExcel(Request r)
        {
            var o = Store.Get<QuotationOrder>(QuotationOrders, r.Str("GUID"));
            if (o == null || o.CustomerID != r.Int("CustomerID") || o.IsDeleted) return WithErrorCode(Reply.Fail("No such quotation order."));
            MakeExcel(o);
            return WithErrorCode(Reply.Ok(o.ExcelID));
        }

        /// <summary>The order's workbook (made now when the order changed since the last one).</summary>
        object GetURLsForExcelGenerated(Request r)
        {
            var o = Store.Get<QuotationOrder>(QuotationOrders, r.Str("QuotationOrderGUID"));
            if (o == null || o.CustomerID != r.Int("CustomerID") || o.IsDeleted) return WithErrorCode(Reply.Fail("No such quotation order."));
            MakeExcel(o);
            string name = o.Order?.Value<string>("DisplayName");
            if (string.IsNullOrEmpty(name)) name = "Quotation " + o.RunningNumber;
            return WithErrorCode(Reply.Ok(new[]
            {
                new
                {
                    ID = o.ExcelID, CompanyID = 0, OrderID = o.ID, TemplateLocalPath = "", ResultFormat = "xlsx", ReceiverEmailAddress = "",
                    ResultLocalPath = "", Status = 3, CreatedBy = o.CustomerID.ToString(CultureInfo.InvariantCulture), CreatedOn = o.CreatedTime,
                    UpdatedBy = o.CustomerID.ToString(CultureInfo.InvariantCulture), UpdatedOn = NowText(), ResultURL = o.ExcelUrl, DisplayName = name,
                },
            }));
        }

        void MakeExcel(QuotationOrder o)
        {
            if (o.ExcelUrl != null && o.ExcelMadeFor == o.UpdatedTime) return;
            var j = OrderJson(o);
            var rows = new List<object[]>
            {
                new object[] { "Quotation", j.Value<string>("DisplayName"), "No.", o.RunningNumber, "Date", o.CreatedTime },
                new object[] { "Client", j["Client"]?.Value<string>("Name") ?? "", "Contact", j["Client"]?.Value<string>("ContactName") ?? "", "Phone", j["Client"]?.Value<string>("ContactPhoneNumber") ?? "" },
                new object[0],
                new object[] { "Room", "Product", "Brand", "Specification", "Material", "Unit", "Count", "Price", "Amount" },
            };
            foreach (var d in (j["Details"] as JArray).OfType<JObject>().OrderBy(d => d.Value<int?>("Sort") ?? 0))
            {
                double price = NumberOf(d, "ModifiedPrice") > 0 ? NumberOf(d, "ModifiedPrice") : NumberOf(d, "Price");
                rows.Add(new object[]
                {
                    d.Value<string>("RoomName") ?? "", d.Value<string>("ProductName") ?? "", d.Value<string>("BrandName") ?? "",
                    d.Value<string>("ProductSpecification") ?? "", d.Value<string>("ProductMaterialDescription") ?? "", d.Value<string>("ProductUnit") ?? "",
                    d.Value<int?>("ProductCount") ?? 0, price, LineAmount(d),
                });
            }
            rows.Add(new object[0]);
            rows.Add(new object[] { "", "", "", "", "", "", "Total", j.Value<int>("ProductTotalCount"), j.Value<double>("FinalTotalAmount") });
            if (!string.IsNullOrEmpty(j.Value<string>("Note"))) rows.Add(new object[] { "Note", j.Value<string>("Note") });
            if (o.ExcelID == 0) o.ExcelID = Store.NextId("excel");
            o.ExcelUrl = Store.SaveFile("quotations/" + o.ID + "/quotation_" + o.RunningNumber + "_" + DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture) + ".xlsx", Xlsx(rows));
            o.ExcelMadeFor = o.UpdatedTime;
            Store.Put(QuotationOrders, o.GUID, o);
        }

        // ---------------------------------------------------------------- a minimal .xlsx (stored ZIP of SpreadsheetML parts)

        static byte[] Xlsx(List<object[]> rows)
        {
            string Col(int i) { string s = ""; i++; while (i > 0) { int m = (i - 1) % 26; s = (char)('A' + m) + s; i = (i - 1) / 26; } return s; }
            var sheet = new StringBuilder();
            sheet.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>")
                 .Append("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            for (int y = 0; y < rows.Count; y++)
            {
                sheet.Append("<row r=\"").Append(y + 1).Append("\">");
                for (int x = 0; x < rows[y].Length; x++)
                {
                    var v = rows[y][x];
                    string cell = Col(x) + (y + 1);
                    if (v is int || v is double || v is long || v is decimal)
                        sheet.Append("<c r=\"").Append(cell).Append("\"><v>").Append(Convert.ToString(v, CultureInfo.InvariantCulture)).Append("</v></c>");
                    else
                        sheet.Append("<c r=\"").Append(cell).Append("\" t=\"inlineStr\"><is><t>").Append(SecurityElement.Escape(Convert.ToString(v, CultureInfo.InvariantCulture) ?? "")).Append("</t></is></c>");
                }
                sheet.Append("</row>");
            }
            sheet.Append("</sheetData></worksheet>");
            var parts = new List<(string, string)>
            {
                ("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>"),
                ("_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>"),
                ("xl/workbook.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Quotation\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>"),
                ("xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>"),
                ("xl/worksheets/sheet1.xml", sheet.ToString()),
            };
            return StoredZip(parts.Select(p => (p.Item1, Encoding.UTF8.GetBytes(p.Item2))));
        }

        /// <summary>A ZIP archive whose entries are stored (not compressed).</summary>
        static byte[] StoredZip(IEnumerable<(string name, byte[] data)> entries)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            var central = new MemoryStream();
            var cw = new BinaryWriter(central);
            int count = 0;
            foreach (var (name, data) in entries)
            {
                var nb = Encoding.UTF8.GetBytes(name);
                uint crc = Png.Crc32(data, 0, data.Length);
                int offset = (int)ms.Position;
                bw.Write(0x04034b50u); bw.Write((ushort)20); bw.Write((ushort)0x0800); bw.Write((ushort)0); bw.Write((ushort)0); bw.Write((ushort)0x21);
                bw.Write(crc); bw.Write(data.Length); bw.Write(data.Length); bw.Write((ushort)nb.Length); bw.Write((ushort)0);
                bw.Write(nb); bw.Write(data);
                cw.Write(0x02014b50u); cw.Write((ushort)20); cw.Write((ushort)20); cw.Write((ushort)0x0800); cw.Write((ushort)0); cw.Write((ushort)0); cw.Write((ushort)0x21);
                cw.Write(crc); cw.Write(data.Length); cw.Write(data.Length); cw.Write((ushort)nb.Length); cw.Write((ushort)0); cw.Write((ushort)0);
                cw.Write((ushort)0); cw.Write((ushort)0); cw.Write(0u); cw.Write(offset); cw.Write(nb);
                count++;
            }
            int cdOffset = (int)ms.Position;
            var cd = central.ToArray();
            bw.Write(cd);
            bw.Write(0x06054b50u); bw.Write((ushort)0); bw.Write((ushort)0); bw.Write((ushort)count); bw.Write((ushort)count);
            bw.Write(cd.Length); bw.Write(cdOffset); bw.Write((ushort)0);
            bw.Flush();
            return ms.ToArray();
        }

        // ---------------------------------------------------------------- notes and bank accounts

        object GetQuotationOrderNoteAndBankInfo(Request r)
        {
            int customerId = r.Int("CustomerID");
            if (customerId <= 0) return Reply.Fail("Please sign in first.");
            var o = Store.Get<JObject>(QuotationNotes, NumKey(customerId));
            return Reply.Ok(new JObject { ["Notes"] = o?["Notes"] ?? new JArray(), ["Banks"] = o?["Banks"] ?? new JArray() });
        }

        object SaveQuotationOrderNoteAndBankInfo(Request r)
        {
            int customerId = r.Int("CustomerID");
            if (customerId <= 0) return WithErrorCode(Reply.Fail("Please sign in first."));
            var notes = new JArray((r.Field("Notes") as JArray ?? new JArray()).Select(t => t.ToString()).Where(s => s.Trim().Length > 0));
            var banks = new JArray((r.Field("Banks") as JArray ?? new JArray()).OfType<JObject>()
                .Where(b => !string.IsNullOrWhiteSpace(b.Value<string>("BankAccountNumber")) || !string.IsNullOrWhiteSpace(b.Value<string>("BankName"))));
            Store.Put(QuotationNotes, NumKey(customerId), new JObject { ["Notes"] = notes, ["Banks"] = banks, ["UpdateCompany"] = r.Bool("UpdateCompany"), ["UpdatedOn"] = NowText() });
            return WithErrorCode(Reply.Ok());
        }

        /// <summary>The customer's own PPT template: none is uploaded through this program, so the URL is empty.</summary>
        object GetCustomerOrderTemplatePPT(Request r)
        {
            return Reply.Ok(new { DownLoadUrl = "", InsertPage = 0 });
        }

        // ---------------------------------------------------------------- CAD export

        /// <summary>
        /// Takes the drawing data of the design (SolutionJsonContent: the program's CAD_ExporttData) and
        /// draws its lists as a DXF, the same drawing as a one-page PDF, and a blank picture; replies the DwgID.
        /// </summary>
        object ExportHouseLayoutSolutionToDWG(Request r)
        {
            int customerId = r.Int("CustomerID");
            if (customerId <= 0) return Reply.Fail("Please sign in first.");
            string guid = r.Str("SolutionGUID");
            var design = DesignOf(guid);
            if (design != null && design.CustomerID != customerId && design.Status != 3) return Reply.Fail("This design is not shared with you.");
            JObject cad;
            try { cad = JObject.Parse((r.Str("SolutionJsonContent") ?? "").Replace("NaN.0", "0").Replace("-Infinity.0", "0")); }
            catch (Exception) { return Reply.Fail("The design drawing could not be read."); }
            var (lines, labels, wallLines) = DrawingOf(cad);
            if (wallLines == 0) return Reply.Fail("The design has no walls to export.");
            var x = new CadExport
            {
                ID = Store.NextId("cadexport"), CustomerID = customerId, SolutionGUID = guid, Email = r.Str("EmailAddress"),
                Format = r.Str("Format"), CreatedOn = NowText(), LineCount = wallLines,
            };
            string folder = "cad/" + x.ID + "/";
            x.DxfUrl = Store.SaveFile(folder + "plan_" + x.ID + ".dxf", Encoding.ASCII.GetBytes(Dxf(lines, labels, cad.Value<bool?>("WallAllethicMap") ?? false)));
            x.PdfUrl = Store.SaveFile(folder + "plan_" + x.ID + ".pdf", Pdf(lines, labels));
            x.ImageUrl = BlankImageUrl(1600, 1131);
            x.SmallImageUrl = BlankImageUrl(400, 283);
            Store.Put(CadExports, NumKey(x.ID), x);
            return Reply.Ok(x.ID);
        }

        /// <summary>
        /// The drawing's lines by layer: WALL (WallLineList), DIM (every list of CommentsLineList, with its
        /// length as text at its centre), OPENING (DoorWinHoleList, start to end), FURNITURE (each product's
        /// footprint from its two axis lines); ROOMTEXT labels (RoominfoList names); and the wall line count.
        /// </summary>
        static (List<(string layer, double x1, double y1, double x2, double y2)>, List<(string layer, double x, double y, string text)>, int) DrawingOf(JObject cad)
        {
            var lines = new List<(string, double, double, double, double)>();
            var labels = new List<(string, double, double, string)>();
            double D(JToken t, string k) => t.Value<double?>(k) ?? 0;
            foreach (var l in (cad["WallLineList"] as JArray ?? new JArray()).OfType<JObject>())
                lines.Add(("WALL", D(l, "StartPointX"), D(l, "StartPointY"), D(l, "EndPointX"), D(l, "EndPointY")));
            int walls = lines.Count;
            foreach (var key in (cad["CommentsLineList"] as JObject ?? new JObject()).Properties())
                foreach (var l in (key.Value as JArray ?? new JArray()).OfType<JObject>())
                {
                    double x1 = D(l, "StartPointX"), y1 = D(l, "StartPointY"), x2 = D(l, "EndPointX"), y2 = D(l, "EndPointY");
                    lines.Add(("DIM", x1, y1, x2, y2));
                    labels.Add(("DIM", D(l, "CenterPointX"), D(l, "CenterPointY"), Fmt(Math.Round(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1))))));
                }
            foreach (var o in (cad["DoorWinHoleList"] as JArray ?? new JArray()).OfType<JObject>())
                lines.Add(("OPENING", D(o, "StartPointX"), D(o, "StartPointY"), D(o, "EndPointX"), D(o, "EndPointY")));
            foreach (var p in (cad["ProductsList"] as JArray ?? new JArray()).OfType<JObject>())
            {
                // corners: centre ± half the length axis (line 1) ± half the width axis (line 2)
                double cx = D(p, "PointX"), cy = D(p, "PointY");
                double ux = (D(p, "Line1EndX") - D(p, "Line1BeginX")) / 2, uy = (D(p, "Line1EndY") - D(p, "Line1BeginY")) / 2;
                double vx = (D(p, "Line2EndX") - D(p, "Line2BeginX")) / 2, vy = (D(p, "Line2EndY") - D(p, "Line2BeginY")) / 2;
                var c = new[] { (cx - ux - vx, cy - uy - vy), (cx + ux - vx, cy + uy - vy), (cx + ux + vx, cy + uy + vy), (cx - ux + vx, cy - uy + vy) };
                for (int i = 0; i < 4; i++) lines.Add(("FURNITURE", c[i].Item1, c[i].Item2, c[(i + 1) % 4].Item1, c[(i + 1) % 4].Item2));
            }
            foreach (var room in (cad["RoominfoList"] as JArray ?? new JArray()).OfType<JObject>())
                labels.Add(("ROOMTEXT", D(room, "PointX"), D(room, "PointY"), room.Value<string>("Name") ?? ""));
            return (lines, labels, walls);
        }

        static string Fmt(double v) => v.ToString("0.######", CultureInfo.InvariantCulture);

        static readonly string[] Layers = { "WALL", "DIM", "OPENING", "FURNITURE", "ROOMTEXT" };

        /// <summary>An AutoCAD R12 DXF: LINE and TEXT entities on their layers (walls grey when drawn transparent).</summary>
        static string Dxf(List<(string layer, double x1, double y1, double x2, double y2)> lines, List<(string layer, double x, double y, string text)> labels, bool wallsTransparent)
        {
            var sb = new StringBuilder();
            void G(int code, string value) => sb.Append(code).Append("\r\n").Append(value).Append("\r\n");
            double minX = lines.Min(l => Math.Min(l.x1, l.x2)), minY = lines.Min(l => Math.Min(l.y1, l.y2));
            double maxX = lines.Max(l => Math.Max(l.x1, l.x2)), maxY = lines.Max(l => Math.Max(l.y1, l.y2));
            double textHeight = Math.Max(maxX - minX, maxY - minY) / 60.0;
            if (textHeight <= 0) textHeight = 1;
            G(0, "SECTION"); G(2, "HEADER");
            G(9, "$ACADVER"); G(1, "AC1009");
            G(9, "$EXTMIN"); G(10, Fmt(minX)); G(20, Fmt(minY)); G(30, "0");
            G(9, "$EXTMAX"); G(10, Fmt(maxX)); G(20, Fmt(maxY)); G(30, "0");
            G(0, "ENDSEC");
            G(0, "SECTION"); G(2, "TABLES");
            G(0, "TABLE"); G(2, "LAYER"); G(70, Layers.Length.ToString(CultureInfo.InvariantCulture));
            for (int i = 0; i < Layers.Length; i++)
            {
                G(0, "LAYER"); G(2, Layers[i]); G(70, "0"); G(62, i == 0 ? (wallsTransparent ? "8" : "7") : (i + 1).ToString(CultureInfo.InvariantCulture)); G(6, "CONTINUOUS");
            }
            G(0, "ENDTAB");
            G(0, "ENDSEC");
            G(0, "SECTION"); G(2, "ENTITIES");
            foreach (var l in lines)
            {
                G(0, "LINE"); G(8, l.layer);
                G(10, Fmt(l.x1)); G(20, Fmt(l.y1)); G(30, "0");
                G(11, Fmt(l.x2)); G(21, Fmt(l.y2)); G(31, "0");
            }
            foreach (var t in labels)
            {
                G(0, "TEXT"); G(8, t.layer);
                G(10, Fmt(t.x)); G(20, Fmt(t.y)); G(30, "0"); G(40, Fmt(textHeight));
                G(1, AsciiOnly(t.text));
            }
            G(0, "ENDSEC");
            G(0, "EOF");
            return sb.ToString();
        }

        /// <summary>R12 DXF text is 8-bit; other characters are written as \U+XXXX, the DXF escape.</summary>
        static string AsciiOnly(string s)
        {
            var sb = new StringBuilder();
            foreach (var c in s ?? "") sb.Append(c < 128 && c >= 32 ? c.ToString() : "\\U+" + ((int)c).ToString("X4", CultureInfo.InvariantCulture));
            return sb.ToString();
        }

        /// <summary>A one-page PDF (A4 landscape) with the drawing's lines fitted to the page and its texts.</summary>
        static byte[] Pdf(List<(string layer, double x1, double y1, double x2, double y2)> lines, List<(string layer, double x, double y, string text)> labels)
        {
            const double W = 842, H = 595, M = 36;
            double minX = lines.Min(l => Math.Min(l.x1, l.x2)), minY = lines.Min(l => Math.Min(l.y1, l.y2));
            double maxX = lines.Max(l => Math.Max(l.x1, l.x2)), maxY = lines.Max(l => Math.Max(l.y1, l.y2));
            double s = Math.Min((W - 2 * M) / Math.Max(1e-9, maxX - minX), (H - 2 * M) / Math.Max(1e-9, maxY - minY));
            string P(double x, double y) => Fmt(M + (x - minX) * s) + " " + Fmt(M + (y - minY) * s);
            var content = new StringBuilder("1 w 0 G\n");
            foreach (var l in lines) content.Append(P(l.x1, l.y1)).Append(" m ").Append(P(l.x2, l.y2)).Append(" l S\n");
            foreach (var t in labels)
            {
                var text = new string(AsciiOnly(t.text).Select(c => c == '(' || c == ')' || c == '\\' ? ' ' : c).ToArray());
                content.Append("BT /F1 9 Tf ").Append(P(t.x, t.y)).Append(" Td (").Append(text).Append(") Tj ET\n");
            }
            var body = content.ToString();
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Fmt(W) + " " + Fmt(H) + "] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + Encoding.ASCII.GetByteCount(body) + " >>\nstream\n" + body + "endstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = Encoding.ASCII.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var o in offsets) pdf.Append(o.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        object GetURLsForDwgGenerated(Request r)
        {
            int customerId = r.Int("CustomerID");
            var x = Store.Get<CadExport>(CadExports, NumKey(r.Int("DwgID")));
            if (x == null || x.CustomerID != customerId) return Reply.Fail("No CAD export with this ID.");
            return Reply.Ok(new[]
            {
                new { CustomerID = x.CustomerID, DwgID = x.ID, SmallImageDownloadURL = x.SmallImageUrl, ImageDownloadURL = x.ImageUrl, DwgDownloadURL = x.DxfUrl, PDFDownloadURL = x.PdfUrl },
            });
        }

        object GetHouseLayoutSolutionCADImage(Request r)
        {
            int customerId = r.Int("CustomerID");
            var list = new List<object>();
            foreach (var id in IntsOf(r.Field("ExportDWGIDs")))
            {
                var x = Store.Get<CadExport>(CadExports, NumKey(id));
                if (x == null || x.CustomerID != customerId) continue;
                list.Add(new { ID = x.ID, status = 3, ExportImageUrl = x.ImageUrl, ExportSmallImageUrl = x.SmallImageUrl, CreatedOn = x.CreatedOn });
            }
            return Reply.Ok(list);
        }
    }
}

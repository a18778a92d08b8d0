using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Writes a quotation (ExportData, as QuotationOrderPanel and CustomDetailsPanel build it) to a PDF
/// file at the path the user chose in SelectPicturePanel.SavePdf. The document lists the order
/// header, the products grouped as in dicProducts, the totals, notes and bank details, as text on
/// A4 pages. Text uses the standard Chinese font STSong-Light (UniGB-UCS2-H), which PDF readers
/// supply, so Chinese names show without embedding a font.
/// </summary>
public class GeneratingPdf
{
    private static GeneratingPdf _instance;

    public static GeneratingPdf Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GeneratingPdf();
            }
            return _instance;
        }
    }

    const float PageWidth = 595f;
    const float PageHeight = 842f;
    const float Margin = 40f;
    const float LineHeight = 16f;

    /// <summary>Writes the quotation to path (overwriting it); failures are logged.</summary>
    public void Open(ExportData data, string path)
    {
        if (data == null || string.IsNullOrEmpty(path))
        {
            return;
        }
        try
        {
            File.WriteAllBytes(path, BuildPdf(BuildLines(data)));
        }
        catch (Exception ex)
        {
            Debug.LogError("GeneratingPdf: " + ex.Message);
        }
    }

    struct Line
    {
        public string text;
        public float size;
        public float indent;
    }

    static void Add(List<Line> lines, string text, float size = 10f, float indent = 0f)
    {
        lines.Add(new Line { text = text ?? "", size = size, indent = indent });
    }

    static List<Line> BuildLines(ExportData data)
    {
        List<Line> lines = new List<Line>();
        Add(lines, data.displayName, 16f);
        Add(lines, "");
        Add(lines, MultilingualController.GetLocalizationStringByKey("公司名称") + ": " + data.companyName);
        Add(lines, MultilingualController.GetLocalizationStringByKey("用户名称") + ": " + data.userName + "  " + data.userPhone);
        Add(lines, MultilingualController.GetLocalizationStringByKey("客户名称") + ": " + data.clientName + "  " + data.clientContanctName + "  " + data.clientPhone);
        Add(lines, "");
        if (data.dicProducts != null)
        {
            foreach (KeyValuePair<string, List<TempNode>> group in data.dicProducts)
            {
                if (group.Value == null || group.Value.Count == 0)
                {
                    continue;
                }
                // The key is the room's name plus an index that keeps rooms of one name apart.
                Add(lines, group.Value[0].RoomName, 12f);
                foreach (TempNode node in group.Value)
                {
                    if (node == null)
                    {
                        continue;
                    }
                    string price = !string.IsNullOrEmpty(node.modifyPrice) ? node.modifyPrice : node.Price;
                    Add(lines, string.Format("{0}  {1}  {2} {3}  x {4}  {5}", node.Name, node.Size, price, node.Unit, node.Number, node.Count), 10f, 12f);
                    if (!string.IsNullOrEmpty(node.Description))
                    {
                        Add(lines, node.Description, 9f, 24f);
                    }
                }
                Add(lines, "");
            }
        }
        // As both callers fill it: totalCount is the total with the discount (dis) applied,
        // disCount the deposit and remindCount the balance of that total.
        if (!string.IsNullOrEmpty(data.dis))
        {
            Add(lines, MultilingualController.GetLocalizationStringByKey("折扣") + ": " + data.dis, 11f);
        }
        Add(lines, MultilingualController.GetLocalizationStringByKey("合计") + ": " + data.totalCount, 12f);
        if (data.DepositPercent > 0)
        {
            Add(lines, MultilingualController.GetLocalizationStringByKey("定金比例") + ": " + data.DepositPercent + "%  " + data.disCount, 11f);
            Add(lines, MultilingualController.GetLocalizationStringByKey("尾款") + ": " + data.remindCount, 11f);
        }
        if (data.Notes != null && data.Notes.Count > 0)
        {
            Add(lines, "");
            Add(lines, MultilingualController.GetLocalizationStringByKey("订单说明"), 12f);
            foreach (string note in data.Notes)
            {
                Add(lines, note, 10f, 12f);
            }
        }
        if (data.Banks != null && data.Banks.Count > 0)
        {
            Add(lines, "");
            Add(lines, MultilingualController.GetLocalizationStringByKey("银行信息"), 12f);
            foreach (OrderNoteAndBankInfoBanks bank in data.Banks)
            {
                if (bank == null)
                {
                    continue;
                }
                Add(lines, bank.CustomerName + "  " + bank.BankName + " " + bank.BankBranchName, 10f, 12f);
                Add(lines, bank.BankAccountNumber + "  " + bank.BankNote, 10f, 12f);
            }
        }
        return lines;
    }

    /// <summary>Text as a PDF hex string of UCS-2 big-endian code units.</summary>
    static string Hex(string text)
    {
        StringBuilder sb = new StringBuilder("<");
        foreach (char c in text)
        {
            sb.Append(((int)c).ToString("X4"));
        }
        sb.Append(">");
        return sb.ToString();
    }

    static byte[] BuildPdf(List<Line> lines)
    {
        // Lines are laid out top to bottom; a page break comes when the next line would cross the
        // bottom margin.
        List<StringBuilder> pages = new List<StringBuilder>();
        StringBuilder page = null;
        float y = 0f;
        foreach (Line line in lines)
        {
            float step = Math.Max(LineHeight, line.size + 6f);
            if (page == null || y - step < Margin)
            {
                page = new StringBuilder();
                pages.Add(page);
                y = PageHeight - Margin;
            }
            y -= step;
            if (line.text.Length > 0)
            {
                page.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
                    "BT /F1 {0:0.##} Tf {1:0.##} {2:0.##} Td {3} Tj ET\n", line.size, Margin + line.indent, y, Hex(line.text));
            }
        }
        if (pages.Count == 0)
        {
            pages.Add(new StringBuilder());
        }

        // Objects: 1 catalog, 2 pages, 3 font, 4 CID font, then a page and its content per page.
        List<string> objects = new List<string>();
        StringBuilder kids = new StringBuilder();
        for (int i = 0; i < pages.Count; i++)
        {
            kids.AppendFormat("{0} 0 R ", 5 + i * 2);
        }
        objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
        objects.Add(string.Format("<< /Type /Pages /Kids [{0}] /Count {1} >>", kids.ToString().Trim(), pages.Count));
        objects.Add("<< /Type /Font /Subtype /Type0 /BaseFont /STSong-Light /Encoding /UniGB-UCS2-H /DescendantFonts [4 0 R] >>");
        objects.Add("<< /Type /Font /Subtype /CIDFontType0 /BaseFont /STSong-Light /CIDSystemInfo << /Registry (Adobe) /Ordering (GB1) /Supplement 2 >> /FontDescriptor << /Type /FontDescriptor /FontName /STSong-Light /Flags 6 /FontBBox [-25 -254 1000 880] /ItalicAngle 0 /Ascent 880 /Descent -120 /CapHeight 880 /StemV 93 >> >>");
        for (int i = 0; i < pages.Count; i++)
        {
            objects.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << /Font << /F1 3 0 R >> >> /Contents {2} 0 R >>",
                PageWidth, PageHeight, 6 + i * 2));
            string content = pages[i].ToString();
            objects.Add(string.Format("<< /Length {0} >>\nstream\n{1}endstream", Encoding.ASCII.GetByteCount(content), content));
        }

        MemoryStream ms = new MemoryStream();
        List<long> offsets = new List<long>();
        Write(ms, "%PDF-1.4\n");
        for (int i = 0; i < objects.Count; i++)
        {
            offsets.Add(ms.Position);
            Write(ms, string.Format("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]));
        }
        long xref = ms.Position;
        StringBuilder table = new StringBuilder();
        table.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objects.Count + 1);
        foreach (long offset in offsets)
        {
            table.AppendFormat("{0:D10} 00000 n \n", offset);
        }
        table.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Count + 1, xref);
        Write(ms, table.ToString());
        return ms.ToArray();
    }

    static void Write(Stream s, string text)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        s.Write(bytes, 0, bytes.Length);
    }
}

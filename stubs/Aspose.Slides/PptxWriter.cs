// Stand-in part of Aspose.Slides' Presentation.Write: writes the deck as a PowerPoint Open XML package
// (.pptx) with DocumentFormat.OpenXml: one slide master, one blank layout and a theme, then a slide
// part per slide with its rectangles (text boxes) and pictures.
using System;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Aspose.Slides
{
    /// <summary>
    /// Builds the package in a fixed order: a theme and one blank layout are fed in as literal XML
    /// under a single slide master. Each slide part then links to that layout and gets a shape
    /// tree, in which a shape with a picture id becomes a picture and every other shape becomes a
    /// rectangle. The presentation part is saved last, with the slide list and a slide size
    /// converted from master units to EMU. Unlike Aspose.Slides, which keeps each shape's own type,
    /// fill, line and font formatting, this stub writes only unfilled rectangles and pictures, with
    /// black text and either a 0.75-point black outline or none.
    /// </summary>
    internal static class PptxWriter
    {
        // English Metric Units per master unit (914400 per inch, 576 master units per inch).
        const double EmuPerUnit = 914400.0 / Presentation.UnitsPerInch;

        static long Emu(int units) { return (long)Math.Round(units * EmuPerUnit); }

        public static void Write(Presentation pres, string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentException("No file name.", "fileName");
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
                Write(pres, fs);
        }

        public static void Write(Presentation pres, Stream stream)
        {
            using (var doc = PresentationDocument.Create(stream, PresentationDocumentType.Presentation))
            {
                var presPart = doc.AddPresentationPart();
                var masterPart = presPart.AddNewPart<SlideMasterPart>("rId1");
                var themePart = masterPart.AddNewPart<ThemePart>("rId5");
                Feed(themePart, ThemeXml);
                var layoutPart = masterPart.AddNewPart<SlideLayoutPart>("rId1");
                Feed(layoutPart, LayoutXml);
                layoutPart.AddPart(masterPart, "rId1");
                Feed(masterPart, MasterXml);
                presPart.AddPart(themePart, "rId2");

                var slideIds = new P.SlideIdList();
                uint nextSlideId = 256;
                int rel = 10;
                foreach (var slide in pres.Slides)
                {
                    var slidePart = presPart.AddNewPart<SlidePart>("rId" + rel++);
                    slidePart.AddPart(layoutPart, "rId1");
                    slidePart.Slide = BuildSlide(pres, slide, slidePart);
                    slideIds.Append(new P.SlideId { Id = nextSlideId++, RelationshipId = presPart.GetIdOfPart(slidePart) });
                }

                presPart.Presentation = new P.Presentation(
                    new P.SlideMasterIdList(new P.SlideMasterId { Id = 2147483648U, RelationshipId = "rId1" }),
                    slideIds,
                    new P.SlideSize { Cx = (Int32Value)(int)Emu(pres.SlideSize.Width), Cy = (Int32Value)(int)Emu(pres.SlideSize.Height) },
                    new P.NotesSize { Cx = 6858000L, Cy = 9144000L },
                    new P.DefaultTextStyle());
                presPart.Presentation.Save();
            }
        }

        static void Feed(OpenXmlPart part, string xml)
        {
            using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
                part.FeedData(ms);
        }

        static P.Slide BuildSlide(Presentation pres, Slide slide, SlidePart slidePart)
        {
            var tree = new P.ShapeTree(
                new P.NonVisualGroupShapeProperties(
                    new P.NonVisualDrawingProperties { Id = 1U, Name = "" },
                    new P.NonVisualGroupShapeDrawingProperties(),
                    new P.ApplicationNonVisualDrawingProperties()),
                new P.GroupShapeProperties(new A.TransformGroup(
                    new A.Offset { X = 0L, Y = 0L }, new A.Extents { Cx = 0L, Cy = 0L },
                    new A.ChildOffset { X = 0L, Y = 0L }, new A.ChildExtents { Cx = 0L, Cy = 0L })));
            uint id = 2;
            foreach (var shape in slide.Shapes)
            {
                if (shape.PictureId > 0) tree.Append(BuildPicture(pres, shape, slidePart, id));
                else tree.Append(BuildRectangle(shape, id));
                id++;
            }
            var result = new P.Slide(
                new P.CommonSlideData(tree),
                new P.ColorMapOverride(new A.MasterColorMapping()));
            result.AddNamespaceDeclaration("a", NsA);
            result.AddNamespaceDeclaration("r", NsR);
            result.AddNamespaceDeclaration("p", NsP);
            return result;
        }

        static A.Transform2D Xfrm(Shape s)
        {
            return new A.Transform2D(
                new A.Offset { X = Emu(s.X), Y = Emu(s.Y) },
                new A.Extents { Cx = Emu(Math.Max(0, s.Width)), Cy = Emu(Math.Max(0, s.Height)) });
        }

        static A.Outline Outline(Shape s)
        {
            if (!s.LineFormat.ShowLines) return new A.Outline(new A.NoFill());
            return new A.Outline(new A.SolidFill(new A.RgbColorModelHex { Val = "000000" })) { Width = 9525 };
        }

        static P.Shape BuildRectangle(Shape s, uint id)
        {
            var tf = s.TextFrame;
            var body = new P.TextBody(
                new A.BodyProperties
                {
                    Wrap = tf != null ? A.TextWrappingValues.None : A.TextWrappingValues.Square,
                    LeftInset = (Int32Value)(int)Emu(TextFrame.InsetX), RightInset = (Int32Value)(int)Emu(TextFrame.InsetX),
                    TopInset = (Int32Value)(int)Emu(TextFrame.InsetY), BottomInset = (Int32Value)(int)Emu(TextFrame.InsetY),
                    Anchor = A.TextAnchoringTypeValues.Center
                },
                new A.ListStyle());
            if (tf != null)
            {
                var size = (Int32Value)(int)Math.Round(tf.FontHeight * 100);
                body.Append(new A.Paragraph(
                    new A.Run(
                        new A.RunProperties(new A.SolidFill(new A.RgbColorModelHex { Val = "000000" })) { Language = "zh-CN", FontSize = size },
                        new A.Text(tf.Text)),
                    new A.EndParagraphRunProperties { Language = "zh-CN", FontSize = size }));
            }
            else
            {
                body.Append(new A.Paragraph(new A.EndParagraphRunProperties { Language = "en-US" }));
            }
            return new P.Shape(
                new P.NonVisualShapeProperties(
                    new P.NonVisualDrawingProperties { Id = id, Name = (tf != null ? "TextBox " : "Rectangle ") + id },
                    new P.NonVisualShapeDrawingProperties(),
                    new P.ApplicationNonVisualDrawingProperties()),
                new P.ShapeProperties(
                    Xfrm(s),
                    new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle },
                    new A.NoFill(),
                    Outline(s)),
                body);
        }

        static P.Picture BuildPicture(Presentation pres, Shape s, SlidePart slidePart, uint id)
        {
            var picture = pres.Pictures.Get(s.PictureId);
            var imagePart = slidePart.AddImagePart(picture.ContentType == "image/png" ? ImagePartType.Png : ImagePartType.Jpeg);
            using (var ms = new MemoryStream(picture.Data)) imagePart.FeedData(ms);
            return new P.Picture(
                new P.NonVisualPictureProperties(
                    new P.NonVisualDrawingProperties { Id = id, Name = "Picture " + id },
                    new P.NonVisualPictureDrawingProperties(new A.PictureLocks { NoChangeAspect = true }),
                    new P.ApplicationNonVisualDrawingProperties()),
                new P.BlipFill(
                    new A.Blip { Embed = slidePart.GetIdOfPart(imagePart) },
                    new A.Stretch(new A.FillRectangle())),
                new P.ShapeProperties(
                    Xfrm(s),
                    new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle },
                    Outline(s)));
        }

        const string NsA = "http://schemas.openxmlformats.org/drawingml/2006/main";
        const string NsR = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        const string NsP = "http://schemas.openxmlformats.org/presentationml/2006/main";

        const string EmptyTree =
            "<p:cSld><p:spTree><p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr>" +
            "<p:grpSpPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"0\" cy=\"0\"/><a:chOff x=\"0\" y=\"0\"/><a:chExt cx=\"0\" cy=\"0\"/></a:xfrm></p:grpSpPr>" +
            "</p:spTree></p:cSld>";

        const string MasterXml =
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
            "<p:sldMaster xmlns:a=\"" + NsA + "\" xmlns:r=\"" + NsR + "\" xmlns:p=\"" + NsP + "\">" +
            EmptyTree +
            "<p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" " +
            "accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>" +
            "<p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"rId1\"/></p:sldLayoutIdLst>" +
            "</p:sldMaster>";

        static readonly string LayoutXml =
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
            "<p:sldLayout xmlns:a=\"" + NsA + "\" xmlns:r=\"" + NsR + "\" xmlns:p=\"" + NsP + "\" type=\"blank\" preserve=\"1\">" +
            "<p:cSld name=\"Blank\">" + EmptyTree.Substring("<p:cSld>".Length) +
            "<p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr>" +
            "</p:sldLayout>";

        static string Solid(string c) { return "<a:solidFill><a:schemeClr val=\"" + c + "\"/></a:solidFill>"; }

        static readonly string ThemeXml =
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
            "<a:theme xmlns:a=\"" + NsA + "\" name=\"Plain\"><a:themeElements>" +
            "<a:clrScheme name=\"Plain\">" +
            "<a:dk1><a:srgbClr val=\"000000\"/></a:dk1><a:lt1><a:srgbClr val=\"FFFFFF\"/></a:lt1>" +
            "<a:dk2><a:srgbClr val=\"44546A\"/></a:dk2><a:lt2><a:srgbClr val=\"E7E6E6\"/></a:lt2>" +
            "<a:accent1><a:srgbClr val=\"4472C4\"/></a:accent1><a:accent2><a:srgbClr val=\"ED7D31\"/></a:accent2>" +
            "<a:accent3><a:srgbClr val=\"A5A5A5\"/></a:accent3><a:accent4><a:srgbClr val=\"FFC000\"/></a:accent4>" +
            "<a:accent5><a:srgbClr val=\"5B9BD5\"/></a:accent5><a:accent6><a:srgbClr val=\"70AD47\"/></a:accent6>" +
            "<a:hlink><a:srgbClr val=\"0563C1\"/></a:hlink><a:folHlink><a:srgbClr val=\"954F72\"/></a:folHlink>" +
            "</a:clrScheme>" +
            "<a:fontScheme name=\"Plain\">" +
            "<a:majorFont><a:latin typeface=\"Arial\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:majorFont>" +
            "<a:minorFont><a:latin typeface=\"Arial\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:minorFont>" +
            "</a:fontScheme>" +
            "<a:fmtScheme name=\"Plain\">" +
            "<a:fillStyleLst>" + Solid("phClr") + Solid("phClr") + Solid("phClr") + "</a:fillStyleLst>" +
            "<a:lnStyleLst>" +
            "<a:ln w=\"6350\">" + Solid("phClr") + "</a:ln><a:ln w=\"12700\">" + Solid("phClr") + "</a:ln><a:ln w=\"19050\">" + Solid("phClr") + "</a:ln>" +
            "</a:lnStyleLst>" +
            "<a:effectStyleLst><a:effectStyle><a:effectLst/></a:effectStyle><a:effectStyle><a:effectLst/></a:effectStyle><a:effectStyle><a:effectLst/></a:effectStyle></a:effectStyleLst>" +
            "<a:bgFillStyleLst>" + Solid("phClr") + Solid("phClr") + Solid("phClr") + "</a:bgFillStyleLst>" +
            "</a:fmtScheme>" +
            "</a:themeElements></a:theme>";
    }
}

// Stand-in for Aspose.Slides for .NET (a paid package, not used here), in the shape of its old API that
// the program calls (ExportPPTv2): a Presentation of slides holding rectangles with text frames and
// picture frames, coordinates in master units (576 to the inch), saved by Write as a real PowerPoint
// .pptx through DocumentFormat.OpenXml (PptxWriter.cs). The other namespaces of the package that the
// program imports exist with nothing in them (Namespaces.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Aspose.Slides
{
    /// <summary>A slide deck. A new one holds one empty slide.</summary>
    public class Presentation
    {
        /// <summary>Master units (the coordinates of shapes and of SlideSize) per inch.</summary>
        internal const int UnitsPerInch = 576;

        readonly SlideCollection m_Slides;
        readonly PictureCollection m_Pictures = new PictureCollection();

        public Presentation()
        {
            // 10 x 7.5 inches, the classic 4:3 slide.
            SlideSize = new System.Drawing.Size(10 * UnitsPerInch, 7 * UnitsPerInch + UnitsPerInch / 2);
            m_Slides = new SlideCollection(this);
            AddEmptySlide();
        }

        /// <summary>The size of every slide, in master units.</summary>
        public System.Drawing.Size SlideSize { internal get; set; }

        public SlideCollection Slides { get { return m_Slides; } }

        /// <summary>The pictures that picture frames refer to by the id that Pictures.Add returned.</summary>
        public PictureCollection Pictures { get { return m_Pictures; } }

        /// <summary>Adds an empty slide at the end and returns it.</summary>
        public Slide AddEmptySlide()
        {
            var s = new Slide(this);
            m_Slides.Items.Add(s);
            return s;
        }

        /// <summary>Inserts a copy of the slide at the 1-based position (past the end: at the end) and returns it.</summary>
        public Slide CloneSlide(Slide source, int position)
        {
            if (source == null) throw new ArgumentNullException("source");
            var copy = new Slide(this);
            foreach (var shape in source.Shapes) copy.Shapes.Items.Add(shape.Clone());
            int index = Math.Max(0, Math.Min(position - 1, m_Slides.Count));
            m_Slides.Items.Insert(index, copy);
            return copy;
        }

        /// <summary>Writes the deck to the file as a PowerPoint presentation (Open XML).</summary>
        public void Write(string fileName)
        {
            PptxWriter.Write(this, fileName);
        }
    }

    public class SlideCollection : IEnumerable<Slide>
    {
        readonly Presentation m_Owner;
        internal readonly List<Slide> Items = new List<Slide>();

        internal SlideCollection(Presentation owner) { m_Owner = owner; }

        public int Count { get { return Items.Count; } }

        public Slide this[int index] { get { return Items[index]; } }

        public void RemoveAt(int index) { Items.RemoveAt(index); }

        public IEnumerator<Slide> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }
    }

    /// <summary>A slide: the shapes on it, in drawing order.</summary>
    public class Slide
    {
        readonly ShapeCollection m_Shapes;

        internal Slide(Presentation owner)
        {
            Presentation = owner;
            m_Shapes = new ShapeCollection(this);
        }

        internal Presentation Presentation { get; private set; }

        public ShapeCollection Shapes { get { return m_Shapes; } }
    }

    public class ShapeCollection : IEnumerable<Shape>
    {
        readonly Slide m_Slide;
        internal readonly List<Shape> Items = new List<Shape>();

        internal ShapeCollection(Slide slide) { m_Slide = slide; }

        /// <summary>Adds a rectangle (outlined, no fill) at x, y of width and height, in master units.</summary>
        public Shape AddRectangle(int x, int y, int width, int height)
        {
            var s = new Shape(x, y, width, height, 0);
            Items.Add(s);
            return s;
        }

        /// <summary>Adds a frame showing the picture of that id (from Presentation.Pictures.Add).</summary>
        public Shape AddPictureFrame(int pictureId, int x, int y, int width, int height)
        {
            if (m_Slide.Presentation.Pictures.Get(pictureId) == null)
                throw new ArgumentException("No picture with id " + pictureId + " in the presentation.", "pictureId");
            var s = new Shape(x, y, width, height, pictureId);
            s.LineFormat.ShowLines = false;
            Items.Add(s);
            return s;
        }

        public IEnumerator<Shape> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }
    }

    /// <summary>A rectangle or a picture frame on a slide.</summary>
    public class Shape
    {
        readonly LineFormat m_Line = new LineFormat();

        internal Shape(int x, int y, int width, int height, int pictureId)
        {
            X = x; Y = y; Width = width; Height = height;
            PictureId = pictureId;
        }

        public int X { get; set; }
        internal int Y { get; set; }
        public int Width { get; internal set; }
        internal int Height { get; set; }

        /// <summary>The outline.</summary>
        public LineFormat LineFormat { get { return m_Line; } }

        /// <summary>The text frame, null until AddTextFrame.</summary>
        internal TextFrame TextFrame { get; private set; }

        /// <summary>The id of the picture a picture frame shows; 0 for a rectangle.</summary>
        internal int PictureId { get; private set; }

        /// <summary>Gives the shape a text frame holding the text (replacing any it had) and returns it.</summary>
        public TextFrame AddTextFrame(string text)
        {
            TextFrame = new TextFrame(this, text);
            return TextFrame;
        }

        internal Shape Clone()
        {
            var c = new Shape(X, Y, Width, Height, PictureId);
            c.m_Line.ShowLines = m_Line.ShowLines;
            if (TextFrame != null) c.TextFrame = TextFrame.CloneFor(c);
            return c;
        }
    }

    /// <summary>A shape's outline.</summary>
    public class LineFormat
    {
        internal LineFormat() { ShowLines = true; }

        /// <summary>Whether the outline is drawn.</summary>
        public bool ShowLines { internal get; set; }
    }

    /// <summary>One line of text in a shape, in one font size (points).</summary>
    public class TextFrame
    {
        // Inner margins of a text frame, in master units: 0.1 inch left and right, 0.05 inch top and bottom.
        internal const int InsetX = Presentation.UnitsPerInch / 10;
        internal const int InsetY = Presentation.UnitsPerInch / 20;
        // Master units per point, and line height as a multiple of the font size.
        const float UnitsPerPoint = Presentation.UnitsPerInch / 72f;
        const float LineSpacing = 1.2f;

        readonly Shape m_Shape;
        string m_Text;
        bool m_FitShapeToText;

        internal TextFrame(Shape shape, string text)
        {
            m_Shape = shape;
            m_Text = text ?? "";
            FontHeight = 18f;
        }

        internal string Text
        {
            get { return m_Text; }
        }

        /// <summary>The font size of the text, in points.</summary>
        internal float FontHeight { get; set; }

        /// <summary>When set, the shape takes the size of its text (its left and top stay).</summary>
        public bool FitShapeToText
        {
            set { m_FitShapeToText = value; if (value) ResizeShape(); }
        }

        /// <summary>Sets the largest font size at which the text fits inside the shape on one line.</summary>
        public void FitTextToShape()
        {
            float ems = WidthInEms(m_Text);
            float byHeight = (m_Shape.Height - 2 * InsetY) / (UnitsPerPoint * LineSpacing);
            float byWidth = ems > 0 ? (m_Shape.Width - 2 * InsetX) / (UnitsPerPoint * ems) : byHeight;
            float size = Math.Min(byHeight, byWidth);
            // Font sizes go in half points; PowerPoint takes 1 to 4000 points.
            size = (float)Math.Floor(size * 2f) / 2f;
            FontHeight = Math.Max(1f, Math.Min(4000f, size));
            if (m_FitShapeToText) ResizeShape();
        }

        void ResizeShape()
        {
            m_Shape.Width = (int)Math.Ceiling(WidthInEms(m_Text) * FontHeight * UnitsPerPoint) + 2 * InsetX;
            m_Shape.Height = (int)Math.Ceiling(FontHeight * LineSpacing * UnitsPerPoint) + 2 * InsetY;
        }

        // The text's width in ems: full width (CJK) characters take one em, others about half of one.
        internal static float WidthInEms(string text)
        {
            float w = 0;
            foreach (char c in text ?? "")
            {
                if (c >= 0x2E80 && c <= 0x9FFF || c >= 0xAC00 && c <= 0xD7AF || c >= 0xF900 && c <= 0xFAFF || c >= 0xFF00 && c <= 0xFF60) w += 1f;
                else if (c == ' ') w += 0.28f;
                else if (char.IsUpper(c) || char.IsDigit(c)) w += 0.6f;
                else w += 0.5f;
            }
            return w;
        }

        internal TextFrame CloneFor(Shape shape)
        {
            return new TextFrame(shape, m_Text) { FontHeight = FontHeight, m_FitShapeToText = m_FitShapeToText };
        }
    }

    /// <summary>An image (PNG or JPEG bytes) to be added to a presentation's pictures.</summary>
    public class Picture
    {
        public Picture(Presentation presentation, Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                Data = ms.ToArray();
            }
            if (ContentType == null) throw new ArgumentException("The picture is neither PNG nor JPEG.", "stream");
        }

        internal byte[] Data { get; private set; }

        internal string ContentType
        {
            get
            {
                if (Data.Length >= 8 && Data[0] == 0x89 && Data[1] == 0x50 && Data[2] == 0x4E && Data[3] == 0x47) return "image/png";
                if (Data.Length >= 3 && Data[0] == 0xFF && Data[1] == 0xD8 && Data[2] == 0xFF) return "image/jpeg";
                return null;
            }
        }
    }

    public class PictureCollection : IEnumerable<Picture>
    {
        readonly List<Picture> m_Items = new List<Picture>();

        /// <summary>Adds the picture and returns its id (1, 2, ...), which picture frames refer to.</summary>
        public int Add(Picture picture)
        {
            if (picture == null) throw new ArgumentNullException("picture");
            m_Items.Add(picture);
            return m_Items.Count;
        }

        internal Picture Get(int id) { return id >= 1 && id <= m_Items.Count ? m_Items[id - 1] : null; }

        public IEnumerator<Picture> GetEnumerator() { return m_Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_Items.GetEnumerator(); }
    }
}

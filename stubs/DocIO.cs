// Stand-in for Syncfusion DocIO (Word documents), DocIORenderer and Pdf. WordDocument holds a
// .docx and works on it with DocumentFormat.OpenXml: MailMerge.Execute fills its MERGEFIELDs,
// the body once per row. DocIORenderer is a renderer: a plain stand-in whose ConvertToPDF gives
// a PdfDocument with the document's text, written in the Thai font the report stand-in uses.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf;

namespace Syncfusion.DocIO
{
    public enum FormatType
    {
        Docx,
        Word2013
    }
}

namespace Syncfusion.DocIO.DLS
{
    public class WordDocument : IDisposable
    {
        internal byte[] Package;

        /// <summary>
        /// The format argument is ignored. The stream's bytes are kept as they are and are always
        /// opened later as a .docx package.
        /// </summary>
        public WordDocument(Stream stream, FormatType type)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            Package = copy.ToArray();
            MailMerge = new MailMerge(this);
        }

        public MailMerge MailMerge { get; }

        public void Save(Stream stream, FormatType type) => stream.Write(Package, 0, Package.Length);

        /// <summary>
        /// Close and Dispose do nothing here, so the document stays usable after them. DocIO
        /// releases a closed document's content.
        /// </summary>
        public void Close() { }

        public void Dispose() { }

        /// <summary>The text of each paragraph of the body.</summary>
        internal List<string> Paragraphs()
        {
            using (var word = WordprocessingDocument.Open(new MemoryStream(Package), false))
                return word.MainDocumentPart.Document.Body.Descendants<Paragraph>().Select(p => p.InnerText).ToList();
        }
    }

    public class MailMerge
    {
        private readonly WordDocument document;

        internal MailMerge(WordDocument document) { this.document = document; }

        /// <summary>
        /// The body once per row (a page break between copies), each copy's MERGEFIELDs, simple or
        /// complex, replaced by the value of the column of the same name. Other fields stay.
        /// </summary>
        public void Execute(DataTable table)
        {
            var stream = new MemoryStream();
            stream.Write(document.Package, 0, document.Package.Length);
            using (var word = WordprocessingDocument.Open(stream, true))
            {
                var body = word.MainDocumentPart.Document.Body;
                var section = body.GetFirstChild<SectionProperties>();
                var template = body.ChildElements.Where(e => !(e is SectionProperties)).ToList();
                template.ForEach(e => e.Remove());
                foreach (DataRow row in table.Rows)
                {
                    if (row != table.Rows[0]) Add(body, section, new Paragraph(new Run(new Break { Type = BreakValues.Page })));
                    foreach (var element in template)
                    {
                        var copy = element.CloneNode(true);
                        Fill(copy, row);
                        Add(body, section, copy);
                    }
                }
            }
            document.Package = stream.ToArray();
        }

        private static void Add(Body body, SectionProperties section, OpenXmlElement element)
        {
            if (section != null) body.InsertBefore(element, section);
            else body.AppendChild(element);
        }

        private static string Column(string instruction, DataRow row)
        {
            var name = Regex.Match(instruction ?? "", @"^\s*MERGEFIELD\s+""?([^""\s\\]+)");
            return name.Success && row.Table.Columns.Contains(name.Groups[1].Value) ? name.Groups[1].Value : null;
        }

        private static Run Value(DataRow row, string column, RunProperties properties)
        {
            var run = new Run(new Text(Convert.ToString(row[column])) { Space = SpaceProcessingModeValues.Preserve });
            if (properties != null) run.PrependChild(properties.CloneNode(true));
            return run;
        }

        private static void Fill(OpenXmlElement element, DataRow row)
        {
            foreach (var field in element.Descendants<SimpleField>().ToList())
            {
                var column = Column(field.Instruction?.Value, row);
                if (column != null) field.Parent.ReplaceChild(Value(row, column, field.Descendants<RunProperties>().FirstOrDefault()), field);
            }
            var paragraphs = element is Paragraph p ? new List<Paragraph> { p } : element.Descendants<Paragraph>().ToList();
            foreach (var paragraph in paragraphs)
            {
                var runs = paragraph.Elements<Run>().ToList();
                for (int i = 0; i < runs.Count; i++)
                {
                    if (runs[i].GetFirstChild<FieldChar>()?.FieldCharType?.Value != FieldCharValues.Begin) continue;
                    int end = runs.FindIndex(i, r => r.GetFirstChild<FieldChar>()?.FieldCharType?.Value == FieldCharValues.End);
                    if (end < 0) break;
                    var field = runs.GetRange(i, end - i + 1);
                    var column = Column(string.Concat(field.SelectMany(r => r.Elements<FieldCode>()).Select(c => c.Text)), row);
                    if (column != null)
                    {
                        field[0].InsertBeforeSelf(Value(row, column, field[0].RunProperties));
                        field.ForEach(r => r.Remove());
                    }
                    i = end;
                }
            }
        }
    }
}

namespace Syncfusion.DocIORenderer
{
    public class DocIORendererSettings
    {
        public bool EmbedFonts { get; set; }
    }

    public class DocIORenderer : IDisposable
    {
        public DocIORendererSettings Settings { get; } = new DocIORendererSettings();

        /// <summary>
        /// Only each paragraph's plain text reaches the PDF. Layout, tables, images and Settings
        /// such as EmbedFonts are not used, unlike DocIO's renderer, which lays out the whole
        /// document.
        /// </summary>
        public PdfDocument ConvertToPDF(WordDocument document) => new PdfDocument(document.Paragraphs());

        public void Dispose() { }
    }
}

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        private readonly List<string> lines;

        internal PdfDocument(List<string> lines) { this.lines = lines; }

        public void Save(Stream stream) => ThaiPdf.Write(stream, new[] { ((string)null, (IEnumerable<string>)lines) });

        public void Close() { }
    }
}

// Stand-in for DevExpress XtraReports (a report renderer whose layouts are not in the tree): the
// report, band, control and data source types the report classes name, ReportInitializer, and
// the exports the controllers call. A report's document is one page that lists the rows of its
// DataSource, a line for each field; ExportToPdf writes it with iTextSharp in a Thai TrueType font
// (Debian's fonts-thai-tlwg), ExportToXlsx writes the same rows with EPPlus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using iTextSharp.text;
using iTextSharp.text.pdf;
using OfficeOpenXml;

namespace DevExpress.XtraReports
{
    /// <summary>Hands back a new object for each named part of the (absent) layout.</summary>
    public class ReportInitializer
    {
        public ReportInitializer(XtraReport report, string resourceName) { }

        public ReportInitializer(XtraReport report, Type reportType) { }

        public T GetControl<T>(string name) where T : new() => new T();

        public T GetDataSource<T>(string name) where T : new() => new T();

        public CalculatedField GetCalculatedField(string name) => new CalculatedField();
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XtraReport
    {
        public object DataSource { get; set; }

        public PageList Pages { get; } = new PageList();

        /// <summary>Builds the document from DataSource: one page listing its rows.</summary>
        public void CreateDocument()
        {
            Pages.Clear();
            Pages.Add(new Page(GetType().Name, Page.RowsOf(DataSource)));
        }

        public void ModifyDocument(Action<IDocumentModifier> callback) => callback(new DocumentModifier(Pages));

        public void ExportToPdf(Stream stream)
        {
            if (Pages.Count == 0) CreateDocument();
            ThaiPdf.Write(stream, Pages.Select(p => (p.Title, p.Rows.SelectMany(r => r.Select(f => f.Key + ": " + Page.Text(f.Value)).Append("")))));
        }

        public void ExportToPdf(string path) => ExportToPdf(path, null);

        public void ExportToPdf(string path, PdfExportOptions options)
        {
            using (var file = File.Create(path)) ExportToPdf(file);
        }

        /// <summary>One sheet: a header row of the first row's field names, then a row for each row.</summary>
        public void ExportToXlsx(Stream stream)
        {
            if (Pages.Count == 0) CreateDocument();
            var rows = Pages.SelectMany(p => p.Rows).ToList();
            using (var package = new ExcelPackage())
            {
                var sheet = package.Workbook.Worksheets.Add(GetType().Name);
                var fields = rows.Select(r => r.Select(f => f.Key).ToList()).FirstOrDefault(f => f.Count > 0) ?? new List<string>();
                for (int c = 0; c < fields.Count; c++) sheet.Cells[1, c + 1].Value = fields[c];
                for (int r = 0; r < rows.Count; r++)
                    for (int c = 0; c < rows[r].Count; c++)
                        sheet.Cells[r + 2, c + 1].Value = rows[r][c].Value is null or int or long or short or byte or double or float or decimal ? rows[r][c].Value : Page.Text(rows[r][c].Value);
                package.SaveAs(stream);
            }
        }

        private class DocumentModifier : IDocumentModifier
        {
            private readonly PageList pages;
            public DocumentModifier(PageList pages) { this.pages = pages; }
            public void AddPages(PageList pages) => this.pages.AddRange(pages);
        }
    }

    public interface IDocumentModifier
    {
        void AddPages(PageList pages);
    }

    public class CalculatedField { }

    public class XRControl { }
    public class Band : XRControl { }
    public class DetailBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }
    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class GroupHeaderBand : Band { }
    public class GroupFooterBand : Band { }
    public class SubBand : Band { }
    public class XRLabel : XRControl { }
    public class XRTable : XRControl { }
    public class XRTableRow : XRControl { }
    public class XRTableCell : XRLabel { }
    public class XRPageInfo : XRLabel { }
    public class XRPictureBox : XRControl { }
    public class XRLine : XRControl { }
    public class XRRichText : XRControl { }
    public class XRCrossBandBox : XRControl { }
}

namespace DevExpress.XtraPrinting
{
    public class PdfExportOptions { }

    public class PageList : List<Page> { }

    /// <summary>A page of a created document: the report's name and its rows, each a list of fields.</summary>
    public class Page
    {
        public Page(string title, List<List<KeyValuePair<string, object>>> rows)
        {
            Title = title;
            Rows = rows;
        }

        public string Title { get; }
        public List<List<KeyValuePair<string, object>>> Rows { get; }

        internal static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>The rows of a data source: each item of a list (or the object itself) with its public properties.</summary>
        internal static List<List<KeyValuePair<string, object>>> RowsOf(object source)
        {
            var items = source == null ? new object[0] : source is IEnumerable list && !(source is string) ? list.Cast<object>() : new[] { source };
            return items.Select(item => item == null ? new List<KeyValuePair<string, object>>()
                : item is IDictionary<string, object> fields ? fields.ToList()
                : item.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                    .Select(p => new KeyValuePair<string, object>(p.Name, p.GetValue(item))).ToList()).ToList();
        }
    }
}

namespace DevExpress.DataAccess.ObjectBinding
{
    public class ObjectDataSource { }
}

namespace DevExpress.DataAccess.Json
{
    public class JsonDataSource { }
}

/// <summary>Writes pages of text lines (after a title, if any) to a PDF in a Thai TrueType font.</summary>
internal static class ThaiPdf
{
    private static readonly string FontFile = Directory.Exists("/usr/share/fonts")
        ? Directory.GetFiles("/usr/share/fonts", "Garuda.ttf", SearchOption.AllDirectories).FirstOrDefault() : null;

    public static void Write(Stream stream, IEnumerable<(string Title, IEnumerable<string> Lines)> pages)
    {
        var document = new Document(PageSize.A4);
        var writer = PdfWriter.GetInstance(document, stream);
        writer.CloseStream = false;
        document.Open();
        var font = FontFile != null ? new Font(BaseFont.CreateFont(FontFile, BaseFont.IDENTITY_H, BaseFont.EMBEDDED), 10) : new Font(Font.HELVETICA, 10);
        bool first = true;
        foreach (var page in pages)
        {
            if (!first) document.NewPage();
            first = false;
            if (page.Title != null) document.Add(new Paragraph(page.Title, font));
            foreach (var line in page.Lines) document.Add(new Paragraph(line ?? "", font));
        }
        if (first) document.Add(new Paragraph("", font));
        document.Close();
    }
}

// Stand-in for WebApiContrib.Core.Formatter.Csv: a text/csv output formatter that writes a list
// of objects as CSV with a header row, through CsvHelper.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CsvHelper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.Extensions.DependencyInjection;

namespace WebApiContrib.Core.Formatter.Csv
{
    public static class CsvFormatterMvcBuilderExtensions
    {
        public static IMvcBuilder AddCsvSerializerFormatters(this IMvcBuilder builder)
        {
            builder.AddMvcOptions(options =>
            {
                // Only an output formatter is added here. The library's method also registers a
                // CSV input formatter, so text/csv request bodies are not read through this stub.
                options.OutputFormatters.Add(new CsvOutputFormatter());
                options.FormatterMappings.SetMediaTypeMappingForFormat("csv", "text/csv");
            });
            return builder;
        }
    }

    public class CsvOutputFormatter : TextOutputFormatter
    {
        public CsvOutputFormatter()
        {
            SupportedMediaTypes.Add("text/csv");
            SupportedEncodings.Add(Encoding.UTF8);
        }

        protected override bool CanWriteType(Type type)
        {
            return type != null && typeof(IEnumerable).IsAssignableFrom(type) && type != typeof(string);
        }

        public override async Task WriteResponseBodyAsync(OutputFormatterWriteContext context, Encoding selectedEncoding)
        {
            using (var text = new StringWriter())
            {
                using (var csv = new CsvWriter(text, CultureInfo.InvariantCulture))
                {
                    csv.WriteRecords((IEnumerable)context.Object);
                }
                await context.HttpContext.Response.WriteAsync(text.ToString(), selectedEncoding);
            }
        }
    }
}

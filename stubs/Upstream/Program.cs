// Stand-in for the outside servers the program calls (the DOPA reference data API, the DOL map
// service, the legacy tax-source and image hosts, Google Cloud Storage), which can't be had here.
// It answers each GET from the file at the same path under the folder it is given (a path ending
// in / names the file without it), stores the body of a PUT or POST at that path, and deletes the
// file on DELETE. It serves plain-http hosts as an HTTP proxy too (http_proxy), and any host whose
// URL a setting points at it. A Google Cloud Storage upload (uploadType=resumable) is stored at
// the object's JSON API path, which a DELETE of the object removes.
//   dotnet Upstream.dll FOLDER [URL]   (URL defaults to http://127.0.0.1:8022)
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Hashing;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;

namespace Upstream
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Build(args[0], args.Length > 1 ? args[1] : "http://127.0.0.1:8022").Run();
        }

        public static WebApplication Build(string folder, string url)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(url);
            builder.Services.AddRequestDecompression();
            var app = builder.Build();
            app.UseRequestDecompression();
            var root = Path.GetFullPath(folder);
            app.Run(context => Answer(context, root));
            return app;
        }

        private static async Task Answer(HttpContext context, string root)
        {
            var path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(context.Request.Path.Value).Trim('/')));
            if (!path.StartsWith(root))
            {
                context.Response.StatusCode = StatusCodes.Status400BadRequest;
                return;
            }
            switch (context.Request.Method)
            {
                case "GET":
                case "HEAD":
                    if (!File.Exists(path))
                    {
                        context.Response.StatusCode = StatusCodes.Status404NotFound;
                        return;
                    }
                    context.Response.ContentType = new FileExtensionContentTypeProvider().TryGetContentType(path, out var type) ? type : "application/octet-stream";
                    await context.Response.SendFileAsync(path);
                    return;
                case "PUT":
                case "POST":
                    if (context.Request.Query["uploadType"] == "resumable")
                    {
                        // Google Cloud Storage: an upload begins with the object's metadata, and its
                        // content follows in a PUT to the session URL, here the object's own path.
                        var name = (await JsonDocument.ParseAsync(context.Request.Body)).RootElement.GetProperty("name").GetString();
                        context.Response.Headers.Location = $"{context.Request.Scheme}://{context.Request.Host}{context.Request.Path.Value.Substring("/upload".Length)}/{Uri.EscapeDataString(name)}?upload_id=1";
                        return;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    using (var file = File.Create(path))
                    {
                        await context.Request.Body.CopyToAsync(file);
                    }
                    if (context.Request.Query.ContainsKey("upload_id"))
                    {
                        // The stored object's resource, as Google Cloud Storage answers an upload.
                        await context.Response.WriteAsJsonAsync(new { size = new FileInfo(path).Length.ToString(), crc32c = Crc32C(File.ReadAllBytes(path)), mediaLink = $"{context.Request.Scheme}://{context.Request.Host}{context.Request.Path}" });
                        return;
                    }
                    context.Response.StatusCode = StatusCodes.Status201Created;
                    return;
                case "DELETE":
                    if (!File.Exists(path))
                    {
                        context.Response.StatusCode = StatusCodes.Status404NotFound;
                        return;
                    }
                    File.Delete(path);
                    context.Response.StatusCode = StatusCodes.Status204NoContent;
                    return;
                default:
                    context.Response.StatusCode = StatusCodes.Status405MethodNotAllowed;
                    return;
            }
        }

        /// <summary>The CRC-32C of the content, big-endian in base 64, as Google Cloud Storage gives it.</summary>
        private static string Crc32C(byte[] content)
        {
            var hash = new byte[4];
            BinaryPrimitives.WriteUInt32BigEndian(hash, Crc32.HashToUInt32(Crc32ParameterSet.Crc32C, content));
            return Convert.ToBase64String(hash);
        }
    }
}

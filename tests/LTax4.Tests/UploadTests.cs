/*
 * Drives the image and template upload endpoints end to end, posting multipart forms built from
 * small generated PNGs. The tests then read back id lists, resized JPEGs, database rows and the
 * files written under the web root, the template folder or the app's upstream folder. Listing
 * endpoints answer a one-element array whose entry is 0 when nothing is stored. Each test uses its
 * own offset from the random Ref so that their rows do not collide. One test edits
 * appsettings.json and restores it in finally.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using LTax4.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class UploadTests
    {
        private readonly LTaxApp app;
        public UploadTests(LTaxApp app) { this.app = app; }

        /// <summary>A land use, building or sign id of this run's own.</summary>
        private static readonly int Ref = new System.Random().Next(100000, 999999);

        /// <summary>
        /// Encodes a blank RGBA image of the given size as PNG bytes, so each upload carries a
        /// decodable image whose dimensions are known.
        /// </summary>
        public static byte[] Png(int width, int height)
        {
            using (var image = new Image<Rgba32>(width, height))
            using (var stream = new MemoryStream())
            {
                image.SaveAsPng(stream);
                return stream.ToArray();
            }
        }

        public static MultipartFormDataContent Form(byte[] content, string name)
        {
            // The single part is named file and carries the given client file name.
            return new MultipartFormDataContent { { new ByteArrayContent(content), "file", name } };
        }

        private static string ImageName(int id)
        {
            using (var db = new DatabaseContext())
            {
                return db.UploadImage.Find(id).img_name;
            }
        }

        [Fact]
        public async Task LocalImagesAreStoredListedResizedAndDeleted()
        {
            var client = app.Client();
            var landUseImage = (int)(await (await client.PostAsync($"/api/landused/upload/{Ref}", Form(Png(40, 20), "a.png"))).Json()).Single();
            var buildingImage = (int)(await (await client.PostAsync($"/api/building/upload/{Ref}", Form(Png(40, 20), "b.png"))).Json()).Single();
            var signImage = (int)(await (await client.PostAsync($"/api/signboard/upload/{Ref}", Form(Png(40, 20), "c.png"))).Json()).Single();
            // Local uploads are written to Resources/Images under the web root, using the name
            // stored on the image row.
            Assert.True(File.Exists(Path.Combine(app.Services.GetService<IWebHostEnvironment>().WebRootPath, "Resources/Images", ImageName(landUseImage))));
            Assert.Equal(landUseImage, (int)(await (await client.GetAsync($"/api/landused/img/{Ref}")).Json()).Single());
            Assert.Equal(buildingImage, (int)(await (await client.GetAsync($"/api/building/img/{Ref}")).Json()).Single());
            Assert.Equal(signImage, (int)(await (await client.GetAsync($"/api/signboard/img/{Ref}")).Json()).Single());

            // The trailing number is the target height: the 40x20 upload comes back as a 20x10
            // JPEG, keeping the aspect ratio.
            var resized = await client.GetAsync($"/api/img/{landUseImage}/10");
            Assert.Equal("image/jpeg", resized.Content.Headers.ContentType.MediaType);
            var info = Image.Identify(await resized.Content.ReadAsByteArrayAsync());
            Assert.Equal((20, 10), (info.Width, info.Height));

            // Deleting answers 0, and the land-use list then falls back to its 0 entry.
            Assert.Equal(0, (int)(await (await client.DeleteAsync($"/api/uploads/{landUseImage}")).Json()).Single());
            Assert.Equal(0, (int)(await (await client.GetAsync($"/api/landused/img/{Ref}")).Json()).Single());
        }

        [Fact]
        public async Task NoImageUnknownIdAndNonImageUploads()
        {
            var client = app.Client();
            // Bytes that do not decode as an image are refused even with a .png name, and nothing
            // is listed for that id afterwards.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync($"/api/landused/upload/{Ref + 1}", Form(new byte[] { 1, 2, 3 }, "a.png"))).StatusCode);
            Assert.Equal(0, (int)(await (await client.GetAsync($"/api/landused/img/{Ref + 1}")).Json()).Single());
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/img/987654/10")).StatusCode);
            // Id 0 answers an image rather than 404, sized to the requested height of 32.
            var placeholder = Image.Identify(await (await client.GetAsync("/api/img/0/32")).Content.ReadAsByteArrayAsync());
            Assert.Equal(32, placeholder.Height);
        }

        [Fact]
        public async Task ImagesComeFromTheLegacyHostWhenTheSettingsSaySo()
        {
            var settings = Path.Combine(System.AppContext.BaseDirectory, "../appsettings.json");
            // The original text is kept so that finally can put it back even when an assertion
            // fails.
            var kept = File.ReadAllText(settings);
            int id;
            using (var db = new DatabaseContext())
            {
                var row = new UploadImage { img_name = "legacy.png", img_type = 1, ref_id = Ref + 2, create_at = System.DateTime.Now };
                db.UploadImage.Add(row);
                db.SaveChanges();
                id = row.id;
            }
            Directory.CreateDirectory(Path.Combine(app.UpstreamFolder, "ltax2api/uploads"));
            // The row points at a file that exists only under ltax2api/uploads in the upstream
            // folder, so a 60x30 image scaled to height 15 gives 30x15 only if it is read from
            // there.
            File.WriteAllBytes(Path.Combine(app.UpstreamFolder, "ltax2api/uploads/legacy.png"), Png(60, 30));
            try
            {
                // Inserting direct: url as the first entry of the Setting section is what this
                // test relies on to send image reads to the upstream host.
                File.WriteAllText(settings, kept.Replace("\"Setting\": {", "\"Setting\": {\"direct\": \"url\","));
                var info = Image.Identify(await (await app.Client().GetAsync($"/api/img/{id}/15")).Content.ReadAsByteArrayAsync());
                Assert.Equal((30, 15), (info.Width, info.Height));
            }
            finally
            {
                File.WriteAllText(settings, kept);
            }
        }

        [Fact]
        public async Task WordTemplatesLandInTheTemplateFolder()
        {
            var client = app.Client();
            var folder = Path.Combine(Directory.GetParent(Directory.GetCurrentDirectory()).FullName, "Template");
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/template/letter/upload", Form(new byte[] { 1, 2 }, "t.docx"))).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/template/pds6/upload", Form(new byte[] { 3 }, "p.docx"))).StatusCode);
            // The letter template is saved as template.docx and the pds6 one as templatepds6.docx,
            // byte for byte.
            Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(Path.Combine(folder, "template.docx")));
            Assert.Equal(new byte[] { 3 }, File.ReadAllBytes(Path.Combine(folder, "templatepds6.docx")));
        }

        [Fact]
        public async Task CloudUploadReachesTheStorageAndIsRecorded()
        {
            var png = Png(8, 8);
            var id = (int)(await (await app.Client().PostAsync($"/api/building/upload2c/{Ref + 3}", Form(png, "photo.png"))).Json()).Single();
            var name = ImageName(id);
            Assert.EndsWith(".png", name);
            // The cloud upload sends the bytes unchanged to the images path under storage in the
            // upstream folder, using the name the row records.
            Assert.Equal(png, File.ReadAllBytes(Path.Combine(app.UpstreamFolder, "storage/v1/b/ltax4/o/images", name)));
            using (var db = new DatabaseContext())
            {
                // Cloud uploads are recorded with img_type 2 and the target id as ref_id.
                Assert.Equal((2, Ref + 3), (db.UploadImage.Find(id).img_type, db.UploadImage.Find(id).ref_id));
            }
        }
    }
}

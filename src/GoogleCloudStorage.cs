/*
 * Uploads form files to one Google Cloud Storage bucket and deletes objects from it. The bucket is
 * named in an appsettings.json file found above the application's base directory. The constructor
 * reads a credentials file path, the bucket name and an optional endpoint, then builds one storage
 * client that both operations share. Uploads are stored as publicly readable, and the caller gets
 * back the object's media link.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2;
using Google.Cloud.Storage.V1;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace LTax4
{
    public class GoogleCloudStorage : ICloudStorage
    {
        private readonly GoogleCredential googleCredential;
        private readonly StorageClient storageClient;
        private readonly string bucketName;
        public GoogleCloudStorage(IConfiguration configuration )
        {
            // projectRootPath is GetParent of the base directory, and the settings file is looked
            // for in that path's own parent.
            string projectRootPath = System.IO.Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).FullName;
            DirectoryInfo directoryInfo = Directory.GetParent(projectRootPath);

            // When the file is absent, the credential, client and bucket name all stay null, so
            // neither storage method can work.
            if (System.IO.File.Exists(directoryInfo.FullName + "/appsettings.json"))
            {
                var settings = new ConfigurationBuilder()
                .SetBasePath(directoryInfo.FullName)
                .AddJsonFile("appsettings.json").Build();

                string jsonPath = settings["GoogleCloudStorage:pathToCredentialsFile"];
                // This local shadows the field, which is why the assignment below goes through
                // this.
                string bucketName = settings["GoogleCloudStorage:bucketName"];
                string baseUri = settings["GoogleCloudStorage:baseUri"];

                googleCredential = GoogleCredential.FromFile(jsonPath);
                // A missing baseUri gives the default client; a present one sends every request to
                // that endpoint instead.
                storageClient = baseUri == null ? StorageClient.Create(googleCredential) : new StorageClientBuilder { Credential = googleCredential, BaseUri = baseUri }.Build();
                this.bucketName = bucketName;
            }
               
        }

        public async Task<string> UploadFileAsync(IFormFile imageFile, string fileNameForStorage)
        {         
            using (var ms = new MemoryStream())
            {
                await imageFile.CopyToAsync(ms);
                // CopyToAsync leaves the position at the end, so without this rewind the upload
                // would read no bytes.
                ms.Position = 0;
                var uploadObjectOptions = new UploadObjectOptions
                {
                    PredefinedAcl = PredefinedObjectAcl.PublicRead
                };
                // The content type is passed as null, and the object's name in the bucket is
                // fileNameForStorage as given.
                var dataObject = await storageClient.UploadObjectAsync(bucketName, fileNameForStorage, null, ms, uploadObjectOptions);
                return dataObject.MediaLink;
            }
        }

        /// <summary>
        /// Removes the object with exactly this name from the same bucket that uploads go to.
        /// </summary>
        public async Task DeleteFileAsync(string fileNameForStorage)
        {
            await storageClient.DeleteObjectAsync(bucketName, fileNameForStorage);
        }
    }
}

/*
 * Async contract to upload a form file under a storage name and later delete it by that name.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace LTax4
{
    public interface ICloudStorage
    {
        Task<string> UploadFileAsync(IFormFile imageFile, string fileNameForStorage);

        Task DeleteFileAsync(string fileNameForStorage);
    }
}

using DataEntites.Model.Utilities;
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace Utilties.Genral
{
    /// <summary>
    /// Stores uploaded files under the web application's folders and returns their virtual paths.
    /// </summary>
    public static class DocumentManager
    {
        /// <summary>
        /// Writes base64 content as a new file in the given virtual folder; returns the file's
        /// virtual path in the form the folder was given (with or without "~").
        /// </summary>
        public static string SaveFile(string base64Content, string virtualFolder, string extension)
        {
            byte[] content = Convert.FromBase64String(base64Content);
            string fileName = Guid.NewGuid().ToString("N") + extension;
            string folder = HostingEnvironment.MapPath(virtualFolder);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, fileName), content);
            return virtualFolder.TrimEnd('/') + "/" + fileName;
        }

        /// <summary>
        /// Saves an uploaded image into the image library folder.
        /// </summary>
        public static ImageLibraryDataModel SaveFileImage(HttpPostedFile postedFile, string fileName, string mimeType, int fileSize)
        {
            string virtualPath = "~/ImageLibrary/" + Guid.NewGuid().ToString("N") + Path.GetExtension(fileName);
            string physicalPath = HostingEnvironment.MapPath(virtualPath);
            Directory.CreateDirectory(Path.GetDirectoryName(physicalPath));
            postedFile.SaveAs(physicalPath);
            return new ImageLibraryDataModel
            {
                ImagePath = virtualPath.TrimStart('~'),
                MimeType = mimeType,
                Name = fileName,
                Size = fileSize
            };
        }

        /// <summary>
        /// Deletes the file at a virtual path; false when there is no such file.
        /// </summary>
        public static bool DeleteFile(string virtualPath)
        {
            string path = "~/" + virtualPath.Replace('\\', '/').TrimStart('~').TrimStart('/');
            string physicalPath = HostingEnvironment.MapPath(path);
            if (!File.Exists(physicalPath))
            {
                return false;
            }
            File.Delete(physicalPath);
            return true;
        }
    }
}

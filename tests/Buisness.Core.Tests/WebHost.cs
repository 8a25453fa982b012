using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Hosting;

namespace BuisnessCore.Tests
{
    /// <summary>
    /// Plays the web host for jobs that need an ASP.NET request (MapPath, uploads): an application
    /// domain over a folder with this test assembly's settings as web.config and its output as bin/.
    /// </summary>
    public class WebHost : MarshalByRefObject
    {
        private static WebHost instance;

        /// <summary>The web application's folder, under which MapPath puts uploaded files.</summary>
        public static string Folder { get; private set; }

        public static WebHost Instance
        {
            get
            {
                if (instance == null)
                {
                    string output = AppDomain.CurrentDomain.BaseDirectory;
                    Folder = Path.Combine(ServiceTest.RunFolder, "web");
                    Directory.CreateDirectory(Path.Combine(Folder, "bin"));
                    foreach (var file in Directory.GetFiles(output))
                    {
                        File.Copy(file, Path.Combine(Folder, "bin", Path.GetFileName(file)), true);
                    }
                    CopyFolder(Path.Combine(output, "Database"), Path.Combine(Folder, "bin", "Database"));
                    File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(Folder, "web.config"), true);
                    instance = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", Folder);
                }
                return instance;
            }
        }

        /// <summary>
        /// Runs a job inside the web application, during a request, on the database of the given
        /// data directory. The job must not capture variables (it crosses application domains):
        /// it takes a string and returns one.
        /// </summary>
        public string Run(string dataDirectory, Func<string, string> job, string input)
        {
            try
            {
                AppDomain.CurrentDomain.SetData("DataDirectory", dataDirectory);
                HttpContext.Current = new HttpContext(new SimpleWorkerRequest("default.aspx", "", TextWriter.Null));
                return job(input);
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>An uploaded file, made the way ASP.NET makes one.</summary>
        public static HttpPostedFile PostedFile(string fileName, string contentType, byte[] content)
        {
            var constructor = typeof(HttpPostedFile).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)[0];
            return (HttpPostedFile)constructor.Invoke(new object[] { fileName, contentType, new MemoryStream(content), 0L, (long)content.Length });
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        private static void CopyFolder(string from, string to)
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, file.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }
    }
}

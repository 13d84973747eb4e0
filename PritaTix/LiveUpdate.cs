using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.Win32;

namespace PritaTix {
    /// <summary>
    /// 線上更新: asks the update server for the newest version of the program. The server's
    /// address is the UpdateServer setting of PritaTix.exe.config (this machine by default). The
    /// values LiveUpdate and CurrentVersion under HKCU\Software\PelbeRex\Command Center tell the
    /// next start that the user took an update, so that MainWindow reports it once.
    /// </summary>
    internal static class LiveUpdate {
        internal static string CenterVersion = typeof(LiveUpdate).Assembly.GetName().Version.ToString().ToUpper();
        internal static string ProductType = "PritaTix";
        internal static string ContentType = "text/plain";
        internal static string getVersionV1Url = ConfigurationManager.AppSettings["UpdateServer"] ?? "http://localhost:8080/api/v1/version";

        /// <summary>
        /// The report that an update was taken: product, the version it replaced and the one now
        /// running, as a JSON object.
        /// </summary>
        internal static string GetUpdateOKinfo(string Product, string OldVersion) {
            return "{\"product\":\"" + Product + "\",\"from\":\"" + OldVersion + "\",\"version\":\"" + CenterVersion + "\"}";
        }

        internal static string encodingBase64(string Text) {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(Text));
        }

        /// <summary>
        /// Posts {"product","version"} to the server, whose reply is read the way MainWindow reads
        /// it (flattened, split on ','): "version : x" is the newest version and "url : y" its
        /// download. When x is newer and the user agrees, the download is opened and the values
        /// for the next start are written. Any failure leaves everything as it was.
        /// </summary>
        internal static void CheckUpdate() {
            try {
                HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(getVersionV1Url);
                Request.Method = "POST";
                Request.ContentType = ContentType;
                Request.Timeout = 3000;
                byte[] Body = Encoding.ASCII.GetBytes(encodingBase64("{\"product\":\"" + ProductType + "\",\"version\":\"" + CenterVersion + "\"}"));
                using (Stream s = Request.GetRequestStream()) {
                    s.Write(Body, 0, Body.Length);
                }
                string result;
                using (WebResponse Response = Request.GetResponse())
                using (StreamReader Reader = new StreamReader(Response.GetResponseStream())) {
                    result = Reader.ReadToEnd();
                }
                string NewVersion = "", Url = "";
                foreach (string Item in result.Replace("\t", "").Replace("\r", "").Replace("\n", "").Replace("{", "").Replace("}", "").Replace('"', ' ').Replace(@"\", "").Split(',')) {
                    int Colon = Item.IndexOf(':');
                    if (Colon < 0) {
                        continue;
                    }
                    string Name = Item.Substring(0, Colon).Trim(), Value = Item.Substring(Colon + 1).Trim();
                    if (Name == "version") {
                        NewVersion = Value;
                    }
                    else if (Name == "url") {
                        Url = Value;
                    }
                }
                if (new Version(NewVersion) > new Version(CenterVersion) && Url.StartsWith("http")
                    && AskUser(NewVersion)) {
                    Process.Start(Url);
                    using (RegistryKey Key = Registry.CurrentUser.CreateSubKey(@"Software\PelbeRex\Command Center")) {
                        Key.SetValue("LiveUpdate", "TRUE");
                        Key.SetValue("CurrentVersion", CenterVersion);
                    }
                }
            }
            catch (Exception) {//伺服器連不上或回覆不對就不更新
            }
        }

        private static bool AskUser(string NewVersion) {
            return MainPage.Functions.ShowPopWindow("Live Update", "A new version " + NewVersion + " is available. To download it now, click''OK''.", null);
        }
    }
}

/*
 * Runs a local HttpListener as the update server, points LiveUpdate.getVersionV1Url at it and
 * calls CheckUpdate. The listener task keeps the request body and replies with version 0.0.1. The
 * body must decode from Base64 to JSON naming the product and CenterVersion. The Command Center
 * "LiveUpdate" value must not become "TRUE". A second call after the listener is disposed must not
 * throw.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using Xunit;

namespace PritaTix.Tests
{
    public class LiveUpdateTests
    {
        /// <summary>
        /// CheckUpdate posts the product and running version to the update server; a reply that
        /// is not newer changes nothing, and a server that is gone does not throw.
        /// </summary>
        [Fact]
        public void CheckUpdate_AsksTheServerAndTakesNoOlderVersion()
        {
            // Next's upper bound is exclusive, so the port lies between 20000 and 39999.
            int Port = new Random().Next(20000, 40000);
            string Url = "http://localhost:" + Port + "/api/v1/version/";
            string Body = null;
            using (HttpListener Server = new HttpListener())
            {
                Server.Prefixes.Add(Url);
                Server.Start();
                Task Answer = Task.Run(() =>
                {
                    // Blocks until the single request arrives; the task serves only that one.
                    HttpListenerContext Context = Server.GetContext();
                    using (StreamReader Reader = new StreamReader(Context.Request.InputStream))
                    {
                        Body = Reader.ReadToEnd();
                    }
                    byte[] Reply = Encoding.UTF8.GetBytes("{\"version\":\"0.0.1\",\"url\":\"http://localhost/old\"}");
                    Context.Response.OutputStream.Write(Reply, 0, Reply.Length);
                    Context.Response.Close();
                });
                LiveUpdate.getVersionV1Url = Url;
                LiveUpdate.CheckUpdate();
                // Waits up to five seconds so that Body is set before the listener is disposed and
                // the body is checked.
                Answer.Wait(5000);
            }
            Assert.Equal("{\"product\":\"PritaTix\",\"version\":\"" + LiveUpdate.CenterVersion + "\"}", Encoding.UTF8.GetString(Convert.FromBase64String(Body)));
            using (RegistryKey Key = Registry.CurrentUser.OpenSubKey(@"Software\PelbeRex\Command Center"))
            {
                // The null-conditional handles a missing Command Center key.
                Assert.NotEqual("TRUE", Key?.GetValue("LiveUpdate"));
            }
            LiveUpdate.CheckUpdate(); // the server is gone
        }
    }
}

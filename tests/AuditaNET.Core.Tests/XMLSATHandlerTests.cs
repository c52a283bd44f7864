/*
 * Checks the XML downloader against a small HTTP server run inside the test. Each test instance
 * opens its own listener on a random local port and its own temp folder. A background thread
 * records each request's Cookie header and answers every request with a tiny XML body. UUIDs
 * starting with MISSING get a 404. Dispose stops the listener and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>Downloads from a small portal on 127.0.0.1 that serves /xml/&lt;uuid&gt; to requests carrying the session cookie.</summary>
    public class XMLSATHandlerTests : IDisposable
    {
        readonly HttpListener portal = new HttpListener();
        readonly string url;
        /// <summary>
        /// xUnit builds a new instance per test, so each test downloads into its own empty folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "auditanet-xml-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Written by the server thread and read by the test, so the server adds to it under a
        /// lock.
        /// </summary>
        readonly List<string> cookies = new List<string>();

        public XMLSATHandlerTests()
        {
            int port = new Random().Next(20000, 60000);
            url = "http://127.0.0.1:" + port + "/xml/";
            portal.Prefixes.Add(url);
            portal.Start();
            // Background, so a server thread still blocked in GetContext does not keep the test
            // process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (portal.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, which ends the loop.
                try { context = portal.GetContext(); } catch (Exception) { return; }
                lock (cookies) cookies.Add(context.Request.Headers["Cookie"]);
                // Segments for "/xml/AAA-1" are "/", "xml/" and "AAA-1", so index 2 is the UUID.
                string uuid = context.Request.Url.Segments[2];
                // The body is written even with a 404, so the client must act on the status code
                // rather than on an empty reply.
                context.Response.StatusCode = uuid.StartsWith("MISSING") ? 404 : 200;
                byte[] body = Encoding.UTF8.GetBytes("<cfdi:Comprobante UUID=\"" + uuid + "\"/>");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            portal.Close();
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        [Fact]
        public void DownloadXmlSavesTheFileNamedAfterItsUuid()
        {
            Assert.True(new XMLSATHandler().downloadXML("AAA-1", folder, url + "AAA-1", "session=42"));

            Assert.Equal("<cfdi:Comprobante UUID=\"AAA-1\"/>", File.ReadAllText(Path.Combine(folder, "AAA-1.xml")));
            // The cookie string is sent unchanged as the request's Cookie header.
            Assert.Equal("session=42", cookies[0]);
            // A 404 from the server comes out of downloadXML as a TimeoutException.
            Assert.Throws<TimeoutException>(() => new XMLSATHandler().downloadXML("MISSING-1", folder, url + "MISSING-1", "session=42"));
        }

        [Fact]
        public void ParallelDownloadSavesEachRowAndStopsOnAMissingFile()
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("UUID");
            rows.Columns.Add("XML");
            rows.Rows.Add("B-1", url + "B-1");
            rows.Rows.Add("B-2", url + "B-2");
            // A row with an empty XML address is skipped, so no B-3 file is written.
            rows.Rows.Add("B-3", "");

            Assert.True(new XMLSATHandler().ParallelDownload(rows, folder, "session=42"));
            Assert.Equal(new[] { "B-1.xml", "B-2.xml" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));

            rows.Rows.Add("MISSING-2", url + "MISSING-2");
            // The MISSING row makes the parallel run fail with an exception whose message starts
            // with the method's name.
            Exception error = Assert.Throws<Exception>(() => new XMLSATHandler().ParallelDownload(rows, folder, "session=42"));
            Assert.StartsWith("XMLSATHandler.ParallelDownload: ", error.Message);
        }
    }
}

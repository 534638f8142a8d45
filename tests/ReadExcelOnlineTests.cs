/*
 * Serves canned CSV from a local HttpListener and points ReadExcelOnline.Host at it, so GetTable
 * runs against known sheets. Each assertion follows its GetTable call directly, so the callback
 * must have run by the time the call returns. The gid 1 sheet checks that rows stop before the End
 * row, dropping the Kick row after it, and that CRLF breaks split into clean cells.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

public class ReadExcelOnlineTests
{
    [Fact]
    public void GetTableReadsTheSheetUpToEnd()
    {
        // Binding to port 0 has the OS pick a free port, which is released and then taken by the
        // HTTP listener.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        Task.Run(() =>
        {
            // The server answers exactly three requests, one for each GetTable call below.
            for (int i = 0; i < 3; i++)
            {
                var c = server.GetContext();
                var q = c.Request.QueryString;
                c.Response.StatusCode = q["key"] == "missing" ? 404 : 200;
                var csv = q["key"] == "K" && q["gid"] == "1" ? "Name,Hp\r\nPunch,10\r\nEnd,\r\nKick,20" : "A,1\nB,2";
                var body = Encoding.UTF8.GetBytes(csv);
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        });
        // Logging goes to a null writer so the 404 case prints nothing.
        UnityEngine.Debug.Output = System.IO.TextWriter.Null;
        var old = ReadExcelOnline.Host;
        ReadExcelOnline.Host = "http://127.0.0.1:" + port;
        try
        {
            List<List<string>> table = null;
            ReadExcelOnline.GetTable("K", "1", t => table = t);
            Assert.Equal(new[] { new List<string> { "Name", "Hp" }, new List<string> { "Punch", "10" } }, table);

            ReadExcelOnline.GetTable("K", "2", t => table = t);
            Assert.Equal(new[] { new List<string> { "A", "1" }, new List<string> { "B", "2" } }, table);

            // A sheet that cannot be had hands nothing on.
            table = null;
            ReadExcelOnline.GetTable("missing", "0", t => table = t);
            Assert.Null(table);
        }
        finally
        {
            // Restoring the static host keeps later code from calling the closed local server.
            ReadExcelOnline.Host = old;
            server.Close();
        }
    }
}

// Stands in for the game's web server (aldaTix.Web.WebGlobal.URL): hands out a placeholder titlebanner.png on this machine.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class BannerServer
{
	const string BANNER = "titlebanner.png";

	// a blank 1x1 PNG
	static readonly byte[] banner = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

	// Starts the server and returns its base URL (http://<loopback>:<free port>/).
	public static string Start()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string url = "http://" + IPAddress.Loopback + ":" + port + "/";
		var listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(() => {
			while (true)
			{
				var ctx = listener.GetContext();
				if (Path.GetFileName(ctx.Request.Url.AbsolutePath) == BANNER) ctx.Response.OutputStream.Write(banner, 0, banner.Length);
				else ctx.Response.StatusCode = 404;
				ctx.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return url;
	}
}

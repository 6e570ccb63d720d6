// Stands in for the game's web server (aldaTix.Web.WebGlobal.URL): serves files of a folder, and a placeholder titlebanner.png, on this machine.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class BannerServer
{
	const string BANNER = "titlebanner.png";

	// Starts the server and returns its base URL (http://<loopback>:<free port>/).
	public static string Start(string folderOrNull)
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string url = "http://" + IPAddress.Loopback + ":" + port + "/";
		var listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		byte[] banner = Png(320, 80);
		new Thread(() => {
			while (true)
			{
				var ctx = listener.GetContext();
				string name = Path.GetFileName(ctx.Request.Url.AbsolutePath);
				string file = folderOrNull == null || name == "" ? null : Path.Combine(folderOrNull, name);
				byte[] body = file != null && File.Exists(file) ? File.ReadAllBytes(file) : name == BANNER ? banner : null;
				if (body == null) ctx.Response.StatusCode = 404;
				else ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return url;
	}

	// A plain grey RGB image.
	static byte[] Png(int w, int h)
	{
		var raw = new MemoryStream();
		using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			for (int y = 0; y < h; y++)
			{
				z.WriteByte(0);
				for (int x = 0; x < w * 3; x++) z.WriteByte(0xC0);
			}
		var png = new MemoryStream();
		png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
		var ihdr = new byte[13];
		BE(ihdr, 0, w); BE(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 2;
		Chunk(png, "IHDR", ihdr);
		Chunk(png, "IDAT", raw.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(Stream s, string type, byte[] data)
	{
		var c = new byte[8 + data.Length + 4];
		BE(c, 0, data.Length);
		for (int i = 0; i < 4; i++) c[4 + i] = (byte)type[i];
		data.CopyTo(c, 8);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < 8 + data.Length; i++)
		{
			crc ^= c[i];
			for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
		}
		BE(c, 8 + data.Length, (int)~crc);
		s.Write(c);
	}

	static void BE(byte[] b, int at, int v)
	{
		for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i));
	}
}

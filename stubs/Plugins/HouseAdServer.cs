// Stand-in for the house-ad server, on this machine only: a small HTTP server on 127.0.0.1 at a
// free port, meant to be named in the proxy setting (http_proxy / HTTP_PROXY) so the fixed address
// HouseAd asks is answered here. The banner request gets "house-vg-<click link>-vg-<image
// address>", the image a blank PNG, the click link asked with &givelink=1 the address to open.
// Not the real server.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class HouseAdServer
{
	/// <summary>
	/// What the house banner's link opens.
	/// </summary>
	public const string GameAddress = "market://details?id=com.example.housegame";

	static TcpListener listener;

	/// <summary>
	/// Starts the server, once per process, and gives its address (http://127.0.0.1:port).
	/// </summary>
	public static string Start()
	{
		lock (typeof(HouseAdServer))
		{
			if (listener == null)
			{
				listener = new TcpListener(IPAddress.Loopback, 0);
				listener.Start();
				Task.Run(Serve);
			}
			return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
		}
	}

	static async Task Serve()
	{
		while (true)
		{
			TcpClient client = await listener.AcceptTcpClientAsync();
			_ = Task.Run(delegate { Answer(client); });
		}
	}

	/// <summary>
	/// One GET, asked as a proxy is (an absolute address) or directly (a path and a Host header).
	/// </summary>
	static void Answer(TcpClient client)
	{
		using (client)
		{
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
			string host = "localhost";
			for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
			{
				if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
			}
			string target = request.Length > 1 ? request[1] : "/";
			Uri address = new Uri(target.StartsWith("/") ? "http://" + host + target : target);
			string site = "http://" + address.Authority;
			string status = "200 OK", type = "text/plain";
			byte[] body;
			if (address.AbsolutePath.EndsWith("/md.request.php")) body = Encoding.ASCII.GetBytes("house-vg-" + site + "/click?ad=1-vg-" + site + "/banner.png");
			else if (address.AbsolutePath == "/banner.png") { body = BlankPng(300, 250); type = "image/png"; }
			else if (address.AbsolutePath == "/click" && address.Query.Contains("givelink=1")) body = Encoding.ASCII.GetBytes(GameAddress);
			else { status = "404 Not Found"; body = Encoding.ASCII.GetBytes("not found"); }
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(body, 0, body.Length);
		}
	}

	/// <summary>
	/// A black 1-bit greyscale PNG of that size.
	/// </summary>
	static byte[] BlankPng(int width, int height)
	{
		MemoryStream pixels = new MemoryStream();
		using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true)) z.Write(new byte[height * (1 + (width + 7) / 8)]);
		byte[] header = new byte[13];
		BinaryPrimitives.WriteInt32BigEndian(header, width);
		BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
		header[8] = 1;
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
		Chunk(png, "IHDR", header);
		Chunk(png, "IDAT", pixels.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(Stream png, string type, byte[] data)
	{
		byte[] typed = new byte[4 + data.Length];
		Encoding.ASCII.GetBytes(type, 0, 4, typed, 0);
		data.CopyTo(typed, 4);
		uint crc = 0xFFFFFFFF;
		foreach (byte b in typed)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		byte[] number = new byte[4];
		BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
		png.Write(number);
		png.Write(typed);
		BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
		png.Write(number);
	}
}

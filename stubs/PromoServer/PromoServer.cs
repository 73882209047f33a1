// Stand-in for the promo server that RenridexAds's URLs name (promo.example): serves ad.png and
// config.txt on 127.0.0.1 to clients that use it as their HTTP proxy, 404 for anything else.
// A TcpListener rather than HttpListener, which would refuse the requests' Host (promo.example).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class PromoServer
{
	readonly TcpListener listener;
	readonly byte[] adPng;

	public int Port { get; }

	// What config.txt serves; starts as the file beside the assembly.
	public string ConfigText { get; set; }

	PromoServer(int port)
	{
		string dir = Path.GetDirectoryName(typeof(PromoServer).Assembly.Location);
		adPng = File.ReadAllBytes(Path.Combine(dir, "ad.png"));
		ConfigText = File.ReadAllText(Path.Combine(dir, "config.txt"));
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	// Port 0 picks a free port.
	public static PromoServer Start(int port = 0)
	{
		PromoServer server = new PromoServer(port);
		Task.Run(server.AcceptLoop);
		return server;
	}

	public void Stop()
	{
		listener.Stop();
	}

	async Task AcceptLoop()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = await listener.AcceptTcpClientAsync();
			}
			catch (Exception)
			{
				// Stop closed the listener.
				return;
			}
			_ = Task.Run(() => Serve(client));
		}
	}

	void Serve(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine()))
			{
			}

			// A proxy request names the absolute URL, a direct one only the path.
			string path = requestLine.Length > 1 ? new Uri(new Uri("http://127.0.0.1/"), requestLine[1]).AbsolutePath : "";
			string status = "200 OK", type = "text/plain";
			byte[] body;
			if (path.EndsWith("/ad.png"))
			{
				body = adPng;
				type = "image/png";
			}
			else if (path.EndsWith("/config.txt"))
			{
				body = Encoding.UTF8.GetBytes(ConfigText);
			}
			else
			{
				status = "404 Not Found";
				body = Encoding.UTF8.GetBytes("Not Found");
			}

			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nContent-Type: " + type + "\r\nConnection: close\r\n\r\n"));
			stream.Write(body);
		}
	}
}

// Test support: the web as the game sees it, one local server behind HTTP_PROXY. It answers every
// request with the network time in its Date header (NetworkTime reads it), or drops the
// connection while Now is null, as an unreachable site would.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class LocalWeb
{
	static volatile object now;
	public static DateTime? Now
	{
		get { return (DateTime?)now; }
		set { now = value; }
	}

	public static string Url { get; private set; }

	static TcpListener listener;

	public static void Start()
	{
		if (listener != null) return;
		listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(Serve) { IsBackground = true }.Start();
	}

	static void Serve()
	{
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			ThreadPool.QueueUserWorkItem(_ => Answer(client));
		}
	}

	static void Answer(TcpClient client)
	{
		using (client)
		{
			NetworkStream stream = client.GetStream();
			byte[] buffer = new byte[8192];
			StringBuilder request = new StringBuilder();
			while (!request.ToString().Contains("\r\n\r\n"))
			{
				int n = stream.Read(buffer, 0, buffer.Length);
				if (n <= 0) return;
				request.Append(Encoding.ASCII.GetString(buffer, 0, n));
			}
			DateTime? now = Now;
			if (now == null) return;
			string head = "HTTP/1.1 200 OK\r\nDate: " + now.Value.ToUniversalTime().ToString("R")
				+ "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
			byte[] bytes = Encoding.ASCII.GetBytes(head);
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}

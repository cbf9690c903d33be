// Stands in for an NTP server: answers SNTP requests on 127.0.0.1, UDP port 123, with this machine's clock (the host and tests point the game's NTP_SERVER setting here).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class SntpServer
{
	public const string Address = "127.0.0.1";
	static UdpClient socket;

	/// <summary>Starts once per process.</summary>
	public static void Start()
	{
		if (socket != null) return;
		// Shared with the stand-ins of other processes (each answers while it lives), or left to an NTP server that holds the port alone.
		UdpClient udp = new UdpClient();
		udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
		try { udp.Client.Bind(new IPEndPoint(IPAddress.Loopback, 123)); }
		catch (SocketException e)
		{
			udp.Dispose();
			if (e.SocketErrorCode != SocketError.AddressAlreadyInUse) throw;
			return;
		}
		socket = udp;
		new Thread(Serve) { IsBackground = true, Name = "SNTP" }.Start();
	}

	static void Serve()
	{
		while (true)
		{
			IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
			byte[] request;
			try { request = socket.Receive(ref from); }
			catch (SocketException) { continue; }
			if (request.Length < 48) continue;
			byte[] reply = new byte[48];
			reply[0] = 0x24; // no leap warning, version 4, mode 4 (server)
			reply[1] = 1; // stratum 1
			Array.Copy(request, 40, reply, 24, 8); // originate = the client's transmit time
			ulong now = Timestamp(DateTime.UtcNow);
			for (int i = 0; i < 8; i++)
			{
				byte b = (byte)(now >> (56 - 8 * i));
				reply[16 + i] = b; // reference
				reply[32 + i] = b; // receive
				reply[40 + i] = b; // transmit
			}
			socket.Send(reply, reply.Length, from);
		}
	}

	/// <summary>Seconds since 1900 in the high 32 bits, the binary fraction in the low 32.</summary>
	static ulong Timestamp(DateTime utc)
	{
		TimeSpan t = utc - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		return ((ulong)t.Ticks / TimeSpan.TicksPerSecond << 32) | ((ulong)(t.Ticks % TimeSpan.TicksPerSecond) << 32) / TimeSpan.TicksPerSecond;
	}
}

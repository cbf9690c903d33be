/*
 * Asks an NTP server for the current UTC time over UDP and reports it through a callback, or
 * reports null when no reply arrives in time. GetTime resolves the host name once, keeping only
 * IPv4 addresses, and each request picks one of them at random. The request then passes through a
 * chain of async socket callbacks, EndConnect to EndSend to EndReceive. These callbacks share one
 * NTPState holding the socket, the 48-byte buffer used for both request and reply, and the
 * caller's callback. They run on thread-pool threads, so the result arrives off Unity's main
 * thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;

public class NTPClient
{
  public const int PORT = 123;

  class NTPState
  {
    byte[] _data;
    Socket _socket;

    public readonly Action<DateTime?> callback;

    public NTPState(Socket socket, Action<DateTime?> callback)
    {
      // Only the first byte of the request is set and the rest stays zero; EndReceive reads the
      // reply into this same array.
      _data = new byte[48];
      _data[0] = 0x1B;
      _socket = socket;

      this.callback = callback;
    }

    public byte[] data
    {
      get { return _data; }
    }

    public Socket socket
    {
      get { return _socket; }
    }
  }

  public string ntpServer;

  IPAddress[] addressList;

  System.Random rnd = new System.Random();

  public NTPClient(string ntpServer)
  {
    this.ntpServer = ntpServer;
  }

  /// <summary>
  /// Starts a request and returns the client, whose cached addresses later GetTime calls can reuse.
  /// </summary>
  public static NTPClient GetTime(string ntpServer, Action<DateTime?> callback)
  {
    NTPClient client = new NTPClient(ntpServer);
    client.GetTime(callback);
    return client;
  }

  void EndGetHostEntry(IAsyncResult iar)
  {
    var entry = Dns.EndGetHostEntry(iar);

    // IPv4 only, as the socket is ("127.0.0.1" resolves back through "localhost", which may also name ::1).
    addressList = Array.FindAll(entry.AddressList, a => a.AddressFamily == AddressFamily.InterNetwork);

    // GetAddressList called with a null callback only fills the address cache and sends no
    // request.
    if (iar.AsyncState != null)
    {
      var cb = iar.AsyncState as Action<DateTime?>;
      GetTimeFromRandomAddress(cb);
    }
  }

  public void GetAddressList(Action<DateTime?> callback)
  {
    Dns.BeginGetHostEntry(ntpServer, new AsyncCallback(EndGetHostEntry), callback);
  }

  void EndConnect(IAsyncResult iar)
  {
    var state = iar.AsyncState as NTPState;

    state.socket.EndConnect(iar);
    state.socket.BeginSend(state.data, 0, state.data.Length, SocketFlags.None, new AsyncCallback(EndSend), state);
  }

  void EndSend(IAsyncResult iar)
  {
    var state = iar.AsyncState as NTPState;

    state.socket.EndSend(iar);
    // BeginReceive ignores ReceiveTimeout: closing the socket once it has passed ends a receive
    // that no reply completes.
    Task.Delay(state.socket.ReceiveTimeout).ContinueWith(t => state.socket.Close());
    state.socket.BeginReceive(state.data, 0, state.data.Length, SocketFlags.None, new AsyncCallback(EndReceive), state);
  }

  void EndReceive(IAsyncResult iar)
  {
    var state = iar.AsyncState as NTPState;

    try
    {
      state.socket.EndReceive(iar);
    }
    catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
    {
      // No reply in time, or the server refused it: no time.
      state.socket.Close();
      state.callback(null);
      return;
    }
    state.socket.Close();

    var o = state.data;
    // The reply's transmit timestamp sits in bytes 40 to 47 as big-endian whole seconds since
    // 1900, followed by a fraction of 2^32.
    ulong intpart = (ulong)o[40] << 24 | (ulong)o[41] << 16 | (ulong)o[42] << 8 | (ulong)o[43];
    ulong fractpart = (ulong)o[44] << 24 | (ulong)o[45] << 16 | (ulong)o[46] << 8 | (ulong)o[47];

    // Example: intpart 3900000000 and fractpart 0x80000000 give 3900000000000 plus 500
    // milliseconds; the products stay well inside ulong.
    ulong milliseconds = (intpart * 1000) + ((fractpart * 1000) / 0x100000000L);
    DateTime networkDateTime = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds((long)milliseconds);

    state.callback(networkDateTime);
  }

  void GetTimeFromRandomAddress(Action<DateTime?> callback)
  {
    var ep = new IPEndPoint(addressList[rnd.Next(0, addressList.Length)], PORT);
    var s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
    // EndSend closes the socket once this has passed without a reply.
    s.ReceiveTimeout = 3000;

    var state = new NTPState(s, callback);
    s.BeginConnect(ep, new AsyncCallback(EndConnect), state);
  }

  public void GetTime(Action<DateTime?> callback)
  {
    // DNS runs only while no addresses are cached; later calls skip it.
    if (addressList == null || addressList.Length == 0)
      GetAddressList(callback);
    else
      GetTimeFromRandomAddress(callback);
  }
}

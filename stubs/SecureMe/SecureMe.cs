// Stands in for the SecureMe plug-in's SecureMe: the save files' format, UTF-8 bytes XORed with a rolling key, then Base64.
using System;
using System.Text;

public static class SecureMe
{
	private static readonly byte[] key = Encoding.UTF8.GetBytes("SecureMe stand-in");

	public static string Encrypt(string text)
	{
		return Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(text)));
	}

	public static string Decrypt(string text)
	{
		return Encoding.UTF8.GetString(Mix(Convert.FromBase64String(text)));
	}

	private static byte[] Mix(byte[] bytes)
	{
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] ^= (byte)(key[i % key.Length] + i);
		}
		return bytes;
	}
}

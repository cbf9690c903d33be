// Stands in for the SecureMe plug-in's SecureString: a string held as its characters XORed with a mask; null converts to and from null.
using System.Linq;

public class SecureString
{
	private const char mask = (char)0x2E5A;
	private readonly char[] masked;

	private SecureString(string value)
	{
		masked = value.Select(c => (char)(c ^ mask)).ToArray();
	}

	public static implicit operator string(SecureString value)
	{
		return (object)value == null ? null : new string(value.masked.Select(c => (char)(c ^ mask)).ToArray());
	}

	public static implicit operator SecureString(string value)
	{
		return (object)value == null ? null : new SecureString(value);
	}

	public override string ToString()
	{
		return this;
	}
}

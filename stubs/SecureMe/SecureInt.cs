// Stands in for the SecureMe plug-in's SecureInt: an int held XORed with a mask (a default SecureInt is 0).
public struct SecureInt
{
	private static int nextMask = 0x5A3C96E1;
	private int masked;
	private int mask;

	public SecureInt(int value)
	{
		mask = NextMask();
		masked = value ^ mask;
	}

	internal static int NextMask()
	{
		return nextMask = nextMask * 1103515245 + 12345;
	}

	public static implicit operator int(SecureInt value)
	{
		return value.masked ^ value.mask;
	}

	public static implicit operator SecureInt(int value)
	{
		return new SecureInt(value);
	}

	public static SecureInt operator ++(SecureInt value)
	{
		return new SecureInt((int)value + 1);
	}

	public override string ToString()
	{
		return ((int)this).ToString();
	}
}

// Stands in for the SecureMe plug-in's SecureFloat: a float held with its bits XORed with a mask (a default SecureFloat is 0).
using System;

public struct SecureFloat
{
	private int masked;
	private int mask;

	public SecureFloat(float value)
	{
		mask = SecureInt.NextMask();
		masked = BitConverter.SingleToInt32Bits(value) ^ mask;
	}

	public static implicit operator float(SecureFloat value)
	{
		return BitConverter.Int32BitsToSingle(value.masked ^ value.mask);
	}

	public static implicit operator SecureFloat(float value)
	{
		return new SecureFloat(value);
	}

	public override string ToString()
	{
		return ((float)this).ToString();
	}
}

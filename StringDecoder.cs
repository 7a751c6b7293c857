/// <summary>
/// XORs each character's low byte with the string length minus its position and its high byte with
/// its position, then interns the new string. For example, in a 3-character string, position 0 has
/// its low byte XORed with 3 and its high byte left unchanged.
/// </summary>
public class StringDecoder
{
	public static string Decode(string text)
	{
		int length = text.Length;
		char[] chars = new char[length];
		for (int i = 0; i < chars.Length; i++)
		{
			char c = text[i];
			byte low = (byte)(c ^ length - i);
			byte high = (byte)(c >> 8 ^ i);
			chars[i] = (char)(high << 8 | low);
		}
		return string.Intern(new string(chars));
	}
}

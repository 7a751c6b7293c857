/*
 * Checks a product key locally, confirms it with a remote web service, and records it in the
 * registry. verifyKey saves keyName and applicationKeyCode into fields, then calls IsKeyValid.
 * IsKeyValid reads the thirteenth character as a key index, picks a code string with
 * GetEncryptCode and passes the other 24 characters to DecodeKey. DecodeKey shifts each character
 * down by the index and subtracts it from the matching code character modulo 36, using the
 * CharToIndex and IndexToChar tables, and ReorderKey then permutes the result. A key that passes
 * is sent with a WMI machine identifier, and the server's reply decides the returned string and
 * whether the registry is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Net;
using Microsoft.Win32;

namespace JalvoDor
{
	public class ModCDKey
	{
		private const string KeyCharacters = "ABCDEFGHIJKLMNOPQRTUVWXYZ0123456789";

		private const long LetterMin = 0L;

		private const long LetterMax = 31L;

		private const long DigitMin = 0L;

		private const long DigitMax = 9L;

		/// <summary>
		/// Returns the server's reply when the key passes the local check, the request succeeds and
		/// the reply is not one of two fixed rejection strings. Otherwise it returns a fixed error
		/// string. A null userKey throws from Replace before any check runs.
		/// </summary>
		public string verifyKey(string userKey, string keyName, string applicationKeyCode, int keyCodeLength)
		{
			string Expression = StringDecoder.Decode("/İ");
			// Both fields must be set before IsKeyValid runs, because it compares against
			// _applicationKeyCode, and the registry path below is built from _keyName.
			this._keyName = keyName;
			this._applicationKeyCode = applicationKeyCode;
			userKey = userKey.Replace(StringDecoder.Decode(","), StringDecoder.Decode(""));
			try
			{
				// A key shorter than 13 characters makes Substring throw, and a non-digit makes
				// Convert throw. The bare catch turns both into the invalid result. At this point
				// only the first character has been removed.
				Convert.ToInt32(userKey.Substring(12, 1));
			}
			catch
			{
				return Expression;
			}
			bool flag = false;
			flag = this.IsKeyValid(userKey);
			string result;
			if (!flag)
			{
				result = Expression;
			}
			else
			{
				string str = "";
				// The machine identifier is read only for keys that passed the local check. A null
				// property value would throw here, outside any try.
				string str2 = this.GetMachineId();
				// The query holds five values in this order: the stripped key, the machine id,
				// keyName, keyCodeLength and applicationKeyCode, each inserted as it stands.
				str = string.Concat(new string[]
				{
					StringDecoder.Decode("<űȼ"),
					userKey,
					StringDecoder.Decode("%Ūȼ"),
					str2,
					StringDecoder.Decode("%ůȼ"),
					keyName,
					StringDecoder.Decode("%Ŭȼ"),
					keyCodeLength.ToString(),
					StringDecoder.Decode("%šȼ"),
					applicationKeyCode
				});
				HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(StringDecoder.Decode("") + str);
				httpWebRequest.Proxy = new WebProxy(StringDecoder.Decode(""));
				httpWebRequest.Method = StringDecoder.Decode("DŇɕ");
				// With KeepAlive false the connection is closed after this single request.
				httpWebRequest.KeepAlive = false;
				string text = StringDecoder.Decode("");
				try
				{
					// GetResponse throws a WebException for network failures and for error status
					// codes. The catch below maps every such exception to one fixed
					// connection-error string.
					WebResponse webResponse = httpWebRequest.GetResponse();
					StreamReader streamReader = new StreamReader(webResponse.GetResponseStream());
					text = streamReader.ReadToEnd();
					streamReader.Dispose();
					streamReader.Close();
				}
				catch (Exception)
				{
					Expression = StringDecoder.Decode(".Ļȶ");
					result = Expression;
					return result;
				}
				// The two replies checked here are returned unchanged, with no registry write.
				// Every other reply counts as acceptance.
				bool isNotInvalid = text != StringDecoder.Decode("/İ");
				if (!isNotInvalid)
				{
					result = text;
					return result;
				}
				bool isNotRegProblem = text != StringDecoder.Decode(".Ļȸ");
				if (!isNotRegProblem)
				{
					result = text;
					return result;
				}
				try
				{
					// The subkey under HKEY_LOCAL_MACHINE is opened writable, or created if it is
					// missing. Writing there usually needs administrator rights, and any failure
					// falls to the catch, which returns the registry-error string.
					RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(StringDecoder.Decode("") + this._keyName, true);
					if (registryKey == null)
					{
						registryKey = Registry.LocalMachine.CreateSubKey(StringDecoder.Decode("") + this._keyName);
					}
					// The stored key has only the first character removed, the same form that was
					// sent to the server.
					registryKey.SetValue(StringDecoder.Decode(""), userKey);
					Expression = text;
				}
				catch
				{
					Expression = StringDecoder.Decode(".Ļȹ");
				}
				result = Expression;
			}
			return result;
		}

		/// <summary>
		/// Returns true only when these checks pass in order. First, after every occurrence of two
		/// fixed characters is removed, exactly 25 characters remain. Next, the other 24 characters
		/// decode without an exception. Then decoded characters 7–12 equal _applicationKeyCode.
		/// Finally, the last decoded character is a digit equal to the key index taken from
		/// position 13.
		/// </summary>
		private bool IsKeyValid(string userKey)
		{
			string text = null;
			int num = 0;
			int num2 = 0;
			userKey = userKey.Replace(StringDecoder.Decode(","), StringDecoder.Decode(""));
			userKey = userKey.Replace(StringDecoder.Decode("!"), StringDecoder.Decode(""));
			int length = userKey.Length;
			int num3 = 25;
			bool result = false;
			if (length != num3)
			{
				result = false;
			}
			else
			{
				// This parse is not inside a try. If the second removal moved a non-digit into
				// position 12, the FormatException leaves verifyKey.
				num = int.Parse(userKey.Substring(12, 1));
				// The 24 characters around the index digit are joined, positions 0–11 and 13–24.
				// Trim removes only whitespace, which the length check already counted.
				text = userKey.Substring(0, 12).Trim() + userKey.Substring(13).Trim();
				string text2 = null;
				try
				{
					// Exceptions from decoding make the key invalid. Index 0 maps to keyCode9 in
					// GetEncryptCode.
					text2 = this.DecodeKey(text, this.GetEncryptCode(num), num);
				}
				catch (Exception)
				{
					result = false;
					return result;
				}
				string text3 = StringDecoder.Decode("");
				text3 = text2.Substring(0, 6);
				bool flag = string.IsNullOrEmpty(text3);
				if (flag)
				{
					result = false;
				}
				else
				{
					string text4 = null;
					text4 = text2.Substring(6, 6);
					// String equality here is ordinal and case-sensitive, so the six decoded
					// characters must match applicationKeyCode exactly.
					bool keyCodeMatches = text4 == this._applicationKeyCode;
					if (!keyCodeMatches)
					{
						result = false;
					}
					else
					{
						for (int num4 = 12; num4 <= 23; num4++)
						{
							try
							{
								Convert.ToInt32(text2.Substring(num4, 1));
							}
							catch (Exception)
							{
								break;
							}
						}
						try
						{
							// The key's own index digit has to come back as the last decoded
							// character. For example, a key with index digit 4 is accepted only
							// when decoded position 23 is 4.
							num2 = int.Parse(text2.Substring(23, 1));
						}
						catch
						{
							result = false;
							return result;
						}
						bool indexDiffers = num2 != num;
						if (!indexDiffers)
						{
							result = true;
						}
						else
						{
							result = false;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// For each position i from 0 to 23 it takes character i+1 (Mid is 1-based) of the
		/// upper-cased key and shifts it down by keyIndex. It then subtracts that value from
		/// character i+1 of the code string. The same literal ShiftChar compares against its first
		/// branch is passed, which selects subtraction. A code string shorter than 24 characters,
		/// or an unknown character, throws inside the loop. The partial text then reaches
		/// ReorderKey, which rejects any length other than 24.
		/// </summary>
		private string DecodeKey(string ES_KEY, string keyEncryptCode, int keyIndex)
		{
			string text = null;
			string text2 = null;
			string text3 = null;
			try
			{
				for (int i = 0; i <= 23; i++)
				{
					text3 = this.ShiftChar(keyIndex, StringDecoder.Decode("M"), ModCDKey.Mid(ES_KEY.ToUpper(), i + 1, 1));
					text2 = this.SubtractChars(text3, ModCDKey.Mid(keyEncryptCode.ToUpper(), i + 1, 1));
					// text starts as null. Concatenating a string onto null in C# yields that
					// string, so the first pass needs no special case.
					text += text2;
					text3 = StringDecoder.Decode("");
					text2 = StringDecoder.Decode("");
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message, this.p_Message);
			}
			text = this.ReorderKey(text);
			return text;
		}

		/// <summary>
		/// Permutes a 24-character string into the blocks at positions 0–1, 8–9, 14–15, 2–7, 10–13
		/// and 16–23, in that order, so the length stays 24. Any other length is logged and
		/// answered with a fixed literal.
		/// </summary>
		private string ReorderKey(string regNewChar)
		{
			string text = null;
			int length = regNewChar.Length;
			int expectedLength = 24;
			if (length == expectedLength)
			{
				text = regNewChar.Substring(0, 2);
				text += regNewChar.Substring(8, 2);
				text += regNewChar.Substring(14, 2);
				text += regNewChar.Substring(2, 6);
				text += regNewChar.Substring(10, 4);
				text += regNewChar.Substring(16);
			}
			else
			{
				Console.WriteLine(StringDecoder.Decode(""), this.p_Message);
				string result = StringDecoder.Decode("");
				return result;
			}
			return text;
		}

		/// <summary>
		/// The character is converted to its index 0–35. key_index is then subtracted or added,
		/// depending on which of two literals sign equals, and the result is mapped back to a
		/// character. Example: subtracting key_index 5 from index 3 gives −2, and wrapping gives
		/// 34.
		/// </summary>
		private string ShiftChar(int key_index, string sign, string keyValue)
		{
			int num = 0;
			num = int.Parse(this.CharToIndex(keyValue));
			if (sign == StringDecoder.Decode("M"))
			{
				num = num - key_index;
			}
			else if (sign == StringDecoder.Decode("S"))
			{
				num += key_index;
			}
			// Only one wrap step is applied. This is enough while key_index stays within 0–35, and
			// IsKeyValid passes only a single digit.
			if (num > 35)
			{
				num -= 36;
			}
			else if (num < 0)
			{
				num += 36;
			}
			return this.IndexToChar(num.ToString());
		}

		/// <summary>
		/// Values 1 through 10 select keyCode1 through keyCode10. Every other value, 0 included,
		/// selects keyCode9.
		/// </summary>
		private string GetEncryptCode(int i)
		{
			string result = null;
			int num = i;
			int num2 = num;
			if (num2 != 1)
			{
				if (num2 != 2)
				{
					if (num2 != 3)
					{
						if (num2 != 4)
						{
							if (num2 != 5)
							{
								if (num2 != 6)
								{
									if (num2 != 7)
									{
										if (num2 != 8)
										{
											if (num2 != 9)
											{
												if (num2 != 10)
												{
													result = this.keyCode9;
												}
												else
												{
													result = this.keyCode10;
												}
											}
											else
											{
												result = this.keyCode9;
											}
										}
										else
										{
											result = this.keyCode8;
										}
									}
									else
									{
										result = this.keyCode7;
									}
								}
								else
								{
									result = this.keyCode6;
								}
							}
							else
							{
								result = this.keyCode5;
							}
						}
						else
						{
							result = this.keyCode4;
						}
					}
					else
					{
						result = this.keyCode3;
					}
				}
				else
				{
					result = this.keyCode2;
				}
			}
			else
			{
				result = this.keyCode1;
			}
			return result;
		}

		/// <summary>
		/// Returns the character for (index of key2 − index of key1) modulo 36. Both indices are
		/// 0–35, so the difference lies in −35..35 and only the negative branch can fire. Example:
		/// key1 at 20 and key2 at 5 give −15, which wraps to 21.
		/// </summary>
		private string SubtractChars(string key1, string key2)
		{
			string text = null;
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			num = int.Parse(this.CharToIndex(key1.ToUpper()));
			num2 = int.Parse(this.CharToIndex(key2.ToUpper()));
			num3 = num2 - num;
			if (num3 > 35)
			{
				num3 -= 36;
			}
			else if (num3 < 0)
			{
				num3 += 36;
			}
			text = text + this.IndexToChar(num3.ToString());
			return text;
		}

		/// <summary>
		/// The input is the text form of an index, as written by int.ToString, and the return value
		/// is that index's character. EncodeTable is shared and static, built on first use. Case n
		/// returns the same literal that DecodeTable maps to n, so this method and CharToIndex
		/// invert each other over all 36 entries. Null or unknown input returns the fallback
		/// literal.
		/// </summary>
		private string IndexToChar(string i)
		{
			if (i != null)
			{
				if (LookupTables.EncodeTable == null)
				{
					LookupTables.EncodeTable = new Dictionary<string, int>(36)
					{
						{ StringDecoder.Decode("1"), 0 },
						{ StringDecoder.Decode("0"), 1 },
						{ StringDecoder.Decode("3"), 2 },
						{ StringDecoder.Decode("2"), 3 },
						{ StringDecoder.Decode("5"), 4 },
						{ StringDecoder.Decode("4"), 5 },
						{ StringDecoder.Decode("7"), 6 },
						{ StringDecoder.Decode("6"), 7 },
						{ StringDecoder.Decode("9"), 8 },
						{ StringDecoder.Decode("8"), 9 },
						{ StringDecoder.Decode("3ı"), 10 },
						{ StringDecoder.Decode("3İ"), 11 },
						{ StringDecoder.Decode("3ĳ"), 12 },
						{ StringDecoder.Decode("3Ĳ"), 13 },
						{ StringDecoder.Decode("3ĵ"), 14 },
						{ StringDecoder.Decode("3Ĵ"), 15 },
						{ StringDecoder.Decode("3ķ"), 16 },
						{ StringDecoder.Decode("3Ķ"), 17 },
						{ StringDecoder.Decode("3Ĺ"), 18 },
						{ StringDecoder.Decode("3ĸ"), 19 },
						{ StringDecoder.Decode("0ı"), 20 },
						{ StringDecoder.Decode("0İ"), 21 },
						{ StringDecoder.Decode("0ĳ"), 22 },
						{ StringDecoder.Decode("0Ĳ"), 23 },
						{ StringDecoder.Decode("0ĵ"), 24 },
						{ StringDecoder.Decode("0Ĵ"), 25 },
						{ StringDecoder.Decode("0ķ"), 26 },
						{ StringDecoder.Decode("0Ķ"), 27 },
						{ StringDecoder.Decode("0Ĺ"), 28 },
						{ StringDecoder.Decode("0ĸ"), 29 },
						{ StringDecoder.Decode("1ı"), 30 },
						{ StringDecoder.Decode("1İ"), 31 },
						{ StringDecoder.Decode("1ĳ"), 32 },
						{ StringDecoder.Decode("1Ĳ"), 33 },
						{ StringDecoder.Decode("1ĵ"), 34 },
						{ StringDecoder.Decode("1Ĵ"), 35 }
					};
				}
				int value;
				if (LookupTables.EncodeTable.TryGetValue(i, out value))
				{
					switch (value)
					{
					case 0:
						return StringDecoder.Decode("@");
					case 1:
						return StringDecoder.Decode("C");
					case 2:
						return StringDecoder.Decode("B");
					case 3:
						return StringDecoder.Decode("E");
					case 4:
						return StringDecoder.Decode("D");
					case 5:
						return StringDecoder.Decode("G");
					case 6:
						return StringDecoder.Decode("F");
					case 7:
						return StringDecoder.Decode("I");
					case 8:
						return StringDecoder.Decode("H");
					case 9:
						return StringDecoder.Decode("K");
					case 10:
						return StringDecoder.Decode("J");
					case 11:
						return StringDecoder.Decode("M");
					case 12:
						return StringDecoder.Decode("L");
					case 13:
						return StringDecoder.Decode("O");
					case 14:
						return StringDecoder.Decode("N");
					case 15:
						return StringDecoder.Decode("Q");
					case 16:
						return StringDecoder.Decode("P");
					case 17:
						return StringDecoder.Decode("S");
					case 18:
						return StringDecoder.Decode("R");
					case 19:
						return StringDecoder.Decode("U");
					case 20:
						return StringDecoder.Decode("T");
					case 21:
						return StringDecoder.Decode("W");
					case 22:
						return StringDecoder.Decode("V");
					case 23:
						return StringDecoder.Decode("Y");
					case 24:
						return StringDecoder.Decode("X");
					case 25:
						return StringDecoder.Decode("[");
					case 26:
						return StringDecoder.Decode("1");
					case 27:
						return StringDecoder.Decode("0");
					case 28:
						return StringDecoder.Decode("3");
					case 29:
						return StringDecoder.Decode("2");
					case 30:
						return StringDecoder.Decode("5");
					case 31:
						return StringDecoder.Decode("4");
					case 32:
						return StringDecoder.Decode("7");
					case 33:
						return StringDecoder.Decode("6");
					case 34:
						return StringDecoder.Decode("9");
					case 35:
						return StringDecoder.Decode("8");
					}
				}
			}
			return StringDecoder.Decode("");
		}

		/// <summary>
		/// The inverse of IndexToChar: DecodeTable gives the character's index, and the switch
		/// returns the text form that int.Parse reads in ShiftChar and SubtractChars. Case n
		/// returns the literal EncodeTable maps to n.
		/// </summary>
		private string CharToIndex(string i)
		{
			if (i != null)
			{
				if (LookupTables.DecodeTable == null)
				{
					LookupTables.DecodeTable = new Dictionary<string, int>(36)
					{
						{ StringDecoder.Decode("@"), 0 },
						{ StringDecoder.Decode("C"), 1 },
						{ StringDecoder.Decode("B"), 2 },
						{ StringDecoder.Decode("E"), 3 },
						{ StringDecoder.Decode("D"), 4 },
						{ StringDecoder.Decode("G"), 5 },
						{ StringDecoder.Decode("F"), 6 },
						{ StringDecoder.Decode("I"), 7 },
						{ StringDecoder.Decode("H"), 8 },
						{ StringDecoder.Decode("K"), 9 },
						{ StringDecoder.Decode("J"), 10 },
						{ StringDecoder.Decode("M"), 11 },
						{ StringDecoder.Decode("L"), 12 },
						{ StringDecoder.Decode("O"), 13 },
						{ StringDecoder.Decode("N"), 14 },
						{ StringDecoder.Decode("Q"), 15 },
						{ StringDecoder.Decode("P"), 16 },
						{ StringDecoder.Decode("S"), 17 },
						{ StringDecoder.Decode("R"), 18 },
						{ StringDecoder.Decode("U"), 19 },
						{ StringDecoder.Decode("T"), 20 },
						{ StringDecoder.Decode("W"), 21 },
						{ StringDecoder.Decode("V"), 22 },
						{ StringDecoder.Decode("Y"), 23 },
						{ StringDecoder.Decode("X"), 24 },
						{ StringDecoder.Decode("["), 25 },
						{ StringDecoder.Decode("1"), 26 },
						{ StringDecoder.Decode("0"), 27 },
						{ StringDecoder.Decode("3"), 28 },
						{ StringDecoder.Decode("2"), 29 },
						{ StringDecoder.Decode("5"), 30 },
						{ StringDecoder.Decode("4"), 31 },
						{ StringDecoder.Decode("7"), 32 },
						{ StringDecoder.Decode("6"), 33 },
						{ StringDecoder.Decode("9"), 34 },
						{ StringDecoder.Decode("8"), 35 }
					};
				}
				int value;
				if (LookupTables.DecodeTable.TryGetValue(i, out value))
				{
					switch (value)
					{
					case 0:
						return StringDecoder.Decode("1");
					case 1:
						return StringDecoder.Decode("0");
					case 2:
						return StringDecoder.Decode("3");
					case 3:
						return StringDecoder.Decode("2");
					case 4:
						return StringDecoder.Decode("5");
					case 5:
						return StringDecoder.Decode("4");
					case 6:
						return StringDecoder.Decode("7");
					case 7:
						return StringDecoder.Decode("6");
					case 8:
						return StringDecoder.Decode("9");
					case 9:
						return StringDecoder.Decode("8");
					case 10:
						return StringDecoder.Decode("3ı");
					case 11:
						return StringDecoder.Decode("3İ");
					case 12:
						return StringDecoder.Decode("3ĳ");
					case 13:
						return StringDecoder.Decode("3Ĳ");
					case 14:
						return StringDecoder.Decode("3ĵ");
					case 15:
						return StringDecoder.Decode("3Ĵ");
					case 16:
						return StringDecoder.Decode("3ķ");
					case 17:
						return StringDecoder.Decode("3Ķ");
					case 18:
						return StringDecoder.Decode("3Ĺ");
					case 19:
						return StringDecoder.Decode("3ĸ");
					case 20:
						return StringDecoder.Decode("0ı");
					case 21:
						return StringDecoder.Decode("0İ");
					case 22:
						return StringDecoder.Decode("0ĳ");
					case 23:
						return StringDecoder.Decode("0Ĳ");
					case 24:
						return StringDecoder.Decode("0ĵ");
					case 25:
						return StringDecoder.Decode("0Ĵ");
					case 26:
						return StringDecoder.Decode("0ķ");
					case 27:
						return StringDecoder.Decode("0Ķ");
					case 28:
						return StringDecoder.Decode("0Ĺ");
					case 29:
						return StringDecoder.Decode("0ĸ");
					case 30:
						return StringDecoder.Decode("1ı");
					case 31:
						return StringDecoder.Decode("1İ");
					case 32:
						return StringDecoder.Decode("1ĳ");
					case 33:
						return StringDecoder.Decode("1Ĳ");
					case 34:
						return StringDecoder.Decode("1ĵ");
					case 35:
						return StringDecoder.Decode("1Ĵ");
					}
				}
			}
			return StringDecoder.Decode("");
		}

		/// <summary>
		/// token is 1-based. Substring throws when token is below 1 or when the range runs past the
		/// end.
		/// </summary>
		private static string Mid(string pwd, int token, int len)
		{
			string result = pwd.Substring(token - 1, len);
			return result;
		}

		/// <summary>
		/// Lists every instance of one WMI class and reads a single property from the first
		/// instance returned, then stops. The enumerator is disposed in the finally block even if
		/// reading the property throws.
		/// </summary>
		private string GetMachineId()
		{
			string text = string.Empty;
			ManagementClass managementClass = new ManagementClass(StringDecoder.Decode(""));
			ManagementObjectCollection instances = managementClass.GetInstances();
			ManagementObjectCollection.ManagementObjectEnumerator enumerator = instances.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ManagementObject managementObject = (ManagementObject)enumerator.Current;
					if (text == StringDecoder.Decode(""))
					{
						text = managementObject.Properties[StringDecoder.Decode("")].Value.ToString();
						break;
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					((IDisposable)enumerator).Dispose();
				}
			}
			return text;
		}

		/// <summary>
		/// This value is passed as the format argument to Console.WriteLine when DecodeKey or
		/// ReorderKey logs a failure.
		/// </summary>
		public string p_Message = StringDecoder.Decode("");

		/// <summary>
		/// Each keyCode field is a code string chosen by GetEncryptCode. DecodeKey reads its first
		/// 24 characters after upper-casing them.
		/// </summary>
		private string keyCode9 = StringDecoder.Decode("");

		private string keyCode8 = StringDecoder.Decode("");

		private string keyCode7 = StringDecoder.Decode("");

		private string keyCode6 = StringDecoder.Decode("");

		private string keyCode5 = StringDecoder.Decode("");

		private string keyCode4 = StringDecoder.Decode("");

		private string keyCode3 = StringDecoder.Decode("");

		private string keyCode2 = StringDecoder.Decode("");

		private string keyCode1 = StringDecoder.Decode("");

		private string keyCode10 = StringDecoder.Decode("");

		/// <summary>
		/// Compared with decoded characters 7–12 in IsKeyValid. verifyKey overwrites it on every
		/// call.
		/// </summary>
		public string _applicationKeyCode = StringDecoder.Decode("");

		/// <summary>
		/// Appended to the registry path, and sent to the server as a query value, by verifyKey,
		/// which sets it on every call.
		/// </summary>
		public string _keyName = StringDecoder.Decode("");
	}

	public enum keycode
	{
		Invalid = -1,
		MaxUsageExceed = -99,
		RegProblemwithKey = -98,
		NetConnectionProblem = -97
	}
}

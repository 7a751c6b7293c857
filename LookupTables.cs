/*
 * Holds the two static dictionaries that ModCDKey builds on first use.
 */
using System.Collections.Generic;

internal class LookupTables
{
	internal static Dictionary<string, int> EncodeTable;

	internal static Dictionary<string, int> DecodeTable;
}

/*
 * Runs one key verification with fixed arguments and a key-code length of 1, then shows the
 * returned string in a message box.
 */
using System;
using System.Windows.Forms;
using JalvoDor;

namespace RegistrationApp
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			ModCDKey modCDKey = new ModCDKey();
			string text = modCDKey.verifyKey(StringDecoder.Decode(""), StringDecoder.Decode(""), StringDecoder.Decode(""), 1);
			MessageBox.Show(text, StringDecoder.Decode(""));
		}
	}
}

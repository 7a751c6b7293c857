/*
 * Wraps file writes, deletes and copies so that a failure shows a modal prompt instead of
 * throwing, and returns one of the Constants result codes. On a Retry answer each helper calls
 * itself again, so attempts repeat until the operation succeeds or the user picks another answer.
 * The isLog overloads skip the prompt and return ACTIONFAILED instead. The SoltazoMessageBox
 * overloads pick a dialog form by type, pass text and help settings through that form's static
 * fields, show it modally, and read the form's static result after it closes.
 */
using System;
using System.Windows.Forms;
using System.IO;
using NPOI;
using NPOI.HSSF;
using NPOI.HSSF.UserModel;
using NPOI.POIFS;

namespace VelmeDor
{
	/// <summary>
	/// Summary description for FileRW.
	/// </summary>
	public class SoltazoFileRW
	{
		/// <summary>
		/// Icon code read by the next SoltazoMsgBox or SoltazoMsgBoxYN Load handler, which resets
		/// it to 0 afterwards; only the six-argument SoltazoMessageBox sets it.
		/// </summary>
		public static int _iconToDisplay=0;
		public static int SoltazoWriteToStream(string path, string msg, bool append)
		{
			StreamWriter sw;
			DialogResult dr;
				try
				{
					// Appending writes in the system ANSI code page, while the overwrite branch
					// uses the StreamWriter default encoding (UTF-8), so the encoding depends on
					// the append flag.
					if(append)
					{
						sw = new StreamWriter(path, true,System.Text.Encoding.Default);
					}
					else
					{
						sw = new StreamWriter(path);
					}
					using (sw)
					{
						sw.WriteLine(msg);
						sw.Flush();
						sw.Close();
					}
				}
				catch(Exception ex)
				{
					// Every exception is reported as write protection; answers other than Retry or
					// Cancel leave the catch and reach the ACTIONSUCCESS return.
					dr = SoltazoMessageBox(path + " file is write protected., close the program which is using this file. Press ok or cancel.", "", Constants.WARNING_ICON);
					if(dr == DialogResult.Retry)
					{
						// Each Retry recurses, so a file that stays locked keeps prompting until
						// the user chooses differently.
						return SoltazoWriteToStream(path, msg, append);
					}
					else if (dr == DialogResult.Cancel)
					{
						return Constants.ACTIONCANCEL;
					}
				}
			return Constants.ACTIONSUCCESS;
		}
		public static int SoltazoWriteToStream(string path, string msg, bool append, bool isLog)
		{
			StreamWriter sw;
			DialogResult dr;
				try
				{
					if(append)
					{
						sw = new StreamWriter(path, true, System.Text.Encoding.Default);
					}
					else
					{
						sw = new StreamWriter(path);
					}
					using (sw)
					{
						sw.WriteLine(msg);
						sw.Flush();
						sw.Close();
					}
				}
				catch(Exception ex)
				{
					// Log writes never prompt, so a locked log file fails quietly with
					// ACTIONFAILED.
					if(isLog == false)
					{
						dr = SoltazoMessageBox(path + " file is write protected., close the program which is using this file. Press ok or cancel.", "", Constants.WARNING_ICON);
						if(dr == DialogResult.Retry)
						{
							// Retry goes through the three-argument overload, so any later failure
							// always prompts even for a log file.
							return SoltazoWriteToStream(path, msg, append);
						}
						else if (dr == DialogResult.Cancel)
						{
							return Constants.ACTIONCANCEL;
						}
					}
					else
					{
						return Constants.ACTIONFAILED;
					}
				}
			return Constants.ACTIONSUCCESS;
		}
		public static int SoltazoFileDelete(string path)
		{
			DialogResult dr;
			// A missing file returns FILENOTFOUND without prompting.
			if (File.Exists(path)) 
			{
				try
				{
					File.Delete(path);
				}
				catch(Exception ex)
				{
					dr = SoltazoMessageBox(path + " file is write protected., close the program which is using this file. Press ok or cancel.", "", Constants.WARNING_ICON);
					if(dr == DialogResult.Retry)
					{
						return SoltazoFileDelete(path);
					}
					else if (dr == DialogResult.Cancel)
					{
						return Constants.ACTIONCANCEL;
					}
				}
				return Constants.ACTIONSUCCESS;
			}
			else
			{
				return Constants.FILENOTFOUND;
			}
		}
		public static int SoltazoFileDelete(string path, bool isLog)
		{
			DialogResult dr;
			if (File.Exists(path)) 
			{
				try
				{
					File.Delete(path);
				}
				catch(Exception ex)
				{
					if(isLog == false)
					{
						dr = SoltazoMessageBox(path + " file is write protected., close the program which is using this file. Press ok or cancel.", "", Constants.WARNING_ICON);
						if(dr == DialogResult.Retry)
						{
							// Retry keeps isLog false, so it prompts again on the next failure.
							return SoltazoFileDelete(path, false);
						}
						else if (dr == DialogResult.Cancel)
						{
							return Constants.ACTIONCANCEL;
						}
					}
					else
					{
						return Constants.ACTIONFAILED;
					}
				}
				return Constants.ACTIONSUCCESS;
			}
			else
			{
				return Constants.FILENOTFOUND;
			}
		}
		public static int SoltazoFileCopy(string path, string path2, bool overwrite)
		{
			DialogResult dr;
			if(File.Exists(path))
			{
				// With overwrite set, the destination is removed first; that delete may show its
				// own prompt, and its result is not checked.
				if(overwrite)
					SoltazoFileDelete(path2, false);
				try
				{
					// If the destination is gone the copy never overwrites; if it still exists
					// (delete cancelled, or overwrite false) File.Copy with overwrite false throws
					// and leads to the prompt.
					if(!File.Exists(path2))
					{
						File.Copy(path, path2, false);
					}
					else
					{
						File.Copy(path, path2, overwrite);
					}
				}
				catch
				{
					dr = SoltazoMessageBox(path2 + " file is write protected., close the program which is using this file. Press ok or cancel.", "", Constants.WARNING_ICON);
					if(dr == DialogResult.Retry)
					{
						// Retry forces overwrite to true, so the next attempt deletes the
						// destination first.
						return SoltazoFileCopy(path, path2, true);
					}
					else if (dr == DialogResult.Cancel)
					{
						return Constants.ACTIONCANCEL;
					}
				}
				return Constants.ACTIONSUCCESS;
			}
			else
			{
				return Constants.FILENOTFOUND;
			}
		}
		/// <summary>
		/// msgType picks the form: 1 is an OK box, 2 SoltazoMsgBoxRC, 3 the Yes/No box, 4 an OK box
		/// with Help. Text goes in through static fields before ShowDialog, and the answer is read
		/// from the form's static SoltazoDR after Dispose; strTitle is not used.
		/// </summary>
		public static DialogResult SoltazoMessageBox(string strMsg, string strTitle, int msgType)
		{
			
			switch(msgType)
			{
				case 1:
					SoltazoMsgBox.messageToShow = strMsg;
					SoltazoMsgBox.showHelp = false;
					SoltazoMsgBox msgBox;
					msgBox = new SoltazoMsgBox();
					msgBox.ShowDialog();
					msgBox.Dispose();
					return SoltazoMsgBox.SoltazoDR;

				case 2:
					SoltazoMsgBoxRC.messageToShow = strMsg;
					SoltazoMsgBoxRC msgBox2;
					msgBox2 = new SoltazoMsgBoxRC();
					msgBox2.ShowDialog();
					msgBox2.Dispose();
					return SoltazoMsgBoxRC.SoltazoDR;
				
				case 3:
					SoltazoMsgBoxYN.messageToShow = strMsg;
					SoltazoMsgBoxYN msgBox3;
					msgBox3 = new SoltazoMsgBoxYN();
					msgBox3.ShowDialog();
					msgBox3.Dispose();
					return SoltazoMsgBoxYN.SoltazoDR;
				case 4:
					SoltazoMsgBox.messageToShow = strMsg;
					SoltazoMsgBox.showHelp = true;
					SoltazoMsgBox msgBox4;
					msgBox4 = new SoltazoMsgBox();
					msgBox4.ShowDialog();
					msgBox4.Dispose();
					return SoltazoMsgBox.SoltazoDR;
				// Unknown types show nothing and return whatever SoltazoMsgBox.SoltazoDR last
				// held.
				default:
					return SoltazoMsgBox.SoltazoDR;
			}
		}

		public static DialogResult SoltazoMessageBox(string strMsg, string strTitle, int msgType, int topic, string helpLink, int bmpType)
		{
			// Stored in the shared field so the next form's Load handler shows the matching system
			// icon.
			_iconToDisplay = bmpType;
			return SoltazoMessageBox(strMsg, strTitle, msgType, topic, helpLink);
		}
		/// <summary>
		/// Same as the three-argument version, except type 4 also stores the help topic flag and
		/// link that the Help button reads.
		/// </summary>
		public static DialogResult SoltazoMessageBox(string strMsg, string strTitle, int msgType, int topic, string helpLink)
		{
			switch(msgType)
			{
				case 1:
					SoltazoMsgBox.messageToShow = strMsg;
					SoltazoMsgBox.showHelp = false;
					SoltazoMsgBox msgBox;
					msgBox = new SoltazoMsgBox();
					msgBox.ShowDialog();
					msgBox.Dispose();
					return SoltazoMsgBox.SoltazoDR;

				case 2:
					SoltazoMsgBoxRC.messageToShow = strMsg;
					SoltazoMsgBoxRC msgBox2;
					msgBox2 = new SoltazoMsgBoxRC();
					msgBox2.ShowDialog();
					msgBox2.Dispose();
					return SoltazoMsgBoxRC.SoltazoDR;
				
				case 3:
					SoltazoMsgBoxYN.messageToShow = strMsg;
					SoltazoMsgBoxYN msgBox3;
					msgBox3 = new SoltazoMsgBoxYN();
					msgBox3.ShowDialog();
					msgBox3.Dispose();
					return SoltazoMsgBoxYN.SoltazoDR;
				case 4:
					SoltazoMsgBox._topic = topic;
					SoltazoMsgBox._helpLink = helpLink;
					SoltazoMsgBox.messageToShow = strMsg;
					SoltazoMsgBox.showHelp = true;
					SoltazoMsgBox msgBox4;
					msgBox4 = new SoltazoMsgBox();
					msgBox4.ShowDialog();
					msgBox4.Dispose();
					return SoltazoMsgBox.SoltazoDR;
				default:
					return SoltazoMsgBox.SoltazoDR;
			}
		}
	}
}

/*
 * Holds shared codes: results returned by the SoltazoFileRW helpers, icon numbers that the message
 * boxes map to system icons, debug levels, and two log file paths built from the application's
 * startup folder.
 */
using System.Windows.Forms;
namespace VelmeDor
{
	/// <summary>
	/// Summary description for Constants.
	/// </summary>
	public class Constants
	{
		public const short ACTIONFAILED =-1;
		public const short ACTIONSUCCESS = 1;
		public const short ACTIONCANCEL = 2;
		public const short FILENOTFOUND = 3;

		/// <summary>
		/// The file helpers pass WARNING_ICON as the message box type, so the value 2 selects the
		/// retry/cancel dialog there.
		/// </summary>
		public const short ERROR_ICON = 1;
		public const short WARNING_ICON = 2;
		public const short INFO_ICON = 3;
		public const short QUESTION_ICON= 4;
		public const short EXCLAMATION_ICON = 5;
		
		public const short DBG_NOBUG = 0;
		public const short DBG_EXCEPTIONS = 1;
		public const short DBG_MAJOR = 2;
		public const short DBG_CRITICAL = 3;
		public const short PROD_CODE = 691;
		public const string EXP_MSG = "VelmeDor 6919001: ";

		public static string IdeaListLogFile = Application.StartupPath + "/IdeateListLog.txt";
		public static string fileIFLog = Application.StartupPath + "/FileIFLog.txt";
		public Constants()
		{
		}
	}
}

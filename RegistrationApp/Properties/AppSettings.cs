using System.CodeDom.Compiler;
using System.Configuration;

namespace RegistrationApp.Properties
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
	internal sealed class AppSettings : ApplicationSettingsBase
	{
		public static AppSettings Default
		{
			get
			{
				return AppSettings.defaultInstance;
			}
		}

		private static AppSettings defaultInstance = (AppSettings)ApplicationSettingsBase.Synchronized(new AppSettings());
	}
}

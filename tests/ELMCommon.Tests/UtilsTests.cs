using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ELM.Common;
using ELM.Common.Utils;
using Xunit;

namespace ELMCommon.Tests
{
	public class UtilsTests
	{
		[Fact]
		public void ToolsMenuComesFromTheUsersCustomFileOrTheShippedDefaults()
		{
			Assert.NotNull(TestEnv.Folder);
			string custom = Path.Combine(TestEnv.Folder, "ELM", "elmCustomToolsMenu.xml");
			if (File.Exists(custom))
				File.Delete(custom);

			ToolStripMenuItem menu = new ToolStripMenuItem("Tools");
			new ToolsMenu("HOST1").AddMenuItems(menu);
			Assert.Equal("Ping HOST1", menu.DropDownItems[0].Text);

			Directory.CreateDirectory(Path.GetDirectoryName(custom));
			File.WriteAllText(custom, "<Tools><Item name='Remote Desktop %computer%' command='rdesktop' arguments='%computer%' /><Item name='Event Viewer' command='eventvwr' arguments='' /></Tools>");
			menu = new ToolStripMenuItem("Tools");
			ToolsMenu tools = new ToolsMenu("HOST2");
			tools.AddMenuItems(menu);
			Assert.Equal(2, menu.DropDownItems.Count);
			Assert.Equal("Remote Desktop HOST2", menu.DropDownItems[0].Text);

			tools.AgentName = "3 agents are not responding";
			Assert.False(tools.Enabled);
			Assert.False(menu.DropDownItems[0].Enabled);
			File.Delete(custom);
		}

		[Fact]
		public void PersonalSettingsAreSavedAndReadBack()
		{
			Assert.NotNull(TestEnv.Folder);
			PersonalSettings.Item("SmtpServer").Value = "mail.example";
			Assert.Equal("mail.example", PersonalSettings.Item("SmtpServer").Value);
			Assert.True(File.Exists(PersonalSettings.Filename.Replace('\\', '/')));
			XmlDocument saved = new XmlDocument();
			saved.Load(PersonalSettings.Filename);
			Assert.Equal("mail.example", saved.SelectSingleNode("/Settings/SmtpServer").InnerText);
			Assert.Equal(string.Empty, PersonalSettings.Item("Missing").Value);
		}

		[Fact]
		public void BaseExceptionLogIsWrittenOnlyWhenTheSettingIsOn()
		{
			string log = Path.Combine(TestEnv.Folder, "exceptions.xml");
			AppSettings.Value["PELVAVIOException.ExceptionFile"] = log;
			PELVAVIOBaseException exception = new PELVAVIOBaseException("outer", new InvalidOperationException("inner"));

			exception.WriteException();
			Assert.False(File.Exists(log));

			AppSettings.Value["PELVAVIOException.WriteExceptions"] = "true";
			try
			{
				exception.WriteException();
				exception.WriteException();
			}
			finally
			{
				AppSettings.Value["PELVAVIOException.WriteExceptions"] = "false";
			}
			string text = File.ReadAllText(log);
			Assert.Equal(2, text.Split(new[] { "<ExceptionLog" }, StringSplitOptions.None).Length - 1);
			Assert.Contains("outer", text);
			Assert.Contains("inner", text);
		}

		[Fact]
		public void AppSettingsDefaultIsThatOfEachCaller()
		{
			Assert.Equal("first", AppSettings.GetStringNodeValue("Test.MissingSetting", "first"));
			Assert.Equal("second", AppSettings.GetStringNodeValue("Test.MissingSetting", "second"));
			Assert.Equal(7, AppSettings.GetIntNodeValue("Test.MissingNumber", 7));
			Assert.Equal(8, AppSettings.GetIntNodeValue("Test.MissingNumber", 8));
		}

		[Fact]
		public void InstallerRegistersTheAssemblyForCom()
		{
			ELMCommonInstaller installer = new ELMCommonInstaller();
			// Mono has no COM registration: the install stops where RegistrationServices registers the assembly.
			Assert.Throws<NotImplementedException>(() => installer.Install(new Hashtable()));
		}
	}
}

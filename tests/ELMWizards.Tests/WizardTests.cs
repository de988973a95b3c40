using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ELM.Common;
using ELM.Wizards;
using ELM.Wizards.UserControls;
using Xunit;

namespace ELMWizards.Tests
{
	public class WizardTests
	{
		static WizardTests()
		{
			string folder = Path.Combine(Path.GetTempPath(), "ELMWizards.Tests." + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("ELM_DATABASE", Path.Combine(folder, "ELM.db"));
		}

		// A three page wizard, shown, with every button and page event recorded.
		static PELVAVIOWizardDialog NewWizard(List<string> events)
		{
			PELVAVIOWizardDialog wizard = new PELVAVIOWizardDialog();
			wizard.TabControl.TabPages.Add(new TabPage("one"));
			wizard.TabControl.TabPages.Add(new TabPage("two"));
			wizard.TabControl.TabPages.Add(new TabPage("three"));
			wizard.OnNext += delegate { events.Add("next"); return true; };
			wizard.OnBack += delegate { events.Add("back"); return true; };
			wizard.OnFinish += delegate { events.Add("finish"); return true; };
			wizard.OnCancel += delegate { events.Add("cancel"); return true; };
			wizard.OnWizardPageChanging += delegate(object sender, TabControlCancelEventArgs e) { events.Add("changing " + e.TabPageIndex); return true; };
			wizard.Show();
			wizard.WizardStyle = WizardStyleType.Wizard;
			wizard.EnableDisableNextBackButtons();
			return wizard;
		}

		[Fact]
		public void WizardStepsThroughItsPagesAndFinishes()
		{
			List<string> events = new List<string>();
			PELVAVIOWizardDialog wizard = NewWizard(events);

			Assert.False(wizard.btnBack.Enabled);
			Assert.False(wizard.btnFinish.Enabled);
			wizard.btnNext.PerformClick();
			wizard.btnNext.PerformClick();
			Assert.Equal(2, wizard.TabControl.SelectedIndex);
			Assert.False(wizard.btnNext.Enabled);
			Assert.True(wizard.btnFinish.Enabled);
			wizard.btnBack.PerformClick();
			Assert.Equal(1, wizard.TabControl.SelectedIndex);
			Assert.Contains("changing 2", events);

			Assert.False(wizard.btnFinish.Enabled);

			wizard.btnNext.PerformClick();
			wizard.btnFinish.PerformClick();
			Assert.False(wizard.Visible);
			Assert.Equal(new[] { "next", "next", "back", "next", "finish" }, events.FindAll(s => !s.StartsWith("changing")).ToArray());
		}

		[Fact]
		public void CancelClosesTheWizardThroughOnCancel()
		{
			List<string> events = new List<string>();
			PELVAVIOWizardDialog wizard = NewWizard(events);
			wizard.btnCancel.PerformClick();
			Assert.Equal(new[] { "cancel" }, events.FindAll(s => !s.StartsWith("changing")).ToArray());
			Assert.False(wizard.Visible);
		}

		[Fact]
		public void InvalidInputKeepsTheWizardOnItsPage()
		{
			List<string> events = new List<string>();
			PELVAVIOWizardDialog wizard = NewWizard(events);
			// A page holds a panel of validating controls; the panel validates what it holds.
			PELVAVIOBaseUserControl panel = new PELVAVIOBaseUserControl();
			PELVAVIOTextBox required = new PELVAVIOTextBox();
			required.InputRequired = true;
			panel.Controls.Add(required);
			wizard.TabControl.TabPages[0].Controls.Add(panel);

			wizard.btnNext.PerformClick();
			Assert.Equal(0, wizard.TabControl.SelectedIndex);

			required.Text = "filled in";
			wizard.btnNext.PerformClick();
			Assert.Equal(1, wizard.TabControl.SelectedIndex);
		}

		static string ValidationMessage(PELVAVIOBaseUserControl control)
		{
			PELVAVIOValidationException e = Assert.Throws<PELVAVIOValidationException>(() => control.ValidateInput());
			Assert.Same(control, e.Control);
			return e.Message;
		}

		[Fact]
		public void ValidatingControlsRefuseWithTheirMessages()
		{
			PELVAVIOTextBox text = new PELVAVIOTextBox();
			text.InputRequired = true;
			Assert.Equal("This field is required.", ValidationMessage(text));

			text.ControlType = PELVAVIOBaseUserControl.PELVAVIOControlValidationType.IntegerOnly;
			text.Text = "12a";
			Assert.Equal("Enter a whole number.", ValidationMessage(text));
			text.Text = "12";
			text.ValidateInput();

			text.ControlType = PELVAVIOBaseUserControl.PELVAVIOControlValidationType.EmailFormat;
			text.Text = "nobody";
			Assert.Equal("Enter a valid e-mail address.", ValidationMessage(text));
			text.ControlType = PELVAVIOBaseUserControl.PELVAVIOControlValidationType.PhoneNumberOnly;
			text.Text = "555-12a";
			Assert.Equal("Enter a valid phone number.", ValidationMessage(text));
			text.ControlType = PELVAVIOBaseUserControl.PELVAVIOControlValidationType.IPAddressOnly;
			text.Text = "1.ab5";
			Assert.Equal("Enter a valid IP address.", ValidationMessage(text));
			text.Text = "10.1.2.255";
			text.ValidateInput();

			PELVAVIOComboBox combo = new PELVAVIOComboBox();
			combo.ControlType = PELVAVIOBaseUserControl.PELVAVIOControlValidationType.IntegerOnly;
			combo.Items.Add("many");
			combo.Items.Add("42");
			combo.SelectedIndex = 0;
			Assert.Equal("Enter a whole number.", ValidationMessage(combo));
			combo.SelectedIndex = 1;
			combo.ValidateInput();
		}

		[Fact]
		public void IpAddressMaskAddsTheDotsAndStopsAtFourGroups()
		{
			PELVAVIOTextBox text = new PELVAVIOTextBox();
			text.ControlType = PELVAVIOBaseUserControl.PELVAVIOControlValidationType.IPAddressOnly;
			TextBox inner = (TextBox)text.Controls[0];
			MethodInfo keyPress = typeof(PELVAVIOTextBox).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(KeyPressEventArgs) }, null);
			foreach (char c in "10.1.2.2555x")
			{
				KeyPressEventArgs e = new KeyPressEventArgs(c);
				keyPress.Invoke(text, new object[] { inner, e });
				if (!e.Handled)
					inner.AppendText(c.ToString());
			}
			Assert.Equal("10.1.2.255", inner.Text);
		}

		static string Typed(PELVAVIOBaseUserControl.PELVAVIOControlValidationType type, string sPasted, string sKeys)
		{
			PELVAVIOTextBox text = new PELVAVIOTextBox();
			text.ControlType = type;
			TextBox inner = (TextBox)text.Controls[0];
			inner.Text = sPasted;
			inner.SelectionStart = inner.Text.Length;
			MethodInfo keyPress = typeof(PELVAVIOTextBox).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(KeyPressEventArgs) }, null);
			foreach (char c in sKeys)
			{
				KeyPressEventArgs e = new KeyPressEventArgs(c);
				keyPress.Invoke(text, new object[] { inner, e });
				if (!e.Handled)
					inner.AppendText(c.ToString());
			}
			return inner.Text;
		}

		[Fact]
		public void MasksRefuseLettersAndSurvivePastedText()
		{
			Assert.Equal("555-12", Typed(PELVAVIOBaseUserControl.PELVAVIOControlValidationType.PhoneNumberOnly, "", "555a1x2"));
			Assert.Equal("1.ab5", Typed(PELVAVIOBaseUserControl.PELVAVIOControlValidationType.IPAddressOnly, "1.ab", "5"));
		}

		[Fact]
		public void QueryBuilderChecksTheSqlOnTheSession()
		{
			Session session = new Session();
			session.Server = "localhost";
			PELVAVIOQueryBuilder builder = new PELVAVIOQueryBuilder();
			Assert.Equal("Unable to connect to database to validate query.", ValidationMessage(builder));

			Assert.True(builder.Connect(session));
			builder.SQLQuery = "SELECT COUNT(*) AS Reports FROM PELVAVIOReportDefinitions";
			builder.ValidateInput();

			builder.SQLQuery = "SELECT FROM WHERE";
			Assert.NotEqual(string.Empty, ValidationMessage(builder));
			builder.SQLQuery = " ";
			Assert.Equal("This requires a SQL query.", ValidationMessage(builder));
		}
	}
}

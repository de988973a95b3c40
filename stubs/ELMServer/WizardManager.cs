// Stand-in for the ELM server's wizard manager (TNTWZ.WizardManager): the server's item wizards are
// its own UI, so the stand-in edits an item's name, description and state in one plain dialog and
// shows the database it uses.
using System.Drawing;
using System.Windows.Forms;

namespace TNTWZLib
{
	public class WizardManager : ITNTWizardManager3
	{
		public void EditItems(WIZARD_MODE Mode, ref ITNTItem Item, int Flags)
		{
			using (Form form = new Form())
			{
				TextBox name = new TextBox { Text = Item.ItemName, Location = new Point(100, 12), Width = 260 };
				TextBox description = new TextBox { Text = Item.Description, Location = new Point(100, 42), Width = 260 };
				CheckBox enabled = new CheckBox { Text = "Enabled", Checked = Item.Enabled != 0, Location = new Point(100, 72) };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(204, 104) };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(285, 104) };
				form.Text = Item.ItemName + " Properties";
				form.ClientSize = new Size(375, 140);
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				form.Controls.AddRange(new Control[] {
					new Label { Text = "Name", Location = new Point(12, 15) }, name,
					new Label { Text = "Description", Location = new Point(12, 45) }, description, enabled, ok, cancel });
				if (form.ShowDialog() != DialogResult.OK)
					return;
				Item.ItemName = name.Text;
				Item.Description = description.Text;
				Item.Enabled = enabled.Checked ? 1 : 0;
			}
		}

		public void CreateDatabaseConnectionWizard(ITNTItem Session, int Flags)
		{
			MessageBox.Show("The server's database is " + ELMServer.StandInSQLQuery.FileName + " (setting ELM_DATABASE).",
				"Database Settings", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}

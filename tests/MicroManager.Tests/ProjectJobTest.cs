/*
 * Drives the Manage Projects dialog from the main menu, then checks projects.txt. PerformClick on
 * a button that opens a modal dialog only returns once that dialog closes, so each WhenShown
 * handler is registered before the click it answers. Handlers nest as the dialogs do.
 */
using System.IO;
using System.Windows.Forms;
using MicroManagerForms;
using Xunit;

namespace MicroManager.Tests
{
	public class ProjectJobTest : AppTest
	{
		[Fact]
		public void ManageProjectsAddsNewProjectsAndStoresEdits()
		{
			MainForm form = Start();
			form.Show();
			bool warned = false;
			WhenShown<ManageProjectsForm>(dialog =>
			{
				WhenShown<NewProjectForm>(newProject =>
				{
					// An empty name makes OK show this box and leave the form open; Beta then goes
					// through.
					WhenShown(box => box.Text == "Enter Project Name", box => { warned = true; box.Close(); });
					Find<TextBox>(newProject, "textBoxProjectName").Focus();
					Find<Button>(newProject, "buttonOK").PerformClick();
					Assert.True(newProject.Visible);
					Find<TextBox>(newProject, "textBoxProjectName").Text = "Beta";
					Find<Button>(newProject, "buttonOK").PerformClick();
				});
				Find<Button>(dialog, "buttonNewProject").PerformClick();
				WhenShown<NewProjectForm>(newProject =>
				{
					Find<TextBox>(newProject, "textBoxProjectName").Focus();
					Find<TextBox>(newProject, "textBoxProjectName").Text = "Cancelled";
					Find<Button>(newProject, "buttonCancel").Focus();
					// Cancel must store nothing, even with a name typed.
					Find<Button>(newProject, "buttonCancel").PerformClick();
				});
				Find<Button>(dialog, "buttonNewProject").PerformClick();
				Find<ListBox>(dialog, "listBoxProjects").SelectedIndex = 0;
				Find<TextBox>(dialog, "textBoxProjectName").Focus();
				Find<TextBox>(dialog, "textBoxProjectName").Text = "Renamed";
				Find<TextBox>(dialog, "textBoxProjectBusinessCode").Text = "B-7";
				Find<TextBox>(dialog, "textBoxProjectDescription").Text = "Changed\r\ntoo";
				Find<CheckBox>(dialog, "checkBoxProjectEnabled").Checked = false;
				// Enter clicks OK while the focus stays in the settings group.
				Find<Button>(dialog, "buttonOK").PerformClick();
			});
			// Returns only after every nested dialog has closed.
			form.Menu.MenuItems[1].MenuItems[0].PerformClick();
			Assert.True(warned);
			string[] projects = File.ReadAllLines("projects.txt");
			Assert.Equal(2, projects.Length);
			// The edits are expected on record 2, with the enabled flag False and the
			// description's line break stored as a space, keeping one record per line.
			Assert.Matches("^2\tB-7\tFalse\t.*\tRenamed\tChanged too$", projects[1]);
		}
	}
}

/*
 * Drives MainForm and its dialogs through their controls, then checks the tab-separated
 * activities.txt and the exported CSV. Start, Find, WhenShown and directory come from the AppTest
 * base. Each WhenShown handler is registered before the click that opens its form. Data is stored
 * through the services before Start, so the form loads it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MicroManager.ServiceLibrary;
using MicroManagerForms;
using Xunit;

namespace MicroManager.Tests
{
	public class ActivityJobTest : AppTest
	{
		/// <summary>
		/// Stores the "default" project (Id 1) and "Beta" (Id 2).
		/// </summary>
		private static void createProjects()
		{
			ProjectService projectService = new ProjectService();
			// The result is discarded; the call is made so the default project exists before Beta
			// is created.
			projectService.getAllProjects();
			Project beta = new Project();
			beta.Name = "Beta";
			beta.Enabled = true;
			projectService.createProject(beta);
		}

		private static void createActivity(long projectId, DateTime start, double hours)
		{
			Activity activity = new Activity();
			activity.Description = "Work on " + projectId;
			activity.ProjectId = projectId;
			activity.StartTime = start;
			activity.EndTime = start.AddHours(hours);
			new ActivityService().createActivity(activity);
		}

		private static void select(ComboBox comboBox, string text)
		{
			// FindStringExact returns -1 when no item matches, which clears the selection.
			comboBox.SelectedIndex = comboBox.FindStringExact(text);
		}

		[Fact]
		public void SavedActivityIsStoredHidesTheWindowAndFillsTheHistory()
		{
			createProjects();
			MainForm form = Start();
			TextBox description = Find<TextBox>(form, "textBoxActivity");
			ComboBox projects = Find<ComboBox>(form, "comboBoxProjects");
			ComboBox history = Find<ComboBox>(form, "comboBoxActivityHistory");
			form.Show();
			description.Text = "Wrote the report";
			select(projects, "default");
			Find<Button>(form, "buttonSaveActivity").PerformClick();
			Assert.False(form.Visible);

			form.Show();
			description.Text = "Planned";
			select(projects, "Beta");
			Find<Button>(form, "buttonSaveActivity").PerformClick();

			string[] lines = File.ReadAllLines("activities.txt");
			Assert.Equal(2, lines.Length);
			// Records are tab-separated, with fields 1 to 4 holding start time, end time, project
			// Id and description.
			string[] fields = lines[0].Split('\t');
			Assert.True(Convert.ToDateTime(fields[1]) <= Convert.ToDateTime(fields[2]));
			Assert.Equal(new[] { "1", "Wrote the report" }, new[] { fields[3], fields[4] });
			Assert.EndsWith("\t2\tPlanned", lines[1]);
			Assert.Equal(new[] { "Planned", "Wrote the report" }, new[] { history.GetItemText(history.Items[0]), history.GetItemText(history.Items[1]) });
			// Picking an entry restores both its description and its project.
			history.SelectedIndex = 1;
			Assert.Equal("Wrote the report", description.Text);
			Assert.Equal("default", projects.Text);

			form.Show();
			description.Text = "Pasted\r\ntwo lines";
			Find<Button>(form, "buttonSaveActivity").PerformClick();
			// The CR/LF pair is stored as one space, keeping each record on one line.
			Assert.EndsWith("\tPasted two lines", File.ReadAllLines("activities.txt")[2]);
		}

		[Fact]
		public void SaveWithoutAnEnabledProjectWarnsAndStoresNothing()
		{
			ProjectService projectService = new ProjectService();
			Project project = (Project)projectService.getAllProjects()[0];
			project.Enabled = false;
			projectService.updateProject(project);
			MainForm form = Start();
			form.Show();
			bool warned = false;
			WhenShown(box => box.Text == "Select Project", box => { warned = true; box.Close(); });
			Find<Button>(form, "buttonSaveActivity").PerformClick();
			Assert.True(warned);
			Assert.True(form.Visible);
			// The file must exist, since ReadAllLines throws on a missing file, yet it holds no
			// record.
			Assert.Empty(File.ReadAllLines("activities.txt"));
		}

		[Fact]
		public void ManageActivitiesStoresTheChangedDescriptionAndProject()
		{
			createProjects();
			createActivity(1, new DateTime(2026, 11, 2, 9, 0, 0), 2);
			MainForm form = Start();
			form.Show();
			WhenShown<ManageActivitiesForm>(dialog =>
			{
				Find<ListBox>(dialog, "listBoxActivities").SelectedIndex = 0;
				Find<TextBox>(dialog, "textBoxActivityDescription").Text = "Reviewed";
				select(Find<ComboBox>(dialog, "comboBoxActivityProject"), "Beta");
				Find<Button>(dialog, "buttonOK").PerformClick();
			});
			form.Menu.MenuItems[1].MenuItems[1].PerformClick();
			// Project 2 is Beta, and the times keep the two-hour span from 09:00 to 11:00.
			Assert.Matches("^1\t11/02/2026 09:00:00\t11/02/2026 11:00:00\t2\tReviewed$", File.ReadAllText("activities.txt").Trim());
		}

		[Fact]
		public void ExportWritesOneRowPerProjectWithItsHoursForEachDayAndStaysOpenOnAFailure()
		{
			// Under de-DE the decimal separator is a comma, so the expected "0.75" and
			// "11/02/2026" check that the export ignores this culture.
			CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
			createProjects();
			Project gamma = new Project();
			gamma.Name = "Gamma, Inc.";
			// Gamma's name contains a comma, so the CSV must quote it; as the third project it
			// gets Id 3.
			new ProjectService().createProject(gamma);
			// Nov 2: default 2 h and Beta 0.5 h; Nov 3: default 1.25 h and Gamma 0.75 h.
			createActivity(1, new DateTime(2026, 11, 2, 9, 0, 0), 2);
			createActivity(2, new DateTime(2026, 11, 2, 11, 0, 0), 0.5);
			createActivity(1, new DateTime(2026, 11, 3, 9, 0, 0), 1.25);
			createActivity(3, new DateTime(2026, 11, 3, 10, 15, 0), 0.75);
			MainForm form = Start();
			form.Show();
			string exportFile = Path.Combine(this.directory, "november.csv");
			bool done = false;
			WhenShown<ExportWizardForm>(dialog =>
			{
				Assert.Equal("November", Find<ComboBox>(dialog, "comboBoxMonth").Text);
				// The first try writes into a folder that does not exist, so the export fails and
				// its error box is closed.
				Find<TextBox>(dialog, "textBoxExportFile").Text = Path.Combine(this.directory, "missing", "november.csv");
				// The predicate skips the wizard itself, whose title is also Export.
				WhenShown(box => !(box is ExportWizardForm) && box.Text == "Export", box => box.Close());
				Find<Button>(dialog, "buttonExport").PerformClick();
				Assert.True(dialog.Visible);
				Find<TextBox>(dialog, "textBoxExportFile").Text = exportFile;
				WhenShown(box => !(box is ExportWizardForm) && box.Text == "Export", box => { done = true; box.Close(); });
				Find<Button>(dialog, "buttonExport").PerformClick();
			});
			form.Menu.MenuItems[0].MenuItems[0].PerformClick();
			Assert.True(done);
			string[] lines = File.ReadAllLines(exportFile);
			Assert.Equal("Business Code,Project Name,11/02/2026,11/03/2026", lines[0]);
			// Ordinal sorting makes the check independent of row order. Each row holds a code, a
			// name and the hours for each header day, with 0 where there are none.
			Assert.Equal(new[] { ",\"Gamma, Inc.\",0,0.75", ",Beta,0.5,0", "none,default,2,1.25" }, lines.Skip(1).OrderBy(line => line, StringComparer.Ordinal));
		}
	}
}

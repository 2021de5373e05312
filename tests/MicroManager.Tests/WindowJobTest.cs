/*
 * Drives the main window's quick add, Options, About, hot keys and tray menu, checking both the
 * files and the live form. Buttons and menu items that open a modal dialog block until it closes,
 * so each WhenShown handler is registered before the click. Message boxes raised inside a dialog's
 * handler are caught the same way, by their caption. The hot key tests send real key presses
 * through xdotool, so they need a display.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MicroManager.ServiceLibrary;
using MicroManagerForms;
using Xunit;

namespace MicroManager.Tests
{
	public class WindowJobTest : AppTest
	{
		[Fact]
		public void QuickAddStoresAndSelectsTheNewProjectButCancelAddsNothing()
		{
			MainForm form = Start();
			form.Show();
			ComboBox projects = Find<ComboBox>(form, "comboBoxProjects");
			// Cancelling first must leave only the default line.
			WhenShown<InputBoxDialog>(dialog => Find<Button>(dialog, "buttonCancel").PerformClick());
			Find<Button>(form, "buttonProjectQuickAdd").PerformClick();
			Assert.Single(File.ReadAllLines("projects.txt"));

			WhenShown<InputBoxDialog>(dialog =>
			{
				Assert.Equal("Add Project Name Here", Find<TextBox>(dialog, "textBoxInput").Text);
				Find<TextBox>(dialog, "textBoxInput").Text = "Gamma";
				Find<Button>(dialog, "buttonOK").PerformClick();
			});
			Find<Button>(form, "buttonProjectQuickAdd").PerformClick();
			// The new line ends with the name and then an empty description field.
			Assert.EndsWith("\tGamma\t", File.ReadAllLines("projects.txt")[1]);
			Assert.Equal("Gamma", projects.Text);
		}

		[Fact]
		public void OptionsRefusesBadNumbersThenStoresAndAppliesTheSettings()
		{
			MainForm form = Start();
			form.Show();
			int refusals = 0;
			WhenShown<OptionsForm>(dialog =>
			{
				TextBox interval = Find<TextBox>(dialog, "textBoxPromptInterval");
				TextBox historyCount = Find<TextBox>(dialog, "textBoxActivityHistoryRemembered");
				Button ok = Find<Button>(dialog, "buttonOK");
				// The prompt interval is shown in minutes: the stored 1800000 ms is 30.
				Assert.Equal(new[] { "30", "20" }, new[] { interval.Text, historyCount.Text });
				interval.Focus();
				// Moving focus to OK validates the field, and a bad value opens an Error box
				// inside Focus, which the handler registered just before it closes. The three
				// refusals are interval 0, history count 1 and history count 2.5.
				interval.Text = "0";
				WhenShown(box => box.Text == "Error", box => { refusals++; box.Close(); });
				ok.Focus();
				interval.Text = "15";
				historyCount.Text = "1";
				WhenShown(box => box.Text == "Error", box => { refusals++; box.Close(); });
				ok.Focus();
				historyCount.Text = "2.5";
				WhenShown(box => box.Text == "Error", box => { refusals++; box.Close(); });
				ok.Focus();
				historyCount.Text = "5";
				ComboBox key = Find<ComboBox>(dialog, "comboBoxHotkeyCharacter");
				// K is stored by its character code, 75.
				key.SelectedIndex = key.FindStringExact("K");
				ok.Focus();
				ok.PerformClick();
			});
			form.Menu.MenuItems[1].MenuItems[2].PerformClick();
			Assert.Equal(3, refusals);
			string settings = File.ReadAllText("settings.xml");
			// 15 minutes becomes 15 × 60000 = 900000 ms.
			Assert.Contains("<PromptInterval>900000</PromptInterval>", settings);
			Assert.Contains("<HotKeyCharacter>75</HotKeyCharacter>", settings);
			// The new interval and history count must reach the running form without a restart,
			// and the new hot key must hide it.
			Assert.Equal(900000, Field<System.Timers.Timer>(form, "timer1").Interval);
			Assert.Equal(5, Find<ComboBox>(form, "comboBoxActivityHistory").MaxDropDownItems);
			PressKeys("ctrl+shift+k");
			Assert.True(WaitFor(() => !form.Visible));
		}

		[Fact]
		public void OptionsCancelKeepsTheSettingsAndUncheckedBoxesIgnoreTheirText()
		{
			MainForm form = Start();
			form.Show();
			// Read from the form so that the in-memory settings are checked, not just the file.
			MicroManagerAppSettings settings = Field<MicroManagerService>(form, "microManagerService").Settings;
			WhenShown<OptionsForm>(dialog =>
			{
				Find<TextBox>(dialog, "textBoxPromptInterval").Focus();
				Find<TextBox>(dialog, "textBoxPromptInterval").Text = "10";
				Find<Button>(dialog, "buttonOK").Focus();
				Find<Button>(dialog, "buttonCancel").PerformClick();
			});
			form.Menu.MenuItems[1].MenuItems[2].PerformClick();
			// The typed 10 is discarded by Cancel, leaving 30 minutes.
			Assert.Equal(1800000d, settings.PromptInterval);

			WhenShown<OptionsForm>(dialog =>
			{
				Find<TextBox>(dialog, "textBoxPromptInterval").Focus();
				// Empty fields would be refused, but with both boxes unchecked OK must accept them
				// and save the flags as false.
				Find<TextBox>(dialog, "textBoxPromptInterval").Text = "";
				Find<TextBox>(dialog, "textBoxActivityHistoryRemembered").Text = "";
				Find<CheckBox>(dialog, "checkBoxPromptForActivityEvery").Checked = false;
				Find<CheckBox>(dialog, "checkBoxRememberLastActivitiesEntered").Checked = false;
				Find<Button>(dialog, "buttonOK").Focus();
				Find<Button>(dialog, "buttonOK").PerformClick();
			});
			form.Menu.MenuItems[1].MenuItems[2].PerformClick();
			Assert.Contains("<PromptIntervalEnabled>false</PromptIntervalEnabled>", File.ReadAllText("settings.xml"));
			Assert.Contains("<RememberActivityHistoryEnabled>false</RememberActivityHistoryEnabled>", File.ReadAllText("settings.xml"));
		}

		[Fact]
		public void AboutOpensAndCloses()
		{
			MainForm form = Start();
			form.Show();
			string version = null;
			WhenShown<AboutForm>(dialog =>
			{
				version = Find<Label>(dialog, "labelVersion").Text;
				Find<Button>(dialog, "buttonOK").PerformClick();
			});
			form.Menu.MenuItems[2].MenuItems[0].PerformClick();
			// The label shows the assembly version of the forms project.
			Assert.Equal("Version " + typeof(MainForm).Assembly.GetName().Version, version);
		}

		[Fact]
		public void HotKeyHidesAndShowsTheWindow()
		{
			MainForm form = Start();
			form.Show();
			// The default hot key toggles visibility both ways.
			PressKeys("ctrl+shift+m");
			Assert.True(WaitFor(() => !form.Visible));
			PressKeys("ctrl+shift+m");
			Assert.True(WaitFor(() => form.Visible));
		}

		[Fact]
		public void TrayMenuOpensTheWindowAndDialogsAndADoubleClickOpensTheWindow()
		{
			MainForm form = Start();
			// Items 0, 1, 2 and 4 open the window, Manage Projects, Manage Activities and About.
			Menu.MenuItemCollection items = form.notifyIcon1.ContextMenu.MenuItems;
			items[0].PerformClick();
			Assert.True(form.Visible);
			form.Hide();
			// NotifyIcon raises double-clicks only through this protected method, so reflection
			// calls it.
			typeof(NotifyIcon).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.notifyIcon1, new object[] { System.EventArgs.Empty });
			Assert.True(form.Visible);
			int opened = 0;
			WhenShown<ManageProjectsForm>(dialog => { opened++; dialog.Close(); });
			items[1].PerformClick();
			WhenShown<ManageActivitiesForm>(dialog => { opened++; dialog.Close(); });
			items[2].PerformClick();
			WhenShown<AboutForm>(dialog => { opened++; dialog.Close(); });
			items[4].PerformClick();
			Assert.Equal(3, opened);
		}
	}
}

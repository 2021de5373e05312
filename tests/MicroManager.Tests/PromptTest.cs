/*
 * Checks the prompt timer and the exit path. Settings are written to settings.xml before Start,
 * because MainForm takes them when it is built.
 */
using System.Windows.Forms;
using MicroManager.ServiceLibrary;
using MicroManagerForms;
using Xunit;

namespace MicroManager.Tests
{
	public class PromptTest : AppTest
	{
		/// <summary>
		/// Stores settings that prompt every 200 milliseconds, if at all.
		/// </summary>
		private static void saveSettings(bool promptAtStartup, bool promptInterval)
		{
			// A 200 ms interval lets a prompt appear well within WaitFor's five seconds.
			MicroManagerAppSettings settings = new MicroManagerAppSettings();
			settings.PromptAtStartupEnabled = promptAtStartup;
			settings.PromptIntervalEnabled = promptInterval;
			settings.PromptInterval = 200;
			settings.SaveAppSettings("settings.xml");
		}

		[Fact]
		public void ExitEndsTheMessageLoop()
		{
			MainForm form = Start();
			bool timedOut = false;
			// If Exit fails to end the loop, this timer disposes the form after five seconds, so
			// Run returns and the test fails instead of hanging.
			Timer watchdog = new Timer();
			watchdog.Interval = 5000;
			watchdog.Tick += delegate { timedOut = true; watchdog.Dispose(); form.Dispose(); };
			watchdog.Start();
			WhenShown<MainForm>(shown => shown.Menu.MenuItems[0].MenuItems[1].PerformClick());
			Application.Run(form);
			Assert.False(timedOut);
			Assert.False(form.Visible);
		}

		[Fact]
		public void TimerStartedWithoutTheStartupPromptPromptsAndStopsWhileTheWindowIsOpen()
		{
			saveSettings(false, true);
			MainForm form = Start();
			Assert.False(form.Visible);
			// The form is never shown here, so becoming visible can only come from the prompt, and
			// timer1 must be off while the window is open.
			form.initTimer();
			Assert.True(WaitFor(() => form.Visible));
			Assert.False(Field<System.Timers.Timer>(form, "timer1").Enabled);
		}

		[Fact]
		public void SavedActivityLeavesThePromptsOffWhenTheIntervalIsUnchecked()
		{
			saveSettings(true, false);
			MainForm form = Start();
			form.Show();
			Find<Button>(form, "buttonSaveActivity").PerformClick();
			// WaitFor runs its full five seconds, expecting no prompt.
			Assert.False(WaitFor(() => form.Visible));
		}
	}
}

using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MicroManager.ServiceLibrary;
using MicroManagerForms;
using Xunit;

// The program keeps its files in the working directory, which is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MicroManager.Tests
{
	/// <summary>
	/// Runs each test in a new temporary working directory.
	/// </summary>
	public abstract class AppTest : IDisposable
	{
		private readonly string previousDirectory = Environment.CurrentDirectory;
		protected readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		protected AppTest()
		{
			Directory.CreateDirectory(this.directory);
			Environment.CurrentDirectory = this.directory;
		}

		public void Dispose()
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
			{
				form.Dispose();
			}
			CultureInfo.DefaultThreadCurrentCulture = null;
			Environment.CurrentDirectory = this.previousDirectory;
			Directory.Delete(this.directory, true);
		}

		/// <summary>
		/// Builds the main window as MainApplication.Main does, without its message loop.
		/// </summary>
		protected static MainForm Start()
		{
			MainApplication app = new MainApplication();
			return new MainForm(Field<MicroManagerService>(app, "microManagerService"),
				Field<ActivityService>(app, "activityService"), Field<ProjectService>(app, "projectService"));
		}

		protected static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>
		/// Handles this thread's window messages until the condition holds, for 5 seconds at most.
		/// </summary>
		protected static bool WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 100 && !condition(); i++)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			return condition();
		}

		/// <summary>
		/// Types keys on the display as a user would, with xdotool.
		/// </summary>
		protected static void PressKeys(string keys)
		{
			Process.Start("xdotool", "key " + keys).WaitForExit();
		}

		protected static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// Handles the next form of type T once it shows, from a timer on this thread, so that a
		/// modal dialog opened afterwards can be driven.
		/// </summary>
		protected static void WhenShown<T>(Action<T> handle) where T : Form
		{
			WhenShown(form => form is T, form => handle((T)form));
		}

		/// <summary>
		/// Handles the next shown form that matches, such as a MessageBox by its caption.
		/// </summary>
		protected static void WhenShown(Func<Form, bool> match, Action<Form> handle)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
				if (form != null)
				{
					timer.Dispose();
					handle(form);
				}
			};
			timer.Start();
		}
	}
}

/*
 * A first Start in an empty directory writes default settings, the default project and an
 * activities file. A second Start reads an edited settings file back without adding another
 * project.
 */
using System.IO;
using System.Windows.Forms;
using MicroManagerForms;
using Xunit;

namespace MicroManager.Tests
{
	public class StartTest : AppTest
	{
		[Fact]
		public void FirstStartWritesTheDefaultsAndASecondStartReadsThemBack()
		{
			MainForm form = Start();
			form.Show();
			Application.DoEvents();
			Assert.True(form.Visible);
			Assert.Contains("<PromptInterval>1800000</PromptInterval>", File.ReadAllText("settings.xml"));
			Assert.Contains("\tdefault\t", File.ReadAllText("projects.txt"));
			Assert.True(File.Exists("activities.txt"));

			// 20 is the history count, which becomes the drop-down's item limit on the next start.
			File.WriteAllText("settings.xml", File.ReadAllText("settings.xml").Replace(">20<", ">7<"));
			MainForm second = Start();
			Assert.Equal(7, Find<ComboBox>(second, "comboBoxActivityHistory").MaxDropDownItems);
			Assert.Equal("default", Find<ComboBox>(second, "comboBoxProjects").Text);
			Assert.Single(File.ReadAllLines("projects.txt"));
		}
	}
}

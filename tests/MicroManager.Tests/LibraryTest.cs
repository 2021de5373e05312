/*
 * Exercises the file-backed DAOs and the services directly, with no windows. Each test starts in
 * an empty temporary working directory, so relative files such as projects.txt are absent until a
 * DAO or service writes them. The helpers build minimal records. The tests then pin down id
 * assignment across DAO instances, updates that find their record by id, a non-tab delimiter, the
 * one-time default project, and grouping of activities by the month in which they end.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using MicroManager.DataLibrary;
using MicroManager.ServiceLibrary;
using Xunit;

namespace MicroManager.Tests
{
	/// <summary>
	/// The rules of the data and service libraries that the program's jobs rest on.
	/// </summary>
	public class LibraryTest : AppTest
	{
		/// <summary>
		/// Only the name is set, so the id comes from create, which the first test expects to
		/// return it (12 for the twelfth record).
		/// </summary>
		private static ProjectDTO project(string name)
		{
			ProjectDTO project = new ProjectDTO();
			project.Name = name;
			return project;
		}

		/// <summary>
		/// Always one hour long, ending at end: an activity ending 2026-01-01 00:30 starts
		/// 2025-12-31 23:30, so the month tests turn on EndTime alone.
		/// </summary>
		private static Activity activity(long projectId, DateTime end)
		{
			Activity activity = new Activity();
			activity.ProjectId = projectId;
			activity.StartTime = end.AddHours(-1);
			activity.EndTime = end;
			return activity;
		}

		[Fact]
		public void NewRecordsFollowTheLastIdAndUpdatesRewriteOnlyTheirOwnRecord()
		{
			ProjectDAO first = new ProjectDAO("projects.txt", "\t");
			for (int i = 1; i <= 11; i++)
			{
				first.create(project("P" + i));
			}
			// A second DAO on the same file must continue from the eleven records written by the
			// first, so the next id has to come from the file's contents.
			ProjectDAO second = new ProjectDAO("projects.txt", "\t");
			Assert.Equal(12, second.create(project("P12")).Id);
			Assert.Equal("P1", second.findById(1).Name);
			Assert.Null(second.findById(13));

			ProjectDTO renamed = second.findById(11);
			renamed.Name = "Renamed";
			second.update(renamed);
			// Id 20 has no record, and the count of 12 below expects such an update to add no
			// line.
			ProjectDTO unknown = project("Unknown");
			unknown.Id = 20;
			second.update(unknown);
			// Field 5 of a tab-split project line holds the name.
			string[] names = File.ReadAllLines("projects.txt").Select(line => line.Split('\t')[5]).ToArray();
			Assert.Equal(12, names.Length);
			// Records 10 to 12 show that only record 11 changed and that the file kept its order.
			Assert.Equal(new[] { "P10", "Renamed", "P12" }, names.Skip(9));
		}

		[Fact]
		public void UpdatesOnAFreshDaoReplaceTheirOwnRecordWhateverTheFileOrder()
		{
			ProjectDAO projects = new ProjectDAO("projects.txt", "\t");
			ActivityDAO activities = new ActivityDAO("activities.txt", "\t");
			for (int i = 1; i <= 3; i++)
			{
				projects.create(project("P" + i));
				ActivityDTO created = new ActivityDTO();
				created.Description = "A" + i;
				activities.create(created);
			}
			// Reversing the lines makes file position disagree with id (P3, P2, P1), so an update
			// that went by position would overwrite the wrong record.
			File.WriteAllLines("projects.txt", File.ReadAllLines("projects.txt").Reverse());

			ProjectDTO renamed = new ProjectDAO("projects.txt", "\t").findById(1);
			renamed.Name = "Renamed";
			new ProjectDAO("projects.txt", "\t").update(renamed);
			ActivityDTO changed = new ActivityDTO();
			changed.Id = 2;
			changed.Description = "Changed";
			new ActivityDAO("activities.txt", "\t").update(changed);
			Assert.Equal(new[] { "P3", "P2", "Renamed" }, File.ReadAllLines("projects.txt").Select(line => line.Split('\t')[5]));
			// Field 4 of an activity line holds the description.
			Assert.Equal(new[] { "A1", "Changed", "A3" }, File.ReadAllLines("activities.txt").Select(line => line.Split('\t')[4]));
		}

		[Fact]
		public void ProjectsAreFoundAndReadBackWithADelimiterOtherThanTab()
		{
			// A pipe delimiter means both reading and splitting must use the configured delimiter,
			// not a tab.
			ProjectDAO first = new ProjectDAO("projects.txt", "|");
			first.create(project("P1"));
			first.create(project("P2"));
			ProjectDAO second = new ProjectDAO("projects.txt", "|");
			Assert.Equal("P2", second.findById(2).Name);
			Assert.Equal(new[] { "P1", "P2" }, second.findAll().Cast<ProjectDTO>().Select(p => p.Name));
		}

		[Fact]
		public void TheDefaultProjectIsWrittenOnceAndDisabledProjectsAreNotOffered()
		{
			// A service started on an empty directory yields default first; the next service must
			// find it already stored rather than add a second one.
			Assert.Equal("default", ((Project)new ProjectService().getAllProjects()[0]).Name);
			ProjectService projectService = new ProjectService();
			Assert.Single(projectService.getAllProjects());
			Project disabled = new Project();
			disabled.Name = "Old";
			// Enabled is never set on this project, and the test expects it missing from the
			// enabled list while default remains.
			projectService.createProject(disabled);
			Assert.Equal(new[] { "default" }, projectService.getEnabledProjects().Cast<Project>().Select(p => p.Name));
		}

		[Fact]
		public void MonthsAreChosenAndListedByTheDayTheActivityEnds()
		{
			ActivityService activityService = new ActivityService();
			// This call makes project 1 (default) exist, which the activities' ProjectId and
			// findById(1) below rely on.
			new ProjectService().getAllProjects();
			activityService.createActivity(activity(1, new DateTime(2025, 12, 31, 23, 30, 0)));
			// Starts in December but ends on 1 January, so it counts for January; with the 20
			// January one that gives January's two.
			activityService.createActivity(activity(1, new DateTime(2026, 1, 1, 0, 30, 0)));
			activityService.createActivity(activity(1, new DateTime(2026, 1, 20, 9, 0, 0)));
			activityService.createActivity(activity(1, new DateTime(2026, 3, 2, 9, 0, 0)));

			ArrayList january = activityService.getActivityByMonthYear(1, 2026);
			Assert.Equal(2, january.Count);
			Hashtable hours = new ProjectAmountHashtableBuilder().build((Activity[])january.ToArray(typeof(Activity)));
			Assert.Equal(20, ((IList)hours[new ProjectService().findById(1)]).Count);
			ArrayList years = new ReportService().getReportYears();
			// 2025 lists only December, and 2026 skips February because no activity ends in it.
			Assert.Equal(new[] { "2025: December", "2026: January March" }, years.Cast<ActivityYear>()
				.Select(year => year.Year + ": " + string.Join(" ", year.Months.Select(month => month.Name))));
		}
	}
}

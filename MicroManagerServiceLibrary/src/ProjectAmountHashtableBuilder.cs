/*
 * ProjectAmountHashtableBuilder turns an array of activities into per-project daily hour totals.
 * build reads the first and last activities' end times as the date range, gathers the distinct
 * projects, and then, for each project, makes one ProjectAmount for every calendar day in that
 * range. Days with no work get a total of 0. The array must have at least one element and be
 * ordered by EndTime, and each activity must have its Project set. Project.Equals matches projects
 * by Id.
 */
using System.Collections;

namespace MicroManager.ServiceLibrary
{
    /// <summary>
    /// Build hashtable of project amounts from list of activities.
    /// Hashtable returned has project as the key, and a list of all the hours done
    /// for that project. Each day has a Project Amount with the total amount done for
    /// that day.
    /// </summary>
    public class ProjectAmountHashtableBuilder
    {
        private Activity[] activities;
        private System.DateTime earliestActivityDate;
        private System.DateTime latestActivityDate;
        private System.Collections.Hashtable projectAmountHashtable;
        private System.Collections.IList projectList = new System.Collections.ArrayList();

        public ProjectAmountHashtableBuilder()
        {

        }

        /// <summary>
        /// Fields are reused; the project list is cleared on each call, so a second build holds
        /// only its own projects.
        /// </summary>
        public System.Collections.Hashtable build(Activity[] activities)
        {
            // The order matters: the date range and the project list must be saved before
            // createHashtable, which reads both fields.
            this.activities = activities;
            saveEarliestActivityDate();
            saveLatestActivityDate();
            saveProjectList();
            createHashtable();

            return projectAmountHashtable;
        }

        private void createHashtable()
        {
            projectAmountHashtable = new Hashtable(projectList.Count);
            foreach (Project project in projectList)
            {
                projectAmountHashtable.Add(project, createProjectAmountList(project));
            }
        }

        private System.Collections.IList createProjectAmountList(Project project)
        {
            System.Collections.IList projectAmountList = new System.Collections.ArrayList();
            int month = earliestActivityDate.Month;
            int day = earliestActivityDate.Day;
            int year = earliestActivityDate.Year;

            // The loop starts at midnight of the earliest day and runs while it is not past the
            // latest end time, so the last day is included. For end times of 1 Oct 17:00 and 3 Oct
            // 12:00, the days are 1, 2 and 3 Oct, with 2 Oct at 0 if nothing ended then.
            for (System.DateTime date = new System.DateTime(year, month, day); date <= latestActivityDate; date = date.AddDays(1))
            {
                double dayAmount = 0;
                foreach (Activity activity in activities)
                {
                    if (activity != null)
                    {
                        if (activity.Project.Equals(project))
                        {
                            if (activity.EndTime.Year == date.Year)
                            {
                                if (activity.EndTime.Month == date.Month)
                                {
                                    if (activity.EndTime.Day == date.Day)
                                    {
                                        // The whole duration is added to the day the activity
                                        // ends, so an activity from 23:00 to 01:00 adds 2 hours to
                                        // the second day.
                                        System.TimeSpan calcTimeSpan = activity.EndTime - activity.StartTime;
                                        dayAmount += calcTimeSpan.TotalHours;
                                    }
                                }
                            }
                        }
                    }
                }

                ProjectAmount projectAmount = new ProjectAmount(project, dayAmount, new System.DateTime(date.Year, date.Month, date.Day));
                projectAmountList.Add(projectAmount);
            }

            return projectAmountList;
        }

        private void saveProjectList()
        {
            projectList.Clear();
            foreach (Activity activity in activities)
            {
                // Contains uses Project.Equals, so activities whose separate Project instances
                // share an Id give just one project entry.
                if (!projectList.Contains(activity.Project))
                {
                    projectList.Add(activity.Project);
                }
            }
        }

        private void saveEarliestActivityDate()
        {
            // The range comes from element positions, not a search for the minimum and maximum, so
            // an unsorted array gives a wrong range, and an empty one throws.
            earliestActivityDate = activities[0].EndTime;
        }

        private void saveLatestActivityDate()
        {
            latestActivityDate = activities[activities.Length - 1].EndTime;
        }
    }
}

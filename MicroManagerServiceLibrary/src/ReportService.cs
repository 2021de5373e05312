using System;
using System.Collections;

namespace MicroManager.ServiceLibrary
{
    /// <summary>
    /// Use business logic here to calcuate the view that the client will be needing.
    /// </summary>
    public class ReportService
    {
        ActivityService activityService = null;

        public ReportService()
        {
            activityService = new ActivityService();
        }

        /// <summary>
        /// Figure out a list of the years, and months contained within the activities.
        /// This is used for client GUI display purposes.
        /// </summary>
        /// <returns>ArrayList the report years and nested months</returns>
        public ArrayList getReportYears()
        {
            ArrayList reportYears = new ArrayList();

            ArrayList activities = activityService.getAllActivities();
            foreach (Activity activity in activities)
            {
                DateTime calendarEndTime = activity.EndTime;
                int year = calendarEndTime.Year;
                    String monthString = calendarEndTime.ToString("MMMM");
                int month = calendarEndTime.Month;

                ActivityYear reportYear = new ActivityYear(year);
                // Contains relies on ActivityYear.Equals comparing years only.
                if (!reportYears.Contains(reportYear))
                {
                    ActivityMonth reportMonth = new ActivityMonth(monthString);
                    reportMonth.Number = month;
                    reportYear.addMonth(reportMonth);
                    reportYears.Add(reportYear);
                }
                else
                {
                    int indexOfYear = reportYears.IndexOf(reportYear);
                    ActivityYear yearFound = (ActivityYear)reportYears[indexOfYear];
                    ActivityMonth reportMonth = new ActivityMonth(monthString);
                    reportMonth.Number = month;
                    yearFound.addMonth(reportMonth);
                }
            }
            return reportYears;
        }

        /// <summary>
        /// Create an export file and optinally open the file to visually verify results
        /// </summary>
        /// <param name="exportLocation"></param>
        /// <param name="openExportFileOnCreation"></param>
        public void createExportFile(String exportLocation, Boolean openExportFileOnCreation, int month, int year)
        {
            // Any failure, including an empty month, is rethrown as a plain Exception and the
            // original cause is not kept.
            try
            {
                ActivityService activityService = new ActivityService();
                Activity[] activities = (Activity[])activityService.getActivityByMonthYear(month, year).ToArray(typeof(Activity));
                ReportFileBuilder.buildProjectActiviesReport(activities, exportLocation);
            }
            catch
            {
                throw new Exception("Unable to create export file: " + exportLocation);
            }

            if (openExportFileOnCreation)
            {
                try
                {
                    // Opens the file with the program the shell links to its extension.
                    System.Diagnostics.Process.Start(exportLocation);
                }
                catch
                {
                    throw new Exception("Unable to use default application to open export file. " + exportLocation);
                }
            }
        }
    }
}

using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace MicroManager.ServiceLibrary
{
    public class ReportFileBuilder
    {
        /// <summary>
        /// Hours are written to 2 decimals; for example 1.23456 becomes 1.23.
        /// </summary>
        private const int ROUND_DECIMALS = 2;

        public ReportFileBuilder() { }

        /// <summary>
        /// Default export is a row based export with the headings being MM/dd/yyyy.
        /// This provides us with a fairly compact export in terms of business_code, project_name, 10/01/2007, 10/02/2007, 10/03/2007
        /// Which provides timesheet like functionality to the exported file.
        /// </summary>
        /// <param name="activities">activities to export</param>
        /// <param name="exportLocation">export location to put export file</param>
        public static void buildProjectActiviesReport(Activity[] activities, string exportLocation)
        {
            System.Collections.Hashtable hashTable = new ProjectAmountHashtableBuilder().build(activities);

            StreamWriter writer = new StreamWriter(exportLocation, false);
            System.Collections.ICollection projectCollection = hashTable.Keys;
            // Despite its name, this flag is true after the first row, so the header is written
            // once, using the first project's dates, which match every row.
            bool isFirstIteration = false;
            foreach (Project project in projectCollection)
            {
                ArrayList listOfProjectAmount = (ArrayList)hashTable[project];
                if (!isFirstIteration)
                {
                    writer.Write("Business Code,Project Name");
                    foreach (ProjectAmount projectAmount in listOfProjectAmount)
                    {
                        writer.Write("," + projectAmount.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                    }
                    writer.Write(writer.NewLine);
                }
                String businessId = (project.BusinessId == null) ? "" : project.BusinessId;
                String name = (project.Name == null) ? "" : project.Name;

                writer.Write(csvField(businessId) + "," + csvField(name));
                foreach (ProjectAmount amount in listOfProjectAmount)
                {
                    // Math.Round uses banker's rounding; the invariant culture keeps a point as the
                    // decimal separator, so an hour value stays one column.
                    writer.Write("," + Math.Round(amount.Amount, ROUND_DECIMALS).ToString(CultureInfo.InvariantCulture));
                }
                writer.Write(writer.NewLine);
                isFirstIteration = true;
            }
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Quotes a field that holds a comma, a quote or a line break, doubling its quotes, so it
        /// stays one column.
        /// </summary>
        private static string csvField(string field)
        {
            if (field.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
            {
                return field;
            }
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }
    }
}

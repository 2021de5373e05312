/*
 * ActivityYear groups the distinct months of one calendar year for display. ReportService finds an
 * existing year in its list through Contains and IndexOf, which use this Equals, and then adds
 * months to that year.
 */
using System;

namespace MicroManager.ServiceLibrary
{
    public class ActivityYear
    {
        private int year;
        private System.Collections.ArrayList monthList = new System.Collections.ArrayList();

        public ActivityYear()
        {

        }

        public ActivityYear(int year)
        {
            this.Year = year;
        }

        public ActivityMonth[] Months
        {
            // Each read copies the list into a new typed array, so changing the returned array
            // does not change the stored months.
            get { return ((ActivityMonth[])monthList.ToArray(typeof(ActivityMonth))); }
        }

        public int Year
        {
            get { return year; }
            set { year = value; }
        }

        public void addMonth(ActivityMonth month)
        {
            if (!monthList.Contains(month))
            {
                monthList.Add(month);
            }
        }

        /// <summary>
        /// Overide so contains, indexof, and other methods work as expected
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            bool areEqual = false;
            // Equality needs the exact type ActivityYear, not a subclass, and compares only Year,
            // so two instances for 2007 with different months count as equal.
            if (typeof(ActivityYear) == obj.GetType())
            {
                ActivityYear reportYearCompare = (ActivityYear)obj;
                if (reportYearCompare.Year == this.Year)
                {
                    areEqual = true;
                }
            }
            return areEqual;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

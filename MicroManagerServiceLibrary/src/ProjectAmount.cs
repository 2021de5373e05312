using System;

namespace MicroManager.ServiceLibrary
{
    /// <summary>
    /// Combines project and amount together so that we can
    /// do balance sheet reporting based off of groupings of this type
    /// </summary>
    public class ProjectAmount
    {
        /// <summary>
        /// One total for one project on one day; Amount is in hours.
        /// </summary>
        private Project project;
        private double amount;
        private DateTime date;

        public ProjectAmount(Project project, double amount, DateTime date)
        {
            this.project = project;
            this.amount = amount;
            this.date = date;
        }

        public Project Project
        {
            get { return this.project; }
            set { this.project = value; }
        }

        public double Amount
        {
            get { return this.amount; }
            set { this.amount = value; }
        }

        public DateTime Date
        {
            get { return this.date; }
            set { this.date = value; }
        }
    }
}

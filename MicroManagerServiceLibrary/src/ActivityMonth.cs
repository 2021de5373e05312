/*
 * Represents a named month for activity data, holding a name and a number set through plain
 * properties. Two instances count as equal when they have the same runtime type and the same name.
 */
using MicroManager.DataLibrary;
using System.Xml.Xsl;
using System.Xml.XPath;


namespace MicroManager.ServiceLibrary
{
	public class ActivityMonth
	{
        private string name;
        private int number;

        public ActivityMonth()
		{
        }
        public ActivityMonth(string name)
        {
            this.Name = name;
        }

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        public int Number
        {
            set { number = value; }
            get { return number; }
        }

        /// <summary>
        /// Equality uses only Name. Number is ignored, and subclasses never compare equal because
        /// the exact runtime type must match. Two instances whose names are both null are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            if(obj != null && typeof(ActivityMonth) == obj.GetType())
            {
                ActivityMonth aMonth = (ActivityMonth)obj;
                if(aMonth.Name == this.Name)
                    result = true;
            }
            return result;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
	}
}

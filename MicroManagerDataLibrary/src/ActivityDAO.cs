namespace MicroManager.DataLibrary
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Summary description for ActivityDAO.
    /// </summary>
    public class ActivityDAO
    {
        /// <summary>
        /// Parameterless construction is closed to callers, so every instance gets its file name
        /// and delimiter from the public constructor.
        /// </summary>
        private ActivityDAO()
        {
            init();
        }

        private FileDataAdaptor dataAdaptor;
        /// <summary>
        /// In-memory copy of the file's records in file order; it is empty until the first findAll
        /// loads it.
        /// </summary>
        private ArrayList activityCache;
        private string delimiter = "\t";
        private string fileName = "activities.txt";

        /// <summary>
        /// Overloaded Constructor.
        /// </summary>
        /// <param name="dataSourceFileName">string</param>
        /// <param name="delimiter">string</param>
        public ActivityDAO(string dataSourceFileName, string delimiter)
        {
            this.fileName = dataSourceFileName;
            this.delimiter = delimiter;

            init();
        }

        private void init()
        {
            // Building the adaptor creates an empty data file when none exists, so later reads
            // find a file.
            dataAdaptor = new FileDataAdaptor(fileName);
            activityCache = new ArrayList();
        }

        /// <summary>
        /// Stub method used to generate the next key if a real DBMS 
        /// table was being used behind this class.
        /// </summary>
        /// <returns>long</returns>
        private long getNextSequenceNumber()
        {
            long returnValue = 1;

            ArrayList allEntries = findAll();

            int numRows = allEntries.Count;
            if (numRows >= 1)
            {
                ActivityDTO obj = (ActivityDTO)allEntries[numRows - 1];
                returnValue = obj.Id + 1;
            }

            return returnValue;
        }


        /// <summary>
        /// Finds all ActivityDTO objects returning results in an ArrayList.
        /// </summary>
        /// <returns>ArrayList</returns>
        public ArrayList findAll()
        {
            // An empty cache counts as not loaded, so an empty file is read again on every call.
            if (activityCache == null || activityCache.Count < 1)
            {
                activityCache = readActivityFile(this.fileName, this.delimiter);
            }

            return activityCache;
        }

        /// <summary>
        /// Updates the an Activity Object.
        /// </summary>
        /// <param name="activity">activity</param>
        public void update(ActivityDTO activity)
        {
            // Sorting runs on a clone so the cache keeps file order, and file order decides the
            // next key. findAll loads the cache first, so a new DAO finds the stored record.
            ArrayList tempCache = (ArrayList)findAll().Clone();
            tempCache.Sort(new ActivityDTOCompare(ActivityDTOCompare.SortOrder.IdAsc));

            // The record found in the sorted clone is replaced at its own place in the cache, so
            // the file keeps its order.
            int found = tempCache.BinarySearch(activity, new ActivityDTOCompare(ActivityDTOCompare.SortOrder.IdAsc));
            if (found >= 0)
            {
                // Nothing happens when no record has the same Id; a match rewrites the whole file.
                activityCache[activityCache.IndexOf(tempCache[found])] = activity;
                save();
            }
        }

        /// <summary>
        /// Creates a new Activity Object.
        /// </summary>
        /// <param name="activity">ActivityDTO</param>
        public ActivityDTO create(ActivityDTO activity)
        {
            // The key is taken before the record joins the cache, so the new record does not count
            // toward its own number.
            activity.Id = getNextSequenceNumber();
            activityCache.Add(activity);
            
            // Appending writes only the new line; the rest of the file stays as it is.
            return addActivityToFile(activity);
        }

        /// <summary>
        /// Adds the new Activity to the data file.
        /// </summary>
        /// <param name="activity">Activity</param>
        /// <returns>ActivityDTO</returns>
        private ActivityDTO addActivityToFile(ActivityDTO activity)
        {
            dataAdaptor.appendLine(mapActivityToLine(activity));
            return activity;
        }

        /// <summary>
        /// Opens and reads the Activity Tracker File.
        /// </summary>
        /// <param name="fileName">string</param>
        /// <param name="delimiter">string</param>
        /// <returns>ArrayList</returns>
        private ArrayList readActivityFile(string fileName, string delimiter)
        {
            ArrayList linesInFile = readFile(fileName);
                ArrayList activities = new ArrayList();

            foreach (string line in linesInFile)
            {
                activities.Add(mapLineToActivity(line));
            }

            return activities;
        }

        /// <summary>
        /// Read the file lines.
        /// </summary>
        /// <param name="fileName">string</param>
        /// <returns>ArrayList</returns>
        private ArrayList readFile(string fileName)
        {
            return dataAdaptor.readFile();
        } 

        /// <summary>
        /// Fields are read in the order Id, start, end, project Id, description; a line with fewer
        /// fields leaves the later properties at their defaults.
        /// </summary>
        private ActivityDTO mapLineToActivity(string line)
        {
            // The delimiter is matched as the plain text that mapActivityToLine writes, and the
            // fifth field, the description, keeps the rest of the line.
            string[] parts = new Regex(Regex.Escape(this.delimiter)).Split(line, 5);
            IEnumerator list = parts.GetEnumerator();
            ActivityDTO obj = new ActivityDTO();

            if (list.MoveNext())
            {
                // Convert.ToInt32 throws on text that is not a number and caps the Id at the int
                // range, though Id is a long.
                obj.Id = Convert.ToInt32((string)list.Current);
            }
            if (list.MoveNext())
            {
                obj.StartTime = Convert.ToDateTime((string)list.Current);
            }
            if (list.MoveNext())
            {
                obj.EndTime = Convert.ToDateTime((string)list.Current);
            }
            if (list.MoveNext())
            {
                obj.ProjectId = Convert.ToInt32((string)list.Current);
            }
            if (list.MoveNext())
            {
                obj.Description = list.Current.ToString();
            }

            return obj;
        }

        /// <summary>
        /// The field order here must match mapLineToActivity, or saved lines read back into the
        /// wrong properties.
        /// </summary>
        private string mapActivityToLine(ActivityDTO activity)
        {
            StringBuilder line = new StringBuilder();
            
            line.Append(activity.Id).Append(this.delimiter);
            // Dates are written with the current culture's default format, so the file reads back
            // only under a culture that parses that format.
            line.Append(activity.StartTime).Append(this.delimiter);
            line.Append(activity.EndTime).Append(this.delimiter);
            line.Append(activity.ProjectId).Append(this.delimiter);
            // The description comes last, so one that contains the delimiter reads back whole. Its
            // line breaks become spaces, so the record stays on one line of the file.
            line.Append(Regex.Replace(activity.Description + "", "\r\n|\r|\n", " "));
            
            return line.ToString();
        }

        /// <summary>
        /// Rewrites the whole file from the cache, replacing what was there.
        /// </summary>
        private void save()
        {
            ArrayList lines = new ArrayList();
            foreach (ActivityDTO activity in activityCache)
            {
                lines.Add(mapActivityToLine(activity));
            }

            dataAdaptor.save(lines);
        }
    }
}

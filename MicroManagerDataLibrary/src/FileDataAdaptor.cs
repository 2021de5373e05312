/*
 * Wraps one flat text file as line-based storage. The constructor makes sure the file exists;
 * after that, callers read every line, read only the lines that match a regular expression, append
 * one line, or overwrite the whole file with a list of lines. Each of these calls opens and closes
 * its own reader or writer, so no file handle stays open between calls.
 */
namespace MicroManager.DataLibrary
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Provide functions for working with flat-file data sources.
    /// </summary>
    public class FileDataAdaptor
    {
        private string fileName;

        public FileDataAdaptor(string fileName)
        {
            this.fileName = fileName;

            init();
        }

        private void init()
        {
            // Creating an empty file up front means a first read returns zero lines instead of
            // failing because the file is missing.
            if (!File.Exists(this.fileName))
            {
                try
                {
                    StreamWriter writer = File.CreateText(this.fileName);
                    writer.Close();
                }
                catch (Exception error)
                {
                    // The original exception is rethrown as is, not wrapped in
                    // DataLibraryException.
                    throw error;
                }
            }
        }

        /// <summary>
        /// Appends a line (string) to the end of the file.
        /// </summary>
        /// <param name="line">string</param>
        public void appendLine(string line)
        {
            StreamWriter writer = null;

            try
            {
                // The true argument opens the file in append mode, so existing lines stay and the
                // new line goes after the last one.
                writer = new StreamWriter(this.fileName, true);
                writer.WriteLine(line);
            }
            catch (Exception error)
            {
                throw new DataLibraryException(
                    "Unable to append line to file " + this.fileName,
                    error);
            }
            finally
            {
                if (writer != null)
                {
                    // This runs in finally, so the file is closed even when WriteLine throws.
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Retreive specific items (strings) in the file using a
        /// regular expression.
        /// </summary>
        /// <param name="searchPattern">string</param>
        /// <returns>ArrayList</returns>
        public ArrayList retreive(string searchPattern)
        {
            StreamReader reader = null;
            ArrayList linesInFile = new ArrayList();

            try
            {
                reader = new StreamReader(File.OpenRead(this.fileName));
                // Peek returns -1 at the end of the stream, so an empty file gives an empty list.
                while (reader.Peek() != -1)
                {
                    string rawData = reader.ReadLine();
                    // An unanchored pattern matches anywhere in the line; for example, "^3"
                    // followed by the escaped delimiter matches a line that starts with 3 and a
                    // tab, but not one that starts with 13 or 31.
                    Match match = Regex.Match(rawData, searchPattern);
                    if (match.Success)
                    {
                        linesInFile.Add(rawData);
                    }
                }
            }
            catch(EndOfStreamException endOfStream)
            {
                // Only end-of-stream errors are wrapped here; any other exception leaves this
                // method unwrapped.
                throw new DataLibraryException(
                    "Unable to retreive from file " + this.fileName,
                    endOfStream);
            }
            finally
            {
                if (reader != null) reader.Close();
            }

            return linesInFile;
        }

        /// <summary>
        /// Retreive a file and return the data as an ArrayList object
        /// </summary>
        /// <returns>ArrayList</returns>
        public ArrayList readFile()
        {
            StreamReader reader = null;
            ArrayList linesInFile = new ArrayList();

            try
            {
                reader = new StreamReader(File.OpenRead(this.fileName));
                while(reader.Peek() != -1)
                {
                    // Lines keep file order, and the DAOs take the last entry's Id plus one as the
                    // next key.
                    linesInFile.Add(reader.ReadLine());
                }
            }
            catch (Exception error)
            {
                throw new DataLibraryException(
                    "Unable to read file " + this.fileName,
                    error);
            }
            finally
            {
                if (reader != null) reader.Close();
            }
        
            return linesInFile;
        }

        /// <summary>
        /// Saves an ArrayList object data to a file.
        /// </summary>
        /// <param name="lines">ArrayList</param>
        public void save(ArrayList lines)
        {
            StreamWriter writer = null;
            
            try
            {
                // Without the append flag the old content is replaced, so the given list becomes
                // the whole file, and an empty list leaves an empty file.
                writer = new StreamWriter(this.fileName);

                foreach(string line in lines)
                {
                    writer.WriteLine(line);
                }
            }
            catch (Exception error)
            {
                throw new DataLibraryException(
                    "Unable to save to file " + this.fileName,
                    error);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Flush();
                    writer.Close();
                }
            }
        }
    }
}

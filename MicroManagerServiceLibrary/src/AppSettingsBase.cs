using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace MicroManager.ServiceLibrary
{

    /// <summary>
    /// Enum for event reason
    /// </summary>
    public enum settingsEventReason
    {
        /// <summary>
        /// Settings file was not found
        /// </summary>
        FileNotFound = 1,
        OtherException = 99
    }

    /// <summary>
    /// Hook up an event for extended error checking
    /// </summary>
    public class AppSettingsEventArgs : System.EventArgs
    {
        private object _objInfo;
        private settingsEventReason _settingsEvent;

        /// <summary>
        /// Custom Event args
        /// </summary>
        public AppSettingsEventArgs(settingsEventReason reason, Object objInfo)
        {
            _settingsEvent = reason;
            _objInfo = objInfo;
        }

        /// <summary>
        /// Get the object for more information. I.E. Exception
        /// </summary>
        public object objInfo
        {
            get { return _objInfo; }
        }

        /// <summary>
        /// Get the enum reason
        /// </summary>
        public settingsEventReason eventReason
        {
            get { return _settingsEvent; }
        }

    }

    /// <summary>
    /// This class represents the settings for this application.
    /// </summary>
    /// <remarks>
    /// This class serves as a model, where all application and user preference settings are stored.
    /// Provides a base to start off from with the GetAppSettings and SaveAppSettings functions
    /// </remarks>
    public abstract class AppSettingsBase
    {


        /// <summary>
        /// Declare the event
        /// </summary>
        public event AppSettingsEventHander SettingsEvent;
        /// <summary>
        /// Handlers get the reason and the caught exception in objInfo; when no handler is
        /// attached, failures show only as a false or null return.
        /// </summary>
        public delegate void AppSettingsEventHander(object o, AppSettingsEventArgs e);


        private string _myPath;


        private ArrayList _myLocations;

        public string myPath
        {
            get { return _myPath; }
            set { _myPath = value; }
        }

        public ArrayList MyLocations
        {
            get { return _myLocations; }
            set { _myLocations = value; }
        }

        /// <summary>
        /// We need an empty constructor for serialization.
        /// </summary>
        /// <remarks>
        /// Always initialize default values in an overloaded construtor and then serialize
        /// That will generate a perfect XML file, growing as the object model grows
        /// </remarks>
        public AppSettingsBase()
        {
            InitAppSettings();
        }

        /// <summary>
        /// Use this constructor if you would like to load the settings
        /// </summary>
        /// <param name="sPath">Path of the file</param>
        public AppSettingsBase(string sPath)
        {
            InitAppSettings();
            this.Load(sPath);

        }

        /// <summary>
        /// Runs before Load so MyLocations is never null, even when loading fails.
        /// </summary>
        private void InitAppSettings()
        {
            _myLocations = new ArrayList();
        }

        /// <summary>
        /// DTDs are refused and no resolver is set, so the settings file cannot pull in external
        /// entities or expand declared ones.
        /// </summary>
        private static XmlReader CreateSafeReader(Stream stream)
        {
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            return XmlReader.Create(stream, readerSettings);
        }

        /// <summary>
        /// Save the settings
        /// </summary>
        /// <returns>True if no problem.  False if there's a problem.</returns>
        public bool SaveAppSettings(string thePath)
        {
            AppSettingsEventArgs e;
            try
            {
                XmlSerializer myXmlSerializer = new XmlSerializer(this.GetType());
                // A missing directory raises DirectoryNotFoundException, which is reported as
                // OtherException.
                // The using block closes the file on an error as well.
                using (FileStream myWriter = new FileStream(thePath, FileMode.Create))
                {
                    myXmlSerializer.Serialize(myWriter, this);
                }
            }
            catch (FileNotFoundException ex)
            {
                e = new AppSettingsEventArgs(settingsEventReason.FileNotFound, ex);
                if (SettingsEvent != null)
                {
                    SettingsEvent(this, e);
                }
                return false;
            }
            catch (Exception ex)
            {
                e = new AppSettingsEventArgs(settingsEventReason.OtherException, ex);
                if (SettingsEvent != null)
                {
                    SettingsEvent(this, e);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get the settings and populate this class. You can implement exception handling in the app
        /// </summary>
        /// <param name="thePath">path of the file</param>
        /// <returns>The loaded settings, or null if there's a problem.</returns>
        public AppSettingsBase GetAppSettings(string thePath)
        {

            AppSettingsEventArgs e;
            try
            {
                XmlSerializer mySerializer = new XmlSerializer(this.GetType());
                AppSettingsBase obj;
                using (FileStream myFileStream = new FileStream(thePath, FileMode.Open))
                {
                    obj = (AppSettingsBase)mySerializer.Deserialize(CreateSafeReader(myFileStream));
                }
                return obj;
            }
            catch (FileNotFoundException ex)
            {
                e = new AppSettingsEventArgs(settingsEventReason.FileNotFound, ex);
                if (SettingsEvent != null)
                {
                    SettingsEvent(this, e);
                }
                return null;
            }
            catch (Exception ex)
            {
                e = new AppSettingsEventArgs(settingsEventReason.OtherException, ex);
                if (SettingsEvent != null)
                {
                    SettingsEvent(this, e);
                }
                return null;
            }
        }

        /// <summary>
        /// This funciton gets all the properties of a class and populates the properties of this class
        /// </summary>
        /// <param name="thePath">Path of the file</param>
        /// <returns>True on Success</returns>
        public bool Load(string thePath)
        {
            AppSettingsBase obj;
            AppSettingsEventArgs e;
            try
            {
                XmlSerializer mySerializer = new XmlSerializer(this.GetType());
                // The using block closes the file before the copy, and on an error as well.
                using (FileStream myFileStream = new FileStream(thePath, FileMode.Open))
                {
                    obj = (AppSettingsBase)mySerializer.Deserialize(CreateSafeReader(myFileStream));
                }

                foreach (PropertyInfo pInfo in this.GetType().GetProperties())
                {
                    //only properties that can be written
                    if (pInfo.CanWrite)
                    {
                        try
                        {
                            // A property whose copy throws is set to null, which itself throws for
                            // value types and then ends the load with false.
                            pInfo.SetValue(this, pInfo.GetValue(obj, null), null);
                        }
                        catch (Exception)
                        {
                            pInfo.SetValue(this, null, null);
                        }

                    }
                }


            }
            catch (FileNotFoundException ex)
            {

                e = new AppSettingsEventArgs(settingsEventReason.FileNotFound, ex);
                if (SettingsEvent != null)
                {
                    SettingsEvent(this, e);
                }
                return false;
            }
            catch (Exception ex)
            {
                e = new AppSettingsEventArgs(settingsEventReason.OtherException, ex);
                if (SettingsEvent != null)
                {
                    SettingsEvent(this, e);
                }
                return false;
            }
            return true;
        }

    }
}

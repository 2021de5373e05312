/*
 * MicroManagerAppSettings holds the application's prompt, activity history and hotkey preferences
 * on top of AppSettingsBase, which saves and loads the public properties with XmlSerializer. Some
 * getters replace an unset or too-small value with a default. The base Load copies each writable
 * property by calling the getter on the deserialized copy, and saving also goes through the
 * getters. Because of that, a zero hotkey value or a history count of 1 or less in the file comes
 * back as the default, and it is written out as the default too.
 */
namespace MicroManager.ServiceLibrary
{
    /// <summary>
    /// Provide settings specific to the MicroManager application
    /// </summary>
    public class MicroManagerAppSettings : AppSettingsBase
    {

        #region Defaults

        private const int DEFAULT_MAX_HISTORY_COUNT = 10;
        /// <summary>
        /// Both modifier defaults are taken from constants on HotKeyService, so changing those
        /// constants changes the defaults here.
        /// </summary>
        private const byte DEFAULT_HOTKEY_MODIFIER_1 = HotKeyService.ModControl;
        private const byte DEFAULT_HOTKEY_MODIFIER_2 = HotKeyService.ModShift;
        private const byte DEFAULT_HOTKEY_CHAR = 77;

        #endregion Defaults

        #region Member Variables (Settings)

        private byte hotkeyModifier1;
        private byte hotkeyModifier2;
        private byte hotkeyCharacter;
        /// <summary>
        /// Field initializers run before the base constructor, so the path constructor starts from
        /// these values and then Load overwrites them with the file's values. If Load fails, these
        /// values stay.
        /// </summary>
        private double promptInterval = 1800000;
        private bool promptIntervalEnabled = true;
        private bool promptAtStartupEnabled = true;
        private bool promptAtCloseEnabled = false;
        private bool rememberActivityHistoryEnabled = true;
        private int maxActivityHistoryCount = DEFAULT_MAX_HISTORY_COUNT;
        private bool showLastActivityEnteredEnabled = true;

        #endregion Member Variables (Settings)

        #region Java like data properties

        public double PromptInterval
        {
            get
            {
                return this.promptInterval;
            }
            set
            {
                promptInterval = value;
            }
        }

        public bool PromptIntervalEnabled
        {
            get
            {
                return this.promptIntervalEnabled;
            }
            set
            {
                promptIntervalEnabled = value;
            }
        }

        public bool PromptAtStartupEnabled
        {
            get
            {
                return this.promptAtStartupEnabled;
            }
            set
            {
                promptAtStartupEnabled = value;
            }
        }

        public bool PromptAtCloseEnabled
        {
            get
            {
                return this.promptAtCloseEnabled;
            }
            set
            {
                promptAtCloseEnabled = value;
            }
        }

        public bool RememberActivityHistoryEnabled
        {
            get
            {
                return this.rememberActivityHistoryEnabled;
            }
            set
            {
                rememberActivityHistoryEnabled = value;
            }
        }

        public int MaxActivityHistoryCount
        {
            get
            {
                // Any value of 1 or less falls back to the default, so setting 1, 0 or -5 reads
                // back as 10, while setting 2 reads back as 2.
                if (this.maxActivityHistoryCount > 1)
                {
                    return this.maxActivityHistoryCount;
                }
                else
                {
                    return DEFAULT_MAX_HISTORY_COUNT;
                }
            }
            set
            {
                this.maxActivityHistoryCount = value;
            }
        }

        public bool ShowLastActivityEnteredEnabled
        {
            get
            {
                return this.showLastActivityEnteredEnabled;
            }
            set
            {
                showLastActivityEnteredEnabled = value;
            }
        }

        public byte HotKeyModifier1
        {
            get
            {
                if (hotkeyModifier1 == 0)
                {
                    // When the field is zero, the getter stores the default in the field, so every
                    // later read returns it without checking again. Only an explicit set to zero
                    // brings back the fallback.
                    this.hotkeyModifier1 += DEFAULT_HOTKEY_MODIFIER_1;
                }
                return this.hotkeyModifier1;
            }
            set
            {
                hotkeyModifier1 = value;
            }
        }

        public byte HotKeyModifier2
        {
            get
            {
                if (hotkeyModifier2 == 0)
                {
                    this.hotkeyModifier2 += DEFAULT_HOTKEY_MODIFIER_2;
                }
                return this.hotkeyModifier2;
            }
            set
            {
                hotkeyModifier2 = value;
            }
        }

        public byte HotKeyCharacter
        {
            get
            {
                // Unlike the two modifier getters, this getter does not store the default, so the
                // field stays zero until it is set.
                if (hotkeyCharacter == 0)
                {
                    return DEFAULT_HOTKEY_CHAR;
                }
                else
                {
                    return this.hotkeyCharacter;
                }
            }
            set
            {
                hotkeyCharacter = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// We need an empty constructor for serialization.
        /// </summary>
        /// <remarks>
        /// Always initialize default values in an overloaded construtor and then serialize
        /// That will generate a perfect XML file, growing as the object model grows
        /// </remarks>
        public MicroManagerAppSettings() { }

        /// <summary>
        /// Use this constructor if you would like to load the settings
        /// </summary>
        /// <param name="sPath">Path of the file</param>
        public MicroManagerAppSettings(string sPath) : base(sPath) { }

        #endregion

    }
}

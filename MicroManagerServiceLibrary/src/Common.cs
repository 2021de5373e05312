/*
 * HotKey pairs a name with a character byte, and HotKeyModifier pairs a name with a modifier byte.
 * Neither type has a parameterless constructor, so XmlSerializer cannot create them; the settings
 * class stores its hotkey values as plain byte properties.
 */
using System.Xml.Serialization;

namespace MicroManager.ServiceLibrary
{
    public class HotKey
    {

        private string name;
        private byte character;

        /// <summary>
        /// The constructor sets both values through the property setters, which store them without
        /// checks.
        /// </summary>
        public HotKey(string name, byte character)
        {
            Name = name;
            Character = character;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                name = value;
            }
        }

        public byte Character
        {
            get
            {
                return this.character;
            }
            set
            {
                character = value;
            }
        }
    }

    public class HotKeyModifier
    {

        private string name;
        private byte modifier;

        public HotKeyModifier(string name, byte modifier)
        {
            Name = name;
            Modifier = modifier;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                name = value;
            }
        }

        public byte Modifier
        {
            get
            {
                return this.modifier;
            }
            set
            {
                modifier = value;
            }
        }
    }
}

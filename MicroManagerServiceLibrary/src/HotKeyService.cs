/*
 * Builds fixed lookup tables of hotkey letters and modifier keys when constructed, and exposes
 * them as replaceable lists. Callers can find an entry by its numeric code. Each lookup scans its
 * list in order and returns the first matching entry, or null when none matches.
 */
using MicroManager.DataLibrary;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Collections;


namespace MicroManager.ServiceLibrary
{
	public class HotKeyService
	{
		#region hotkey modifiers
		/// <summary>
		/// These are distinct single bits (1, 2, 4, 8), so they can be combined with bitwise OR.
		/// </summary>
		public const byte ModAlt = 0x0001;
		public const byte ModControl = 0x0002;
		public const byte ModShift = 0x0004;
		public const byte ModWin = 0x0008;
		#endregion

		private IList availableHotKeys;
		private IList availableHotKeyModifiers;

		public HotKeyService()
		{
			Initialize();
		}

		private void Initialize()
		{
			// hotkeys
			availableHotKeys = new ArrayList();
			// Each uppercase letter is paired with its ASCII code, so the letters A through Z map
			// to 65 through 90.
			availableHotKeys.Add(new HotKey("A", 65));
			availableHotKeys.Add(new HotKey("B", 66));
			availableHotKeys.Add(new HotKey("C", 67));
			availableHotKeys.Add(new HotKey("D", 68));
			availableHotKeys.Add(new HotKey("E", 69));
			availableHotKeys.Add(new HotKey("F", 70));
			availableHotKeys.Add(new HotKey("G", 71));
			availableHotKeys.Add(new HotKey("H", 72));
			availableHotKeys.Add(new HotKey("I", 73));
			availableHotKeys.Add(new HotKey("J", 74));
			availableHotKeys.Add(new HotKey("K", 75));
			availableHotKeys.Add(new HotKey("L", 76));
			availableHotKeys.Add(new HotKey("M", 77));
			availableHotKeys.Add(new HotKey("N", 78));
			availableHotKeys.Add(new HotKey("O", 79));
			availableHotKeys.Add(new HotKey("P", 80));
			availableHotKeys.Add(new HotKey("Q", 81));
			availableHotKeys.Add(new HotKey("R", 82));
			availableHotKeys.Add(new HotKey("S", 83));
			availableHotKeys.Add(new HotKey("T", 84));
			availableHotKeys.Add(new HotKey("U", 85));
			availableHotKeys.Add(new HotKey("V", 86));
			availableHotKeys.Add(new HotKey("W", 87));
			availableHotKeys.Add(new HotKey("X", 88));
			availableHotKeys.Add(new HotKey("Y", 89));
			availableHotKeys.Add(new HotKey("Z", 90));

			// hotkey modifiers
			availableHotKeyModifiers = new ArrayList();
			// The list order is Alt, Win, Shift, Control, not the order of the flag values.
			// Lookups follow this list order.
			availableHotKeyModifiers.Add(new HotKeyModifier("Alt", ModAlt));
			availableHotKeyModifiers.Add(new HotKeyModifier("Win", ModWin));
			availableHotKeyModifiers.Add(new HotKeyModifier("Shift", ModShift));
			availableHotKeyModifiers.Add(new HotKeyModifier("Control", ModControl));
		}

		/// <summary>
		/// The lookup methods cast each element to HotKey. A replacement list holding other types
		/// makes the foreach throw InvalidCastException.
		/// </summary>
		public IList AvailableHotKeys
		{
			get { return availableHotKeys; }
			set { availableHotKeys = value; }
		}

		public IList AvailableHotKeyModifiers
		{
			get { return availableHotKeyModifiers; }
			set { availableHotKeyModifiers = value; }
		}

		/// <summary>
		/// This is a linear scan. For example, 67 returns the "C" entry, while any code outside 65
		/// to 90 returns null.
		/// </summary>
		public HotKey getHotKeyById(byte hotkeyCharacter)
		{
			foreach(HotKey hotkey in AvailableHotKeys)
			{
				if(hotkey.Character == hotkeyCharacter)
				{
					return hotkey;
				}
			}
			return null;
		}

		/// <summary>
		/// This matches only one exact modifier value. A combined mask such as 3 (Alt and Control)
		/// matches no entry and returns null.
		/// </summary>
		public HotKeyModifier getHotKeyModifierById(byte modifier)
		{
			
			foreach(HotKeyModifier m in AvailableHotKeyModifiers)
			{
				if(m.Modifier == modifier)
				{
					return m;
				}
			}
			return null;
		}

	}
}

/*
 * Persists two conversion preferences through SettingsStore under fixed keys: a flag that defaults
 * to false, and a multiline string mode that is stored as text and read back through a name table.
 */
using System.Collections.Generic;

namespace Options;

public static class MultilineStringConversionSettings {

	private const string UseTargetTypedNewKey = "use_target_typed_new";

	private const string MultilineStringConversionKey = "multiline_string_conversion";

	public static bool UseTargetTypedNew {
		get => SettingsStore.GetBool(UseTargetTypedNewKey, false);
		set => SettingsStore.SetBool(UseTargetTypedNewKey, value);
	}

	public static MultilineStringMode MultilineStringConversion {
		// When nothing is stored, the name "VerbatimString" is the default, and
		// MultilineStringModes turns the stored name into the enum value.
		get => SettingsStore.GetEnum<MultilineStringMode>(MultilineStringConversionKey, "VerbatimString", MultilineStringModes);
		set => SettingsStore.SetEnum<MultilineStringMode>(MultilineStringConversionKey, value);
	}

	private static readonly IReadOnlyDictionary <string, MultilineStringMode> MultilineStringModes = new Dictionary <string, MultilineStringMode>() {
		{ "VerbatimString", MultilineStringMode.VerbatimString },
		{ "RawStringLiteral", MultilineStringMode.RawStringLiteral }
	};

}

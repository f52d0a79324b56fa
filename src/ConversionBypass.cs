/// <summary>
/// Appends a fixed marker after each whole-word occurrence of every name in _g2593._g2669, and
/// after the last dotted segment of qualified names, so those identifiers carry a suffix until
/// RemoveBypassMarkers deletes every copy of the marker again.
/// </summary>
public static class ConversionBypass
{
    private const string BypassMarker = "_helper_bypass_conversion";


    public static void AddBypassMarkers(ref string text)
    {
        foreach (string name in _g2593._g2669)
        {
            int position = -1;
            while ((position = CodeText.IndexOfWord(text, name, position + 1, true)) > -1)
            {
                text = text.Insert(position + name.Length, BypassMarker);
            }

            // For a dotted name such as A.B, occurrences of B on its own are marked too.
            int lastDot = name.LastIndexOf('.');
            if (lastDot > -1)
            {
                string shortName = name.Substring(lastDot + 1);
                int shortPosition = -1;
                while ((shortPosition = CodeText.IndexOfWord(text, shortName, shortPosition + 1, true)) > -1)
                {
                    text = text.Insert(shortPosition + shortName.Length, BypassMarker);
                }
            }
        }
    }

    public static void RemoveBypassMarkers(ref string text)
    {
        text = text.Replace(BypassMarker, "");
    }
}

/// <summary>
/// The program's own message texts are not part of this source. Each method returns a
/// placeholder that names the message; the empty result is empty.
/// </summary>
internal static class Messages
{
    public static string StartupErrorText() => nameof(StartupErrorText);

    public static string ExitText() => nameof(ExitText);

    public static string ExpiredText() => nameof(ExpiredText);

    public static string ActivationInputText() => nameof(ActivationInputText);

    public static string ActivationInputAltText() => nameof(ActivationInputAltText);

    public static string IgnoredInputText() => nameof(IgnoredInputText);

    public static string IgnoredInputAltText() => nameof(IgnoredInputAltText);

    public static string EmptyResultText() => "";
}

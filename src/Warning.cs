public enum WarningLevel
{
    Note,
    Warning,
    Task
}
public sealed class Warning
{
    private readonly string _text;

    public WarningLevel Kind {get;}

    public bool IsFlagged {get;}

    public Warning(string text, WarningLevel kind, bool isFlagged)
    {
        _text = text;
        this.Kind = kind;
        IsFlagged = isFlagged;
    }

    public override string ToString()
    {
        // The kind appears by its enum name, as in "text (Warning)".
        return _text + " (" + Kind + ")";
    }

    public string PrefixedText
    {
        get
        {
            // Options.Instance is read on every access, so a prefix change shows in later reads. An
            // unlisted kind yields an empty string, not unprefixed text.
            switch (Kind)
            {
                case WarningLevel.Note:
                    return Options.Instance.NotePrefix + _text;
                case WarningLevel.Warning:
                    return Options.Instance.WarningPrefix + _text;
                case WarningLevel.Task:
                    return Options.Instance.TaskPrefix + _text;
                default:
                    return "";
            }
        }
    }
}

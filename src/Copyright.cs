public enum CommentKind
{
    Note,
    Warning,
    Task
}
public sealed class ConverterComment
{
    private readonly string _text;

    public CommentKind Kind {get;}

    public bool IsFlagged {get;}

    public ConverterComment(string text, CommentKind kind, bool isFlagged)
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
            // Options.Current is read on every access, so a prefix change shows in later reads. An
            // unlisted kind yields an empty string, not unprefixed text.
            switch (Kind)
            {
                case CommentKind.Note:
                    return Options.Current.NotePrefix + _text;
                case CommentKind.Warning:
                    return Options.Current.WarningPrefix + _text;
                case CommentKind.Task:
                    return Options.Current.TaskPrefix + _text;
                default:
                    return "";
            };
        }
    }
}

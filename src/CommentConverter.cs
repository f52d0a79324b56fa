using System;
using System.Collections.Generic;

internal static class CommentConverter
{
    /// <summary>
    /// The doc element that is open and still needs the closing string from getDocClosingString;
    /// DocNone means nothing is open, and DocDeprecated has no closing string.
    /// </summary>
    private enum DocType
    {
        DocNone = 0,
        DocSummary = 1,
        DocParameter = 2,
        DocException = 3,
        DocThrows = 4,
        DocReturns = 5,
        DocSeeAlso = 6,
        DocDeprecated = 7,
    }

    /// <summary>
    /// Rewrites the list in place. The list can grow because helpers insert lines, so each loop
    /// re-reads lines.Count. When App.CancelRequested is set it returns at once and leaves the
    /// lines partly converted.
    /// </summary>
    public static void ConvertComments(List<string> lines)
    {
        LineNormalizer.Normalize(lines);

        bool potentialStarCommentEnd = false;
        bool inSummary = false;
        bool inParagraph = false;
        DocType docType = DocType.DocNone;
        // Text that followed @deprecated, held until the next line that is not comment text and
        // then cleared.
        string deprecationComment = "";
        string command = "";
        bool inMultilineComment = false;
        // Set when a block comment opens with one of the configured XML tags; the later lines of
        // that comment become plain // lines instead of lines carrying the preserve marker.
        bool lastCommentWasMultiline = false;
        bool inRemovedBlock = false;
        bool inCommentedOutBlock = false;
        bool innerCommentFlag = false;
        // The tags are built from the options, so a tag option "x" gives "<x>" and "</x>".
        string commentedCodeOpeningTag = "<" + Options.Current.CommentedCodeTag + ">";
        string commentedCodeClosingTag = "</" + Options.Current.CommentedCodeTag + ">";
        string removedCodeOpeningTag = "<" + Options.Current.RemovedCodeTag + ">";
        string removedCodeClosingTag = "</" + Options.Current.RemovedCodeTag + ">";
        // Starts at -1 and is incremented at the top of the loop, so every continue still moves to
        // the next line. Helpers also move it forward by ref past lines they insert.
        int index = -1;
        while (index < lines.Count - 1)
        {
            if (App.CancelRequested)
                return;
            ConversionProgress.Step();

            index++;
            // A copy handed to convertMultilineCommentsIfNeeded, which advances it by one for each
            // line it inserts after the current one.
            int commentCreationIndex = index;
            string line = lines[index].TrimEnd('\r');

            // Inside a removed region every line becomes "ignore", including the closing line,
            // which must be a line comment that contains the closing tag.
            if (inRemovedBlock)
            {
                if (CodeText.StartsWithAt(line, 0, LineComments.Marker, true, true) && CodeText.IndexOfCode(line, removedCodeClosingTag, 0, true) > -1)
                {
                    inRemovedBlock = false;
                }
                lines[index] = "ignore";
            }
            else if (inCommentedOutBlock)
            {
                // The closing tag line ends the region and is dropped; every line before it is
                // turned into a line comment by LineComments.CommentOut.
                if (CodeText.StartsWithAt(line, 0, LineComments.Marker, true, true) && CodeText.IndexOfCode(line, commentedCodeClosingTag, 0, true) > -1)
                {
                    inCommentedOutBlock = false;
                    lines[index] = "ignore";
                }
                else
                {
                    lines[index] = LineComments.CommentOut(line);
                }
            }
            else
            {
                // Region tags are only recognised on lines that start with the line comment
                // marker.
                if (CodeText.StartsWithAt(line, 0, LineComments.Marker, true, true))
                {
                    // The removed-code tag is checked first; an empty tag option turns that check
                    // off.
                    if (Options.Current.RemovedCodeTag.Length > 0 && CodeText.IndexOfCode(line, removedCodeOpeningTag, 0, true) > -1)
                    {
                        inRemovedBlock = true;
                        lines[index] = "ignore"; // remove comment line
                        continue;
                    }
                    // The commented-code tag only opens a region outside a block comment, and only
                    // when it is the first text after the marker, so a comment that merely
                    // mentions the tag later on stays an ordinary comment.
                    if (Options.Current.CommentedCodeTag.Length > 0 && !inMultilineComment && CodeText.IndexOfCode(line, commentedCodeOpeningTag, 0, true) > -1)
                    {
                        int slashIndex = StringUtil.IndexOf(line, LineComments.Marker);
                        if (StringUtil.StartsWith(line.Substring(slashIndex + LineComments.Marker.Length).TrimStart(), commentedCodeOpeningTag))
                        {
                            inCommentedOutBlock = true;
                            lines[index] = "ignore"; // remove comment line
                            continue;
                        }
                    }
                }

                if (!inMultilineComment)
                {
                    if (CodeText.StartsWithAt(line, 0, LineComments.Marker, true, true))
                        continue;
                    if (line.Trim() == "/**/")
                    {
                        lines[index] = "ignore"; // remove comment line
                        continue;
                    }
                }

                // Snapshot taken before the helper runs, because the helper clears the flag on the
                // line that closes the doc comment and that line still needs doc handling.
                bool potentialStarCommentEndBefore = potentialStarCommentEnd;
                convertMultilineCommentsIfNeeded(ref line, lines, ref commentCreationIndex, ref inMultilineComment, ref potentialStarCommentEnd, ref command, ref lastCommentWasMultiline,
                                                 out bool commentHadPreserve, out bool lineConvertedToSummary);

                // True for the line that opens a doc comment (flag just set) and for every later
                // line of it, up to and including the closing line (snapshot true).
                if (potentialStarCommentEnd || potentialStarCommentEndBefore)
                {
                    // Turns the // written by the helper into the /// form used for XML
                    // documentation.
                    line = CodeText.ReplaceText(line, "//", "///", false, true);

                    // A freshly opened doc comment must not inherit summary or paragraph state
                    // from the previous one.
                    if (!potentialStarCommentEndBefore)
                    {
                        inSummary = false;
                        inParagraph = false;
                    }
                    doCSDocConversion(ref line, lineConvertedToSummary, ref docType, lines, ref index, ref inSummary, ref potentialStarCommentEnd, ref deprecationComment, command, ref inParagraph);
                }

                // Runs on the first line after a doc comment that is not comment text, because
                // every line inside a block comment reports commentHadPreserve. The message is
                // cleared whether or not an annotation is found, so only that one line can receive
                // it.
                if (!commentHadPreserve && deprecationComment.Length > 0) // Add the deprecation message to the @Deprecated annotation.
                {
                    // The fully qualified form is shortened first so that both spellings match the
                    // checks below.
                    line = CodeText.ReplaceAllText(line, "@java.lang.Deprecated", "@Deprecated", false, true);
                    if (CodeText.StartsWithAt(line, 0, "@Deprecated", true, true))
                    {
                        string deprecationCommentInQuotes = "(\"" + deprecationComment + "\")";
                        // An annotation at the end of the line gets the message appended.
                        // Otherwise the message is inserted right after the name, so with a
                        // pending message m, "@Deprecated public void f()" becomes
                        // @Deprecated("m") public void f().
                        if (CodeText.EndsWithAt(line, line.Length - 1, "@Deprecated", true, true))
                            line = line + deprecationCommentInQuotes;
                        else
                        {
                            int attributeIndex = StringUtil.IndexOf(line, "@Deprecated");
                            line = line.Insert(attributeIndex + "@Deprecated".Length, deprecationCommentInQuotes);
                        }
                    }
                    deprecationComment = "";
                }

                // The shift reported by ConversionProgress.GetLineShift is added to index before
                // the converted text is written back.
                ConversionProgress.GetLineShift(lines, index, out int lineShift);
                index += lineShift;

                if (!potentialStarCommentEndBefore && line.Trim() == "///")
                    lines[index] = "ignore"; // remove comment line
                else if (potentialStarCommentEndBefore && !potentialStarCommentEnd)
                    lines[index] = "ignore"; // remove comment line
                else
                    lines[index] = line;
            }
        }

        // The second pass starts only after the whole first pass has finished. innerCommentFlag
        // carries over between the lines given to ProcessCommentLine.
        index = -1;
        while (index < lines.Count - 1)
        {
            if (App.CancelRequested)
                return;
            index++;
            string line = lines[index].TrimEnd('\r');
            if (CodeText.StartsWithAt(line, 0, LineComments.Marker, true, true))
            {
                int innerCommentIndex = index;
                Options.Current.ProcessCommentLine(line, lines, index, ref innerCommentIndex, ref innerCommentFlag);
            }
        }
    }

    private static string preserveIndent = "";

    private static void convertMultilineCommentsIfNeeded(ref string convertedLine, List<string> lines, ref int index, ref bool inMultilineComment, ref bool potentialStarCommentEnd,
                                                        ref string command, ref bool lastCommentWasMultiline,
                                                        out bool commentHadPreserve, out bool lineConvertedToSummary)
    {
        commentHadPreserve = false;
        lineConvertedToSummary = false;
        if (inMultilineComment)
        {
            if (potentialStarCommentEnd && StringUtil.EndsWith(convertedLine.TrimEnd(), "*/") && convertedLine.Trim() != "*/")
            {
                int indexOfStar = convertedLine.LastIndexOf('*');
                convertedLine = convertedLine.Substring(0, indexOfStar);
                index = index + 1;
                lines.Insert(index, "*/");
            }
            // The block comment ends on this line.
            int commentIndex = StringUtil.IndexOf(convertedLine, "*/");
            if (commentIndex > -1)
            {
                if (potentialStarCommentEnd || lastCommentWasMultiline) // Convert * multiline comment to // comment.
                {
                    convertedLine = convertedLine.Remove(commentIndex, 2);
                    convertedLine = "//" + convertedLine;
                }
                else if (StringUtil.StartsWith(convertedLine, preserveIndent))
                {
                    convertedLine = preserveIndent + "//Tangible multiline preserve" + convertedLine.Substring(preserveIndent.Length);
                }
                else
                {
                    convertedLine = CodeText.LeadingWhitespace(convertedLine) + "//Tangible multiline preserve" + convertedLine.TrimStart();
                }

                commentHadPreserve = true;

                // All three flags are cleared together so the next line is scanned for new
                // comments.
                inMultilineComment = false;
                lastCommentWasMultiline = false;
                potentialStarCommentEnd = false;
                return;
            }

            if (potentialStarCommentEnd)
            {
                string spaceToStarSubstring;
                // A line starting with a single star (not "**") has the star removed, and the gap
                // after the star is measured so that extra indentation inside the comment
                // survives.
                if (CodeText.StartsWithAt(convertedLine, 0, '*', true) && !StringUtil.StartsWith(convertedLine.TrimStart(), "**"))
                {
                    int firstStarFound = convertedLine.IndexOf('*');
                    // A star at the very end of the line leaves no gap to measure, so the gap is
                    // taken after the command indent, or is empty when the line is shorter than
                    // the command.
                    if (firstStarFound + 1 < convertedLine.Length)
                        spaceToStarSubstring = CodeText.LeadingWhitespace(convertedLine.Substring(firstStarFound + 1)); // Space after the star.
                    else if (convertedLine.Length < command.Length)
                        spaceToStarSubstring = "";
                    else
                        spaceToStarSubstring = CodeText.LeadingWhitespace(convertedLine.Substring(command.Length)); // Space after the comment indent.

                    convertedLine = CodeText.LeadingWhitespace(convertedLine) + convertedLine.TrimStart().TrimStart('*');
                }
                else if (convertedLine.Length < command.Length)
                    spaceToStarSubstring = "";
                else
                    spaceToStarSubstring = CodeText.LeadingWhitespace(convertedLine.Substring(command.Length)); // Space after the comment indent.

                // A gap wider than one space is kept as it is; otherwise exactly one space is
                // used. With command "    ", "     *   text" becomes "    //   text" and "     *
                // text" becomes "    // text".
                if (spaceToStarSubstring.Length > 1)
                    convertedLine = command + "//" + spaceToStarSubstring + convertedLine.TrimStart();
                else
                    convertedLine = command + "// " + convertedLine.TrimStart();
            }
            else if (lastCommentWasMultiline)
            {
                // XML-tag comment body lines just get a // prefix.
                convertedLine = "//" + convertedLine;
            }
            else if (StringUtil.StartsWith(convertedLine, preserveIndent))
                convertedLine = preserveIndent + "//Tangible multiline preserve" + convertedLine.Substring(preserveIndent.Length);
            else
            {
                convertedLine = CodeText.LeadingWhitespace(convertedLine) + "//Tangible multiline preserve" + convertedLine.TrimStart();
            }

            // Every line inside a block comment reports itself as comment text.
            commentHadPreserve = true;
            return;
        }

        if (CodeText.IndexOfCode(convertedLine, "/*", 0, true) > -1)
        {
            preserveIndent = "";
            int lineCommentIndex = LineComments.FindStart(convertedLine);

            int multilineStartIndex = -1;
            while ((multilineStartIndex = CodeText.IndexOfCode(convertedLine, "/*", multilineStartIndex + 1, true)) > -1)
            {
                if (App.CancelRequested)
                    return;

                if (lineCommentIndex > -1 && lineCommentIndex < multilineStartIndex)
                    continue;

                bool beginsBeforeComment;
                if (StringUtil.StartsWith(convertedLine.TrimStart(), "/*"))
                    beginsBeforeComment = true;
                else
                {
                    if (convertedLine[multilineStartIndex - 1] == '/')
                        return; // Part of a line comment.
                    beginsBeforeComment = false;
                }

                int commentEndIndex = StringUtil.IndexOf(convertedLine, "*/", multilineStartIndex + 2);
                if (commentEndIndex > -1 && commentEndIndex + 2 < convertedLine.Length && StringUtil.StartsWith(convertedLine.Substring(commentEndIndex + 2), "/*"))
                    commentEndIndex = StringUtil.IndexOf(convertedLine, "*/", commentEndIndex + 2);

                if (commentEndIndex == -1) // Multiline comments were nested or spanned multiple lines.
                {
                    inMultilineComment = true;

                    if (beginsBeforeComment)
                    {
                        if (StringUtil.StartsWith(convertedLine.TrimStart(), "/**"))
                            potentialStarCommentEnd = true;

                        if (potentialStarCommentEnd)
                        {
                            command = convertedLine.Substring(0, multilineStartIndex); // This is our JavaDoc placeholder indent to use on any preserved line.
                            convertedLine = command + "//" + convertedLine.Substring(multilineStartIndex + "/**".Length);
                        }
                        else if (lastCommentWasMultiline)
                        {
                            convertedLine = "//" + convertedLine.Remove(multilineStartIndex, 2);
                        }
                        else
                        {
                            // A comment whose text starts with the configured first or second XML
                            // tag switches to XML-tag mode. Anything else gets the preserve
                            // marker, and its indent is remembered in preserveIndent for the
                            // following lines.
                            string multilineContents = convertedLine.Remove(multilineStartIndex, 2).TrimStart();
                            if (multilineContents.Length > 0 && multilineContents[0] == '<' // Converted xml notation
                                && (StringUtil.StartsWith(multilineContents, "<" + Options.Current.FirstXmlTag + ">")
                                 || StringUtil.StartsWith(multilineContents, "<" + Options.Current.SecondXmlTag + ">")))
                            {
                                convertedLine = "//" + convertedLine.Remove(multilineStartIndex, 2);
                                lastCommentWasMultiline = true;
                            }
                            else
                            {
                                preserveIndent = CodeText.LeadingWhitespace(convertedLine);
                                convertedLine = CodeText.LeadingWhitespace(convertedLine) + "//Tangible multiline preserve" + convertedLine.TrimStart();
                                multilineStartIndex += "//Tangible multiline preserve".Length;
                            }
                        }
                        commentHadPreserve = true;
                    }
                    else
                    {
                        if (CodeText.PreviousNonSpaceChar(convertedLine, multilineStartIndex - 1) == '{')
                        {
                            // Move the brace and the comment onto lines of their own.
                            int previousBraceIndex = convertedLine.LastIndexOf('{', multilineStartIndex);
                            string commentToLineEnd = convertedLine.Substring(multilineStartIndex);
                            index = index + 1;
                            lines.Insert(index, CodeText.LeadingWhitespace(convertedLine) + "{");
                            index = index + 1;
                            lines.Insert(index, CodeText.LeadingWhitespace(convertedLine) + commentToLineEnd);
                            convertedLine = convertedLine.Substring(0, previousBraceIndex).TrimEnd();
                            inMultilineComment = false;
                            return;
                        }

                        if (lastCommentWasMultiline)
                            convertedLine = StringUtil.ReplaceRange(convertedLine, multilineStartIndex, "/*".Length, "//");
                        else
                        {
                            convertedLine = convertedLine.Insert(multilineStartIndex, "//Tangible multiline preserve");
                            multilineStartIndex += "//Tangible multiline preserve".Length;
                        }
                    }
                }
                else if (convertedLine.Length > commentEndIndex + 2 && convertedLine.Substring(commentEndIndex + 2).Trim().Length > 0)
                {
                    if (beginsBeforeComment)
                        convertedLine = CodeText.LeadingWhitespace(convertedLine) + convertedLine.Substring(commentEndIndex + 2).Trim(); // Drop the comment, keep the code that follows.
                    else
                    {
                        // Comment entirely within a line (before the end of the line).
                        convertedLine = convertedLine.Substring(0, multilineStartIndex) + convertedLine.Substring(commentEndIndex + 2);
                        CodeText.NormalizeSpacing(ref convertedLine);
                    }
                }
                else if (beginsBeforeComment)
                {
                    if (StringUtil.StartsWith(convertedLine.TrimStart(), "/**"))
                    {
                        potentialStarCommentEnd = true;
                        lineConvertedToSummary = true;
                        command = convertedLine.Substring(0, multilineStartIndex); // This is our JavaDoc placeholder indent to use on any preserved line.
                        convertedLine = convertedLine.Remove(commentEndIndex, 2);
                        convertedLine = StringUtil.ReplaceRange(convertedLine, multilineStartIndex, "/**".Length, "//");
                    }
                    else if (lastCommentWasMultiline)
                    {
                        // A one-line comment in XML-tag mode becomes a // comment in the same way.
                        convertedLine = convertedLine.Remove(commentEndIndex, 2);
                        convertedLine = StringUtil.ReplaceRange(convertedLine, multilineStartIndex, "/*".Length, "//");
                    }
                    else
                    {
                        // Any other one-line comment on its own line keeps its text behind the
                        // preserve marker.
                        convertedLine = CodeText.LeadingWhitespace(convertedLine) + "//Tangible multiline preserve" + convertedLine.TrimStart();
                        multilineStartIndex += "//Tangible multiline preserve".Length;
                    }
                    commentHadPreserve = true;
                }
                else
                {
                    convertedLine = convertedLine.Remove(commentEndIndex, 2);
                    convertedLine = StringUtil.ReplaceRange(convertedLine, multilineStartIndex, "/*".Length, "//");
                }
            }
        }
    }

    /// <summary>
    /// Converts one /// line. It inserts lines at index, before the current line, and then
    /// increments index, so on return index again points at the current line. docType persists
    /// across calls, so a block opened by a tag stays open until the next tag, the end of the doc
    /// comment, or the end of a one-line doc comment.
    /// </summary>
    private static void doCSDocConversion(ref string stringLine, bool summaryAlreadyStarted, ref DocType docType, List<string> lines,
                                          ref int index, ref bool inSummary, ref bool potentialStarCommentEnd, ref string deprecationComment,
                                          string command, ref bool inParagraph)
    {
        // Convert paragraph tags.
        int javaDocParaTag = CodeText.IndexOfCode(stringLine, "<p>", 0, true);
        // Only the first <p> on a line is handled. A paragraph still open from earlier is first
        // closed with a "/// </para>" line inserted above this one.
        if (javaDocParaTag > -1)
        {
            addCsDocClosingTagOnContinuedLine(lines, ref index, ref inParagraph, command);

            inParagraph = true;
            stringLine = StringUtil.ReplaceRange(stringLine, javaDocParaTag, "<p>".Length, "<para>");
        }

        // The closing </p> may come on the same line or on a later one.
        if (inParagraph)
        {
            int javaDocParaCloseTag = CodeText.IndexOfCode(stringLine, "</p>", 0, true);
            if (javaDocParaCloseTag > -1)
            {
                inParagraph = false;
                stringLine = StringUtil.ReplaceRange(stringLine, javaDocParaCloseTag, "</p>".Length, "</para>");
            }
        }

        // {@linkplain is handled exactly like {@link.
        stringLine = CodeText.ReplaceText(stringLine, "{@linkplain ", "{@link ", true, true);

        // JavaDoc {@link ...}
        int javaDocAtLink = -1;
        // Each {@link ...} becomes a seealso element. For example, "{@link Foo#bar}" has its
        // closing brace turned into "\"/>", the target passed to LinkTypeConverter.Convert, and #
        // turned into ".", and the opening is replaced, giving <seealso cref="Foo.bar"/>.
        while ((javaDocAtLink = CodeText.IndexOfCode(stringLine, "{@link ", javaDocAtLink + 1, true)) > -1)
        {
            if (App.CancelRequested)
                return;
            int javaDocAtLinkClose = Braces.FindClosing(stringLine, javaDocAtLink);
            if (javaDocAtLinkClose > -1)
            {
                stringLine = StringUtil.ReplaceRange(stringLine, javaDocAtLinkClose, 1, "\"/>");
                int tagStart = javaDocAtLink + "{@link ".Length;
                string linkTarget = stringLine.Substring(tagStart);
                LinkTypeConverter.Convert(ref linkTarget);
                stringLine = stringLine.Substring(0, tagStart) + linkTarget;
                // A target that starts with # drops the # altogether, so "{@link #bar}" refers to
                // "bar".
                if (CodeText.CharAt(stringLine, tagStart) == '#')
                {
                    int hashIndex = stringLine.IndexOf('#', tagStart);
                    stringLine = stringLine.Remove(hashIndex, 1);
                }

                int hashIndexInLoop = tagStart;
                while ((hashIndexInLoop = CodeText.IndexOfCode(stringLine, '#', hashIndexInLoop + 1)) > -1)
                {
                    stringLine = StringUtil.ReplaceChar(stringLine, hashIndexInLoop, '.');
                }

                stringLine = StringUtil.ReplaceRange(stringLine, javaDocAtLink, tagStart - javaDocAtLink, "<seealso cref=\"");
            }
        }

        int javaDocAt = -1;
        // Each @ in the comment text is checked; @ forms other than the listed tags are skipped by
        // the continue.
        while ((javaDocAt = CodeText.IndexOfInComment(stringLine, "@", javaDocAt + 1, true)) > -1)
        {
            if (App.CancelRequested)
                return;
            DocType commentType;
            string afterAtText = stringLine.Substring(javaDocAt);
            if (StringUtil.StartsWith(afterAtText, "@param "))
                commentType = DocType.DocParameter;
            else if (StringUtil.StartsWith(afterAtText, "@return "))
                commentType = DocType.DocReturns;
            else if (StringUtil.StartsWith(afterAtText, "@exception "))
                commentType = DocType.DocException;
            else if (StringUtil.StartsWith(afterAtText, "@throws "))
                commentType = DocType.DocThrows;
            else if (StringUtil.StartsWith(afterAtText, "@see "))
                commentType = DocType.DocSeeAlso;
            else if (StringUtil.StartsWith(afterAtText, "@deprecated "))
            {
                commentType = DocType.DocDeprecated;
                // The message is the rest of the line after the tag, with quotes escaped so that
                // ConvertComments can place it inside a string literal.
                deprecationComment = stringLine.Substring(javaDocAt + "@deprecated ".Length).TrimEnd();
                deprecationComment = deprecationComment.Replace("\"", "\\\"");
            }
            else
                continue;

            // A new tag first closes any open paragraph; the result tells whether a line was
            // inserted for that.
            bool continuationStarted = addCsDocClosingTagOnContinuedLine(lines, ref index, ref inParagraph, command);

            // opening a block of text so close previous block that is unfinished.
            if (docType != DocType.DocNone)
            {
                // If a paragraph line was just inserted, the previous block's closing goes on its
                // own new line. Otherwise it is appended to the line before this one, which ends
                // that block. The self-closing "/>" of a seealso is attached without a space.
                string closingBlockString = getDocClosingString(docType);
                if (continuationStarted)
                {
                    lines.Insert(index, command + "/// " + closingBlockString);
                    index = index + 1;
                }
                else if (closingBlockString == "/>")
                    lines[index - 1] = lines[index - 1].TrimEnd() + closingBlockString;
                else
                    lines[index - 1] = lines[index - 1].TrimEnd() + " " + closingBlockString;
            }

            // DocDeprecated has no case below, so its text stays as written and its closing string
            // is empty.
            docType = commentType;

            switch (docType)
            {
                case DocType.DocParameter:
                    // "@param count the number" becomes <param name="count"> the number; if no
                    // identifier follows, the text is left unchanged.
                    int paramStartIndex = javaDocAt + "@param ".Length;
                    string paramName = Identifiers.GetIdentifier(stringLine.Substring(paramStartIndex), 0);
                    if (paramName.Length > 0)
                    {
                        int paramEndIndex = CodeText.IndexOfCode(stringLine, paramName, paramStartIndex, true) + paramName.Length;
                        stringLine = StringUtil.ReplaceRange(stringLine, javaDocAt, paramEndIndex - javaDocAt, "<param name=\"" + paramName + "\">");
                    }
                    break;
                case DocType.DocException:
                // "@throws IOException if ..." becomes <exception cref="IOException"> if ...;
                // @exception is handled the same way, apart from its length.
                case DocType.DocThrows:
                    int exceptionOrThrowsIndex;
                    if (docType == DocType.DocException)
                        exceptionOrThrowsIndex = javaDocAt + "@exception ".Length;
                    else
                        exceptionOrThrowsIndex = javaDocAt + "@throws ".Length;

                    string exceptionTypeName = Identifiers.GetIdentifier(stringLine.Substring(exceptionOrThrowsIndex), 0);
                    if (exceptionTypeName.Length > 0)
                    {
                        int exceptionEndIndex = CodeText.IndexOfCode(stringLine, exceptionTypeName, exceptionOrThrowsIndex, true) + exceptionTypeName.Length;
                        stringLine = StringUtil.ReplaceRange(stringLine, javaDocAt, exceptionEndIndex - javaDocAt, "<exception cref=\"" + exceptionTypeName + "\">");
                    }

                    break;
                case DocType.DocReturns:
                    // "@return value" becomes "<returns> value".
                    stringLine = CodeText.ReplaceText(stringLine, "@return", "<returns>", false, true);

                    break;
                case DocType.DocSeeAlso:
                    // The rest of the line is the reference, with # turned into ".", so "@see
                    // Foo#bar" becomes <seealso cref="Foo.bar" and the "/>" is added when the
                    // block is closed.
                    int javaDocAtSeeIndex = StringUtil.IndexOf(stringLine, "@see");
                    if (javaDocAtSeeIndex > -1)
                    {
                        string seeAlsoReference = stringLine.Substring(javaDocAtSeeIndex + "@see".Length).TrimStart();
                        seeAlsoReference = seeAlsoReference.Replace('#', '.');
                        stringLine = stringLine.Substring(0, javaDocAtSeeIndex) + "<seealso cref=\"" + seeAlsoReference + "\"";
                    }

                    break;
            }
        }

        // When no block is open and a character follows the ///, a summary is started by inserting
        // "/// <summary>" above this line.
        if (!inSummary && docType == DocType.DocNone)
        {
            int commentIndex = StringUtil.IndexOf(stringLine, "///");
            if (CodeText.CharAt(stringLine, commentIndex + "///".Length) != '\0')
            {
                docType = DocType.DocSummary;
                lines.Insert(index, command + "/// <summary>");
                index = index + 1;
                inSummary = true;
            }
        }
        else if (!potentialStarCommentEnd && docType != DocType.DocNone)
        {
            // Once the doc comment has ended, the open block is closed. A summary gets its closing
            // line inserted after the current line, and any open paragraph is closed above it.
            // Other blocks get their closing appended to the previous line, the last line of text,
            // because the closing line itself is later dropped.
            string closingBlockString = getDocClosingString(docType);
            if (docType == DocType.DocSummary)
            {
                lines.Insert(index + 1, command + "/// " + closingBlockString);
                addCsDocClosingTagOnContinuedLine(lines, ref index, ref inParagraph, command);
            }
            else if (closingBlockString == "/>")
                lines[index - 1] += closingBlockString;
            else
                lines[index - 1] += " " + closingBlockString;
            docType = DocType.DocNone;
        }

        if (summaryAlreadyStarted)
        {
            potentialStarCommentEnd = false;
            if (docType != DocType.DocNone)
            {
                string closingBlockString = getDocClosingString(docType);
                if (closingBlockString == "/>")
                    stringLine = stringLine.TrimEnd() + closingBlockString;
                else
                    stringLine = stringLine.TrimEnd() + " " + closingBlockString;
                docType = DocType.DocNone;
            }
        }
    }

    /// <summary>
    /// Closes an open paragraph by inserting a "/// &lt;/para&gt;" line, with the command indent,
    /// above the current line and stepping index past it. It returns whether a line was inserted.
    /// </summary>
    private static bool addCsDocClosingTagOnContinuedLine(List<string> lines, ref int index, ref bool inParagraph, string command)
    {
        if (inParagraph)
        {
            lines.Insert(index, command + "/// </para>");
            index = index + 1;
            inParagraph = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// DocSeeAlso maps to "/&gt;" because seealso is self-closing, and callers append it without a
    /// space; DocNone and DocDeprecated map to an empty string.
    /// </summary>
    private static string getDocClosingString(DocType commentType)
    {
        switch (commentType)
        {
            case DocType.DocSummary:
                return "</summary>";
            case DocType.DocParameter:
                return "</param>";
            case DocType.DocReturns:
                return "</returns>";
            case DocType.DocException:
            case DocType.DocThrows:
                return "</exception>";
            case DocType.DocSeeAlso:
                return "/>";
            default:
                return "";
        }
    }
}

/// <summary>
/// Collects initializer statements per type name taken from
/// ConversionContext.Instance.CurrentTypeName. The static map lives for the whole run until clear()
/// is called.
/// </summary>
internal static class FieldInitializerBlocks
{
    public const string InstanceFieldsInitializedName = "instanceFieldsInitialized";
    /// <summary>
    /// Type name mapped to trimmed statement lines in the order they were added; lines that are
    /// only "{" or "}" are never stored.
    /// </summary>
    private static readonly Dictionary<string, List<string>> initializerLines = new Dictionary<string, List<string>>();
    public static void clear()
    {
        initializerLines.Clear();
    }

    /// <summary>
    /// When InitializerBlocks.IsFieldInitializerBlock accepts the block at lineIndex, its lines are
    /// copied and their trimmed text, without brace-only lines, is appended under the current type.
    /// Unlike addCode, duplicates are kept. A block that copies no lines creates no entry.
    /// isInitMethodDeclaration reports whether the block was accepted.
    /// </summary>
    public static void CollectInitializerBlock(List<string> lines, int lineIndex, bool createInitializeMethodDeclaration, bool preventInitializerBlockDeclaration, out bool isInitMethodDeclaration)
    {
        if (InitializerBlocks.IsFieldInitializerBlock(lines, lineIndex, createInitializeMethodDeclaration || preventInitializerBlockDeclaration))
        {
            isInitMethodDeclaration = true;
            List<string> initializationCodeLines = new List<string>();
            CodeBlocks.CopyBlockLines(lines, lineIndex, initializationCodeLines);
            string className = ConversionContext.Instance.CurrentTypeName;

            foreach (string line in initializationCodeLines)
            {
                if (!initializerLines.ContainsKey(className))
                {
                    initializerLines.Add(className, new List<string>());
                }

                if (line.Trim() != "{" && line.Trim() != "}")
                    initializerLines[className].Add(line.Trim());
            }
        }
        else
        {
            isInitMethodDeclaration = false;
        }
    }

    /// <summary>
    /// Inserts a private method after lineIndex: header, "{", each stored line indented by
    /// StringConversions.Indent, "}", and a blank line. Three stored lines give seven inserted
    /// lines. Nothing is inserted when the current type has no entry. lineIndex is a copy, so the
    /// caller must account for the inserted lines itself.
    /// </summary>
    public static void InsertInitializerMethod(List<string> lines, int lineIndex, string command)
    {
        string className = ConversionContext.Instance.CurrentTypeName;
        if (initializerLines.ContainsKey(className))
        {
            lineIndex++;
            lines.Insert(lineIndex, command + "private void " + StringConversions.instanceFieldsInitializedMethodName + "()");
            lineIndex++;
            lines.Insert(lineIndex, command + "{");
            foreach (string initializationCodeLine in initializerLines[className])
            {
                lineIndex++;
                lines.Insert(lineIndex, command + StringConversions.Indent + initializationCodeLine);
            }
            lineIndex++;
            lines.Insert(lineIndex, command + "}");
            lineIndex++;
            lines.Insert(lineIndex, "");
        }
    }

    /// <summary>
    /// True when the trimmed line is already stored for the current type.
    /// </summary>
    public static bool hasFieldInitializerBlocks(string lineString)
    {
        string className = ConversionContext.Instance.CurrentTypeName;
        if (initializerLines.ContainsKey(className) && initializerLines[className].Contains(lineString.Trim()))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds one trimmed line for the current type, creating the entry if needed and skipping a line
    /// that is already stored.
    /// </summary>
    public static void addCode(string line)
    {
        string className = ConversionContext.Instance.CurrentTypeName;
        if (!initializerLines.ContainsKey(className))
        {
            initializerLines.Add(className, new List<string>());
        }

        if (!initializerLines[className].Contains(line.Trim()))
        {
            initializerLines[className].Add(line.Trim());
        }
    }

    /// <summary>
    /// False when there is no current type name or no entry stored for it.
    /// </summary>
    public static bool HasInitializers
    {
        get
        {
            return ConversionContext.Instance.CurrentTypeName.Length > 0 && initializerLines.ContainsKey(ConversionContext.Instance.CurrentTypeName);
        }
    }
}

/// <summary>
/// One mapping from an imported type to its replacement: qualifiedReplaceString is the full name
/// searched for, wholeReplaceString the short name, partialReplaceString the replacement, and
/// javaImportSubstring the import path.
/// </summary>
internal sealed class ImportReplacement
{
    private readonly string javaImportSubstring;
    private readonly string wholeReplaceString;
    private readonly string partialReplaceString;
    private readonly string qualifiedReplaceString;
    public ImportReplacement(string importPath, string qualifiedName, string shortName, string replacementName)
    {
        javaImportSubstring = importPath;
        qualifiedReplaceString = qualifiedName;
        wholeReplaceString = shortName;
        partialReplaceString = replacementName;
    }

    /// <summary>
    /// A name without a dot gets the replacement only if it is not a reserved word and either the
    /// import path is "java.lang" or Imports.IsImportedName matches it; otherwise it gets "". A
    /// dotted name always gets the replacement. Four replacement names then gain "?" when their
    /// nullable option is on, so "decimal" becomes "decimal?" with UseNullableDecimal.
    /// </summary>
    public string GetReplacement(string replaceName)
    {
        string replaceFullName;
        if (replaceName.IndexOf('.') == -1)
        {
            if (ReservedWords.Instance.IsReservedWord(replaceName))
                return "";
            if (javaImportSubstring == "java.lang")
                replaceFullName = partialReplaceString;
            else if (Imports.IsImportedName(replaceName, qualifiedReplaceString))
                replaceFullName = partialReplaceString;
            else
                replaceFullName = "";
        }
        else
            replaceFullName = partialReplaceString;

        if (replaceFullName == "decimal" && Options.TypeMapping.UseNullableDecimal)
            replaceFullName = replaceFullName + "?";
        else if (replaceFullName == "System.DateTime" && Options.TypeMapping.UseNullableDateTime)
            replaceFullName = replaceFullName + "?";
        else if (replaceFullName == "System.Guid" && Options.TypeMapping.UseNullableGuid)
            replaceFullName = replaceFullName + "?";
        else if (replaceFullName == "System.Numerics.BigInteger" && Options.TypeMapping.UseNullableBigInteger)
            replaceFullName = replaceFullName + "?";

        return replaceFullName;
    }

    public void ReplaceInLine(ref string lineString)
    {
        // Lines that do not contain the short name as a substring are skipped at once, as is every
        // line when the replacement is empty.
        if (!lineString.Contains(wholeReplaceString))
            return;
        if (partialReplaceString.Length == 0)
            return;

        bool convertNonReference = false;

        // Selects a "?" suffix for the four listed source types when the matching nullable option
        // is on.
        if (Options.TypeMapping.UseNullableDateTime && qualifiedReplaceString == "java.util.Date")
            convertNonReference = true;
        else if (!convertNonReference && Options.TypeMapping.UseNullableDecimal && qualifiedReplaceString == "java.math.BigDecimal")
            convertNonReference = true;
        else if (!convertNonReference && Options.TypeMapping.UseNullableBigInteger && qualifiedReplaceString == "java.math.BigInteger")
            convertNonReference = true;
        else if (!convertNonReference && Options.TypeMapping.UseNullableGuid && qualifiedReplaceString == "java.util.UUID")
            convertNonReference = true;

        // First pass: each whole-word match of the full name not followed by "." is replaced. With
        // full name "a.b.C" and replacement "R", "a.b.C x" becomes "R x", while "a.b.C.inner" is
        // left. The search resumes one character past the match in the rewritten line.
        int qualifiedNameIndex = -1;
        while ((qualifiedNameIndex = CodeText.IndexOfWord(lineString, qualifiedReplaceString, qualifiedNameIndex + 1, true)) > -1)
        {
            if (App.CancelRequested)
                return;
            int charAfterQualifiedName = qualifiedNameIndex + qualifiedReplaceString.Length;
            if (charAfterQualifiedName >= lineString.Length || CodeText.CharAt(lineString, charAfterQualifiedName) != '.')
            {
                if (convertNonReference)
                    lineString = StringUtil.ReplaceRange(lineString, qualifiedNameIndex, qualifiedReplaceString.Length, partialReplaceString + "?");
                else
                    lineString = StringUtil.ReplaceRange(lineString, qualifiedNameIndex, qualifiedReplaceString.Length, partialReplaceString);
                // Each replacement made is registered when ConversionSettings.CollectUsedTypes is
                // on.
                if (ConversionSettings.CollectUsedTypes)
                    UsedTypes.Register(partialReplaceString);
            }
        }

        // Second pass for the short name. A reserved-word short name ends this pass at the first
        // match, and matches that Imports.IsQualifiedMember reports as qualified members are left
        // as they are.
        int conversionDeclarationIndex = -1;
        while ((conversionDeclarationIndex = CodeText.IndexOfWord(lineString, wholeReplaceString,
                                                                  conversionDeclarationIndex + 1, true)) > -1)
        {
            if (App.CancelRequested)
                return;
            int charAfterImportName = conversionDeclarationIndex + wholeReplaceString.Length;
            if (charAfterImportName >= lineString.Length || CodeText.CharAt(lineString, charAfterImportName) != '.')
            {
                if (ReservedWords.Instance.IsReservedWord(wholeReplaceString))
                    break; // all places in the loop have this problem, so break
                else if (!Imports.IsQualifiedMember(lineString, conversionDeclarationIndex, wholeReplaceString, false))
                {
                    if (convertNonReference)
                        lineString = StringUtil.ReplaceRange(lineString, conversionDeclarationIndex, wholeReplaceString.Length,
                                                             partialReplaceString + "?");
                    else
                        lineString = StringUtil.ReplaceRange(lineString, conversionDeclarationIndex, wholeReplaceString.Length,
                                                             partialReplaceString);
                    if (ConversionSettings.CollectUsedTypes)
                        UsedTypes.Register(partialReplaceString);
                }
            }
        }
    }
}

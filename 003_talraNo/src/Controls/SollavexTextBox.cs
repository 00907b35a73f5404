using System;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Controls;

public class SollavexTextBox : TextBox
{
    public void SetText(string text)
    {
        // The start is read before Text changes, so the caret is placed from the pre-edit
        // selection: start 3 plus "ab" puts it at 5.
        var selectionStart = SelectionStart;

        Text = ReplaceSelectedInterval(Text, text, selectionStart, SelectionLength);

        SelectionStart = selectionStart + text.Length;
    }

    private static string ReplaceSelectedInterval(string currentText, string insertText, int selectionStart, int selectionLength)
    {
        // An empty selection is a plain insert at the caret.
        if (selectionLength == 0)
        {
            return currentText.Insert(selectionStart, insertText);
        }

        // The selected range is dropped: "hello" with start 1, length 3 keeps "h" and "o" around
        // the inserted text.
        var includeText = currentText.AsSpan(0, selectionStart);
        var lastText = currentText.AsSpan(selectionStart + selectionLength);

        return string.Concat(includeText, insertText, lastText);
    }
}

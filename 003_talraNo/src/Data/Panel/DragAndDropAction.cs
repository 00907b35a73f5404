/*
 * Pairs a drag-and-drop action kind with its call data, and yields a localized option label and
 * the other party's display text.
 */
using System;
using _talraNo.Data.Util;

namespace _talraNo.Data.Panel;

public record DragAndDropAction(DragAndDropActions Actions, ActiveCallAction ActionData)
{
    public static DragAndDropAction Empty()
    {
        return null!;
    }

    public string TranslateOption(ILocalizationService localizationService)
    {
        return Actions switch
        {
            DragAndDropActions.BlindTransfer => localizationService.GetString("t_BlindTransfer_Dnd/Text"),
            DragAndDropActions.Divert => localizationService.GetString("t_BlindTransfer_Dnd/Text"),
            _ => throw new ArgumentOutOfRangeException(nameof(Actions))
        };
    }

    public string Name()
    {
        // If a name is present, for example Sales with number 100, this gives "Sales 100";
        // otherwise only the number.
        return !ActionData.Lc.Other.Name.IsEmpty()
            ? ActionData.Lc.Other.Name + " " + ActionData.Lc.Other.Number
            : ActionData.Lc.Other.Number;
    }
}

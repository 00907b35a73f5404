/*
 * Immutable named entry for a selector whose selection flag is fixed at construction; a null name
 * is rejected with ArgumentNullException.
 */
using DynamicData;
using ReactiveUI;
using System;
using System.Collections.Immutable;

namespace _talraNo.Controls.Selectors;

public class DynamicSelectorItem : ReactiveObject, ISearchBarFilterItem
{
    public string Name { get; }
    
    public bool IsSelected { get; }
    
    public DynamicSelectorItem(string name, bool isSelected)
    {
        ArgumentNullException.ThrowIfNull(name);
        Name = name;
        IsSelected = isSelected;
    }
}

using System;
using System.Collections.Generic;

namespace Fenlario.NET.Sdk.ToolsAndHelpers;

/// <summary>
/// A list whose every change is published as a whole new list.
/// </summary>
internal interface IObservableCollection<T>
{
    IObservable<List<T>> ItemList { get; }

    List<T> GetValue();
}

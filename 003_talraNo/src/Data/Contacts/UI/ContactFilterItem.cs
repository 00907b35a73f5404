/*
 * Pairs a name with a contact filter type as a search bar filter item.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using _talraNo.Controls;

namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// Being a record, items with equal Name and Type compare equal.
/// </summary>
public record ContactFilterItem(string Name, ContactFilterType Type) : ISearchBarFilterItem;

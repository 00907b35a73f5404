/*
 * An immutable record that pairs a communication type with the chat party it applies to.
 */
using MyPhone.Notifications;
using System;
using System.Runtime.CompilerServices;
using DynamicData;
using System.Reactive.Linq;
using ReactiveUI;

namespace _talraNo.Data.Contacts;

public sealed record ChatCommuncationItem(ComminicationType Type, ChatParty Value)
{
}

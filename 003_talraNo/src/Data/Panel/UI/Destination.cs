/*
 * Holds a call action with a target number and a voicemail flag.
 */
using _talraNo.Data.Util;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
namespace _talraNo.Data.Panel.UI
{
    public record Destination(ActiveCallAction Action, string Number, bool Vmail);
}

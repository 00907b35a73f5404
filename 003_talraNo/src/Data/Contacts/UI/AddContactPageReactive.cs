/*
 * Declares the compact add-contact page's argument record and its reactive page type.
 */
using _talraNo.Data.Util.ReactiveUI;
using ReactiveUI.WinUI;
using ReactiveUI;
using System.Text.Json.Serialization;

namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// As a positional record, two instances with equal Contact and CallId compare equal.
/// </summary>
public record CompactAddContactPageArgs(Contact Contact, string CallId);

/// <summary>
/// The empty body means all behavior comes from the generic base page.
/// </summary>
public class AddContactPageReactive : BaseSollavexReactivePage<AddContactPageVm>
{

}

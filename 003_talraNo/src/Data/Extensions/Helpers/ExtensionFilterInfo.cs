using _talraNo.Data.Network.MyPhone.State;

namespace _talraNo.Data.Extensions.Helpers;

/// <summary>
/// Precomputed search fields for one extension; the filter reads only these, never the item itself.
/// </summary>
public sealed record ExtensionFilterInfo(
	string FirstName,
	string LastName,
	string FirstLastName,
	string LastFirstName,
	string FullNumber,
	string MobileNumber,
	string Email,
	bool IsRegistered,
	bool IsBusy,
	BridgeInfo BridgeInfo);

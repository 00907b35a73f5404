using System.ComponentModel;
using ProtoBuf;

namespace MyPhone.Notifications;

/// <summary>
/// Represents a LookupContact request
/// </summary>
[ProtoContract]
public class RequestLookupContact : IExtensible
{
  /// <summary>the filter string to search contact by</summary>
  [ProtoMember(1), DefaultValue("")]
  public string Input
  {
    // A null field reads as an empty string, so callers never see null. Assigning null makes the
    // field unset again, as ResetInput does.
    get => __pbn__Input ?? "";
    set => __pbn__Input = value;
  }
  /// <summary>Returns whether Input is specified</summary>
  public bool ShouldSerializeInput() => __pbn__Input != null;
  /// <summary>Resets Input to its default value</summary>
  public void ResetInput() => __pbn__Input = null;

  /// <summary>the index of the first contact to retrieve</summary>
  [ProtoMember(2)]
  public int Offset
  {
    // Unset reads as 0, but ShouldSerializeOffset still tells it apart from an explicit 0. An
    // explicit 0 is written to the wire and an unset value is not.
    get => __pbn__Offset.GetValueOrDefault();
    set => __pbn__Offset = value;
  }
  /// <summary>Returns whether Offset is specified</summary>
  public bool ShouldSerializeOffset() => __pbn__Offset != null;
  /// <summary>Resets Offset to its default value</summary>
  public void ResetOffset() => __pbn__Offset = null;

  /// <summary>the number of contacts to retrieve per batch</summary>
  [ProtoMember(3)]
  public int Count
  {
    // Same rule as Offset: an unset Count reads as 0, and only an explicitly assigned value, even
    // 0, is serialized.
    get => __pbn__Count.GetValueOrDefault();
    set => __pbn__Count = value;
  }
  /// <summary>Returns whether Count is specified</summary>
  public bool ShouldSerializeCount() => __pbn__Count != null;
  /// <summary>Resets Count to its default value</summary>
  public void ResetCount() => __pbn__Count = null;

  /// <summary>whether to search by all extensions or managed only</summary>
  [ProtoMember(4)]
  public bool ExtIncluded
  {
    // Unset reads as false. Setting false explicitly still marks the field present, so it goes on
    // the wire.
    get => __pbn__ExtIncluded.GetValueOrDefault();
    set => __pbn__ExtIncluded = value;
  }
  /// <summary>Returns whether ExtIncluded is specified</summary>
  public bool ShouldSerializeExtIncluded() => __pbn__ExtIncluded != null;
  /// <summary>Resets ExtIncluded to its default value</summary>
  public void ResetExtIncluded() => __pbn__ExtIncluded = null;

  /// <summary>response sorting option</summary>
  [ProtoMember(5), DefaultValue(SortContactsBy.FirstName)]
  public SortContactsBy SortBy
  {
    // The fallback must stay equal to the DefaultValue attribute above. If the two differ, the
    // value the getter reports can differ from the value the serializer treats as default.
    get => __pbn__SortBy ?? SortContactsBy.FirstName;
    set => __pbn__SortBy = value;
  }
  /// <summary>Returns whether SortBy is specified</summary>
  public bool ShouldSerializeSortBy() => __pbn__SortBy != null;
  /// <summary>Resets SortBy to its default value</summary>
  public void ResetSortBy() => __pbn__SortBy = null;

  /// <summary>whether contacts without email should be skipped from search and results</summary>
  [ProtoMember(6)]
  public bool MustHaveEmail
  {
    // The nullable backing field is what lets ShouldSerializeMustHaveEmail tell "not sent" apart
    // from "sent as false".
    get => __pbn__MustHaveEmail.GetValueOrDefault();
    set => __pbn__MustHaveEmail = value;
  }
  /// <summary>Returns whether MustHaveEmail is specified</summary>
  public bool ShouldSerializeMustHaveEmail() => __pbn__MustHaveEmail != null;
  /// <summary>Resets MustHaveEmail to its default value</summary>
  public void ResetMustHaveEmail() => __pbn__MustHaveEmail = null;

  /// <summary>Kind of entry for search by number</summary>
  [ProtoMember(7)]
  public int SearchBy
  {
    // A plain int rather than an enum, so any value the peer sends is kept as it arrives. Unset
    // reads as 0.
    get => __pbn__SearchBy ?? 0;
    set => __pbn__SearchBy = value;
  }
  /// <summary>Returns whether SearchBy is specified</summary>
  public bool ShouldSerializeSearchBy() => __pbn__SearchBy != null;
  /// <summary>Resets SearchBy to its default value</summary>
  public void ResetSearchBy() => __pbn__SearchBy = null;

  /// <summary>Whether to search on Bridge type contact</summary>
  [ProtoMember(8)]
  public bool SearchBridge
  {
    // Unset reads as false. Presence is tracked separately, so an explicit false is still
    // serialized.
    get => __pbn__SearchBridge ?? false;
    set => __pbn__SearchBridge = value;
  }
  /// <summary>Returns whether SearchBridge is specified</summary>
  public bool ShouldSerializeSearchBridge() => __pbn__SearchBridge != null;
  /// <summary>Resets SearchBridge to its default value</summary>
  public void ResetSearchBridge() => __pbn__SearchBridge = null;

  /// <summary>Whether to search on Company Directory contact</summary>
  [ProtoMember(9)]
  public bool SearchCompany
  {
    get => __pbn__SearchCompany ?? false;
    set => __pbn__SearchCompany = value;
  }
  /// <summary>Returns whether SearchCompany is specified</summary>
  public bool ShouldSerializeSearchCompany() => __pbn__SearchCompany != null;
  /// <summary>Resets SearchCompany to its default value</summary>
  public void ResetSearchCompany() => __pbn__SearchCompany = null;

  /// <summary>Whether to search on personal address book contact</summary>
  [ProtoMember(10)]
  public bool SearchPersonal
  {
    get => __pbn__SearchPersonal ?? false;
    set => __pbn__SearchPersonal = value;
  }
  /// <summary>Returns whether SearchPersonal is specified</summary>
  public bool ShouldSerializeSearchPersonal() => __pbn__SearchPersonal != null;
  /// <summary>Resets SearchPersonal to its default value</summary>
  public void ResetSearchPersonal() => __pbn__SearchPersonal = null;

  /// <summary>Bitmask of system extensions to include in the search</summary>
  [ProtoMember(11)]
  public int SysExtsMask
  {
    // Treated as a bitmask, so values combine with bitwise OR. Unset reads as 0, meaning no bits
    // set.
    get => __pbn__SysExtsMask ?? 0;
    set => __pbn__SysExtsMask = value;
  }

  /// <summary>Returns whether SysExtsMask is specified</summary>
  public bool ShouldSerializeSysExtsMask() => __pbn__SysExtsMask != null;

  /// <summary>Resets SysExtsMask to its default value</summary>
  public void ResetSysExtsMask() => __pbn__SysExtsMask = null;

  /// <summary>whether contacts without phone should be skipped from search and results</summary>
  [ProtoMember(12)]
  public bool MustHaveMobile
  {
    get => __pbn__MustHaveMobile.GetValueOrDefault();
    set => __pbn__MustHaveMobile = value;
  }
  /// <summary>Returns whether MustHaveMobile is specified</summary>
  public bool ShouldSerializeMustHaveMobile() => __pbn__MustHaveMobile != null;
  /// <summary>Resets MustHaveMobile to its default value</summary>
  public void ResetMustHaveMobile() => __pbn__MustHaveMobile = null;

  /// <summary>Bitmask of company directory groups to include in the search</summary>
  [ProtoMember(13)]
  public int IncludeCompanyOptions
  {
    // A bitmask like SysExtsMask. An unset field and an explicit 0 read the same, but only the
    // explicit 0 is written.
    get => __pbn__IncludeCompanyOptions ?? 0;
    set => __pbn__IncludeCompanyOptions = value;
  }

  /// <summary>Returns whether IncludeCompanyOptions is specified</summary>
  public bool ShouldSerializeIncludeCompanyOptions() => __pbn__IncludeCompanyOptions != null;

  /// <summary>Resets IncludeCompanyOptions to its default value</summary>
  public void ResetIncludeCompanyOptions() => __pbn__IncludeCompanyOptions = null;

  /// <summary>Bitmask of personal address book groups to include in the search</summary>
  [ProtoMember(14)]
  public int IncludePersonalOptions
  {
    // A bitmask like IncludeCompanyOptions, with the same unset and zero rules.
    get => __pbn__IncludePersonalOptions ?? 0;
    set => __pbn__IncludePersonalOptions = value;
  }

  /// <summary>Returns whether IncludePersonalOptions is specified</summary>
  public bool ShouldSerializeIncludePersonalOptions() => __pbn__IncludePersonalOptions != null;

  /// <summary>Resets IncludePersonalOptions to its default value</summary>
  public void ResetIncludePersonalOptions() => __pbn__IncludePersonalOptions = null;

  /// <summary>Whether to search on Group type options</summary>
  [ProtoMember(15)]
  public bool SearchGroup
  {
    get => __pbn__SearchGroup ?? false;
    set => __pbn__SearchGroup = value;
  }
  /// <summary>Returns whether SearchGroup is specified</summary>
  public bool ShouldSerializeSearchGroup() => __pbn__SearchGroup != null;
  /// <summary>Resets SearchGroup to its default value</summary>
  public void ResetSearchGroup() => __pbn__SearchGroup = null;

  /// <summary>
  /// A null backing field means "not specified". Each ShouldSerialize method checks only this, so
  /// any assigned value is written, even one equal to the default.
  /// </summary>
  private string __pbn__Input;
  private int? __pbn__Offset;
  private int? __pbn__Count;
  private bool? __pbn__ExtIncluded;
  private SortContactsBy? __pbn__SortBy;
  private bool? __pbn__MustHaveEmail;
  private int? __pbn__SearchBy;
  private bool? __pbn__SearchBridge;
  private bool? __pbn__SearchCompany;
  private bool? __pbn__SearchPersonal;
  private int? __pbn__SysExtsMask;
  private bool? __pbn__MustHaveMobile;
  private int? __pbn__IncludeCompanyOptions;
  private int? __pbn__IncludePersonalOptions;
  private bool? __pbn__SearchGroup;

  /// <summary>
  /// Holds fields whose tags this class does not declare, so they survive a read followed by a
  /// write.
  /// </summary>
  private IExtension __pbn__extensionData;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
}

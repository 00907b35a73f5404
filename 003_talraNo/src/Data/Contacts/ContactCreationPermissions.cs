namespace _talraNo.Data.Contacts;

public record ContactCreationPermissions(
	bool DepartmentPhonebookVisible,
	bool CompanyPhoneBookVisible,
	bool CompanyPhonebookCreationEnabled,
	bool CrmCreationVisible,
	bool CrmCreationEnabled,
	bool Microsoft365Visible,
	bool Microsoft365CreationEnabled)
{
	/// <summary>
	/// Every right is off by default, so nothing is shown or creatable until real permissions
	/// arrive.
	/// </summary>
	public static ContactCreationPermissions Default()
	{
		return new ContactCreationPermissions(
			false,
			false,
			false,
			false,
			false,
			false,
			false);
	}
}

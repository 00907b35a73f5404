namespace _talraNo.Data.Contacts;

/// <summary>
/// Specifies distinct communication categories and locations for a contact's details.
/// </summary>
public enum CommunicationType
{
    /// <summary>
    /// Internal extension type.
    /// </summary>
    Extension = 0,
    
    /// <summary>
    /// Primary mobile phone type.
    /// </summary>
    Mobile = 1,
    
    /// <summary>
    /// Secondary or alternate mobile phone type.
    /// </summary>
    Mobile2 = 2,
    
    /// <summary>
    /// Primary home phone type.
    /// </summary>
    Home = 3,
    
    /// <summary>
    /// Secondary or alternate home phone type.
    /// </summary>
    Home2 = 4,
    
    /// <summary>
    /// Primary business phone type.
    /// </summary>
    Business = 5,
    
    /// <summary>
    /// Secondary or alternate business phone type.
    /// </summary>
    Business2 = 6,
    
    /// <summary>
    /// General other phone or communication type.
    /// </summary>
    Other = 7,
    
    /// <summary>
    /// Home fax number type.
    /// </summary>
    HomeFax = 8,
    
    /// <summary>
    /// Business fax number type.
    /// </summary>
    BusinessFax = 9,
    
    /// <summary>
    /// Pager number type.
    /// </summary>
    Pager = 10,
    
    /// <summary>
    /// Email address type.
    /// </summary>
    Email = 11,
}

/*
 * Contact sort choices; NoSorting is 0, the default value of the type.
 */
namespace _talraNo.Data.Contacts;
public enum ContactsSortOrder
{
    NoSorting,
    FirstName, 
    LastName, 
    Number
}

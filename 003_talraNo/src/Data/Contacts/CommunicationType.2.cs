/*
 * Enumerates contact channel kinds: extension, numbered phone variants, fax, pager and email.
 */
namespace _talraNo.Data.Contacts;

public enum CommunicationType
{
    Extension,
    Mobile,
    Mobile2, 
    Home,
    Home2,
    Business,
    Business2,
    Other, 
    HomeFax,
    BusinessFax,
    Pager,
    Email
}

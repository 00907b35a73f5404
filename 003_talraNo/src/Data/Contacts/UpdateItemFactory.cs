/*
 * Creates a ContactNumberItem for each ContactNumber the adapter adds, passing along the profile
 * id and picture service captured at construction.
 */
using _talraNo.Data.Shared;
using _talraNo.Data.Util.DynamicDataExt.UpdatableAdapter;

namespace _talraNo.Data.Contacts;

class UpdateItemFactory(string profileGuid, IUserPictureService userPictureService)
    : IUpdatableItemFactory<ContactNumber, string, ContactNumberItem>
{
    public ContactNumberItem Create(ContactNumber value) => new(profileGuid, userPictureService, value);
}

/*
 * Names contact fields as protobuf enum values. Each value is a separate power of two from 1 to
 * 8192, so one integer can carry any set of the fourteen fields.
 */
using ProtoBuf;
using ProtoBuf.Meta;
namespace MyPhone.Notifications
{
    /// <summary>
    /// Protobuf sends only these numbers, and ProtoEnum Name sets each value's schema name.
    /// Changing a number changes what goes on the wire, while renaming a C# member does not.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum ContactFields
    {
        [global::ProtoBuf.ProtoEnum(Name = @"CF_ExtensionNumber")]
        CFExtensionNumber = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"CF_FirstName")]
        CFFirstName = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"CF_LastName")]
        CFLastName = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"CF_Company")]
        CFCompany = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"CF_Title")]
        CFTitle = 16,
        [global::ProtoBuf.ProtoEnum(Name = @"CF_Department")]
        CFDepartment = 32,
        [global::ProtoBuf.ProtoEnum(Name = @"CF_Email")]
        CFEmail = 64,
        [global::ProtoBuf.ProtoEnum(Name = @"CF_Mobile")]
        CFMobile = 128,
        [global::ProtoBuf.ProtoEnum(Name = @"CF_Mobile2")]
        CFMobile2 = 256,
        [global::ProtoBuf.ProtoEnum(Name = @"CF_Home")]
        CFHome = 512,
        [global::ProtoBuf.ProtoEnum(Name = @"CF_Business")]
        CFBusiness = 1024,
        [global::ProtoBuf.ProtoEnum(Name = @"CF_Business2")]
        CFBusiness2 = 2048,
        [global::ProtoBuf.ProtoEnum(Name = @"CF_BusinessFax")]
        CFBusinessFax = 4096,
        /// <summary>
        /// All fourteen bits together sum to 16383, and CFFirstName|CFLastName gives 6, which
        /// matches no single member. The C# default 0 names no member either.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"CF_Other")]
        CFOther = 8192
    }
}

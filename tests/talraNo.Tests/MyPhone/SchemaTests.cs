/*
 * Round-trips notification messages through protobuf-net and checks that nested dates, contact
 * lists, enum values and unset fields survive. It also checks how MyExtensionInfo.Merge applies a
 * full push and then a partial one according to each item's Action.
 */
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using ProtoBuf;
using Xunit;

namespace talraNo.Tests.MyPhone;

public class SchemaTests
{
    private static GenericMessage RoundTrip(GenericMessage gm)
    {
        using var ms = new MemoryStream();
        Serializer.Serialize(ms, gm);
        // Serialize leaves the stream at its end, so the position is reset before reading it back.
        ms.Position = 0;
        return Serializer.Deserialize<GenericMessage>(ms);
    }

    [Fact]
    public void RequestWithNestedDateSurvivesTheWire()
    {
        var gm = new RequestSetWakeupCall
        {
            TargetExtension = "101",
            When = new global::MyPhone.Notifications.DateTime { Year = 2026, Month = 12, Day = 14, Hour = 7 }
        }.ToGm();

        var read = RoundTrip(gm);

        // ToGm also sets the message id; the assertion pins its value for this request type.
        Assert.Equal(173, read.MessageId);
        Assert.Equal("101", read.SetWakeupCall.TargetExtension);
        Assert.Equal((2026, 12, 14, 7), (read.SetWakeupCall.When.Year, read.SetWakeupCall.When.Month, read.SetWakeupCall.When.Day, read.SetWakeupCall.When.Hour));
        // Only the member for the carried message is filled; the others stay null.
        Assert.Null(read.LookupResult);
    }

    [Fact]
    public void ReplyWithContactListSurvivesTheWire()
    {
        var reply = new ResponseLookup { TotalCount = 2 };
        reply.Entries.Add(new Contact { Id = 7, FirstName = "Ann", ContactType = ContactType.CompanyPhonebook, AddedBy = ContactAddedByEnum.Crm });
        reply.Entries.Add(new Contact { Id = 8, LastName = "Bo", AddressNumberOrData3 = "555" });

        var read = RoundTrip(reply.ToGm()).LookupResult;

        Assert.Equal(2, read.TotalCount);
        Assert.Equal([7, 8], read.Entries.Select(c => c.Id));
        Assert.Equal(ContactAddedByEnum.Crm, read.Entries[0].AddedBy);
        Assert.Equal("555", read.Entries[1].AddressNumberOrData3);
        // What the sender left unset stays unset after decoding.
        Assert.False(read.Entries[1].ShouldSerializeFirstName());
        Assert.False(read.Entries[0].ShouldSerializeAction());
    }

    [Fact]
    public void PartialMyInfoPushUpdatesOnlyWhatItCarries()
    {
        var first = new MyExtensionInfo { Action = ActionType.FullUpdate, Id = 3, FirstName = "Ann", LastName = "Lee", Dnd = false, MyGroups = new GroupIds { Action = ActionType.FullUpdate } };
        first.MyGroups.Items.Add(new GroupId { Id = 1, Name = "Sales" });
        first.MyGroups.Items.Add(new GroupId { Id = 2, Name = "Support" });

        var second = new MyExtensionInfo { Action = ActionType.Updated, Dnd = true, MyGroups = new GroupIds { Action = ActionType.Updated } };
        second.MyGroups.Items.Add(new GroupId { Action = ActionType.Updated, Id = 2, Name = "Help" });
        second.MyGroups.Items.Add(new GroupId { Action = ActionType.Deleted, Id = 1 });

        // The first push is a FullUpdate and sets every field. The second, marked Updated, carries
        // only Dnd and two group changes: group 2 is renamed and group 1 deleted, while the names
        // and id from the first push remain.
        var state = new MyExtensionInfo().Merge(RoundTrip(first.ToGm()).MyInfo);
        state = state.Merge(RoundTrip(second.ToGm()).MyInfo);

        Assert.Equal(("Ann", "Lee", 3), (state.FirstName, state.LastName, state.Id));
        Assert.True(state.Dnd);
        var group = Assert.Single(state.MyGroups.Items);
        Assert.Equal((2, "Help"), (group.Id, group.Name));
    }

    [Fact]
    public void NoUpdatesPushKeepsTheState()
    {
        var state = new MyExtensionInfo { Action = ActionType.FullUpdate, FirstName = "Ann" };

        // A push with no Action set changes nothing, and Merge returns the same instance rather
        // than a copy.
        Assert.Same(state, state.Merge(new MyExtensionInfo { FirstName = "Other" }));
    }
}

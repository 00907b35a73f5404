/*
 * Builds merged copies of notification protocol messages, each one a new instance that combines a
 * base message (source) with an update (msg), where the update wins. A scalar field is taken from
 * msg when msg's ShouldSerialize check for that field returns true, and from source otherwise, so
 * an update overrides only the fields it reports as set. The two nested date fields of
 * RequestGetMeetingDetails go through their own Merge when both sides hold a value. Repeated
 * fields are filled from msg alone, and a source's list items do not reach the result. Each method
 * first rejects a null argument with ArgumentNullException, and the methods share no state.
 */
using MyPhone.Notifications;

namespace MyPhone.Notifications.Extensions;

public static partial class GenericMessageMergeExtensions
{
    /// <summary>
    /// Only msg's templates are added to the result. With source holding two templates and msg
    /// holding one, the merged message holds that one. With msg holding none, nothing is added.
    /// </summary>
    public static ResponseGetChatTemplates Merge(this ResponseGetChatTemplates source, ResponseGetChatTemplates msg)
    {
        // Both arguments are checked before any field is read, so a null fails here and not
        // partway through building the result.
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        // The result is a new instance, and this method only ever assigns to newMsg, never to
        // source or msg.
        var newMsg = new ResponseGetChatTemplates();
        // The Count check skips AddRange for an empty update. source.Templates is never read.
        if (msg.Templates.Count > 0)
            newMsg.Templates.AddRange(msg.Templates);
        return newMsg;
    }

    /// <summary>
    /// Merges the organizer extension as a scalar and the start and end dates as nested messages.
    /// </summary>
    public static RequestGetMeetingDetails Merge(this RequestGetMeetingDetails source, RequestGetMeetingDetails msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new RequestGetMeetingDetails();
        // ShouldSerializeOrganizerExtension on msg picks the side. When it returns false, source's
        // extension is kept even though msg still holds some value for the field.
        if (msg.ShouldSerializeOrganizerExtension())
        {
            newMsg.OrganizerExtension = msg.OrganizerExtension;
        }
        else
        {
            newMsg.OrganizerExtension = source.OrganizerExtension;
        }
        // Three cases for the start date. If msg's is null, source's is kept. If msg's is set and
        // source's is null, msg's is assigned as is. If both are set, the date type's own Merge is
        // called with source as the base.
        if (msg.StartDate != null)
        {
            if (source.StartDate != null)
            {
                newMsg.StartDate = source.StartDate.Merge(msg.StartDate);
            }
            else
            {
                newMsg.StartDate = msg.StartDate;
            }
        }
        else
        {
            newMsg.StartDate = source.StartDate;
        }
        // The end date follows the same three cases as the start date, independently of it.
        if (msg.EndDate != null)
        {
            if (source.EndDate != null)
            {
                newMsg.EndDate = source.EndDate.Merge(msg.EndDate);
            }
            else
            {
                newMsg.EndDate = msg.EndDate;
            }
        }
        else
        {
            newMsg.EndDate = source.EndDate;
        }
        return newMsg;
    }

    /// <summary>
    /// MeetingDetails comes from msg only. An update with no details adds none, whatever source
    /// held.
    /// </summary>
    public static ResponseMeetingDetails Merge(this ResponseMeetingDetails source, ResponseMeetingDetails msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new ResponseMeetingDetails();
        if (msg.MeetingDetails.Count > 0)
            newMsg.MeetingDetails.AddRange(msg.MeetingDetails);
        return newMsg;
    }

    /// <summary>
    /// The paging fields resolve one by one. An update that sets only PageNumber 3 over a source
    /// with PageSize 50 gives page 3 with size 50.
    /// </summary>
    public static RequestGetCrmContacts Merge(this RequestGetCrmContacts source, RequestGetCrmContacts msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new RequestGetCrmContacts();
        if (msg.ShouldSerializePageNumber())
        {
            newMsg.PageNumber = msg.PageNumber;
        }
        else
        {
            newMsg.PageNumber = source.PageNumber;
        }
        if (msg.ShouldSerializePageSize())
        {
            newMsg.PageSize = msg.PageSize;
        }
        else
        {
            newMsg.PageSize = source.PageSize;
        }
        return newMsg;
    }

    /// <summary>
    /// The paging scalars resolve as in RequestGetCrmContacts, but Entries is filled from msg
    /// alone.
    /// </summary>
    public static ResponseCrmContacts Merge(this ResponseCrmContacts source, ResponseCrmContacts msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new ResponseCrmContacts();
        if (msg.ShouldSerializePageNumber())
        {
            newMsg.PageNumber = msg.PageNumber;
        }
        else
        {
            newMsg.PageNumber = source.PageNumber;
        }
        if (msg.ShouldSerializePageSize())
        {
            newMsg.PageSize = msg.PageSize;
        }
        else
        {
            newMsg.PageSize = source.PageSize;
        }
        // source.Entries is not read, so the result carries no entries when msg has none.
        if (msg.Entries.Count > 0)
            newMsg.Entries.AddRange(msg.Entries);
        return newMsg;
    }

    /// <summary>
    /// A search update that sets only InputString keeps source's MaxContactCount, and the reverse
    /// also holds.
    /// </summary>
    public static RequestSearchCrmContacts Merge(this RequestSearchCrmContacts source, RequestSearchCrmContacts msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new RequestSearchCrmContacts();
        if (msg.ShouldSerializeInputString())
        {
            newMsg.InputString = msg.InputString;
        }
        else
        {
            newMsg.InputString = source.InputString;
        }
        if (msg.ShouldSerializeMaxContactCount())
        {
            newMsg.MaxContactCount = msg.MaxContactCount;
        }
        else
        {
            newMsg.MaxContactCount = source.MaxContactCount;
        }
        return newMsg;
    }

    /// <summary>
    /// Entries comes only from msg. An empty update leaves the result with none added.
    /// </summary>
    public static ResponseSearchCrmContacts Merge(this ResponseSearchCrmContacts source, ResponseSearchCrmContacts msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new ResponseSearchCrmContacts();
        if (msg.Entries.Count > 0)
            newMsg.Entries.AddRange(msg.Entries);
        return newMsg;
    }

    /// <summary>
    /// Eight scalar fields, each resolved on its own. An update that sets only Language keeps Id,
    /// File, Type and the caller and callee details from source.
    /// </summary>
    public static AudioInfo Merge(this AudioInfo source, AudioInfo msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new AudioInfo();
        if (msg.ShouldSerializeId())
        {
            newMsg.Id = msg.Id;
        }
        else
        {
            newMsg.Id = source.Id;
        }
        if (msg.ShouldSerializeFile())
        {
            newMsg.File = msg.File;
        }
        else
        {
            newMsg.File = source.File;
        }
        if (msg.ShouldSerializeType())
        {
            newMsg.Type = msg.Type;
        }
        else
        {
            newMsg.Type = source.Type;
        }
        // The caller and callee number and name are four separate checks, so an update may replace
        // a name while source's number stays.
        if (msg.ShouldSerializeCallerNumber())
        {
            newMsg.CallerNumber = msg.CallerNumber;
        }
        else
        {
            newMsg.CallerNumber = source.CallerNumber;
        }
        if (msg.ShouldSerializeCallerName())
        {
            newMsg.CallerName = msg.CallerName;
        }
        else
        {
            newMsg.CallerName = source.CallerName;
        }
        if (msg.ShouldSerializeCalleeNumber())
        {
            newMsg.CalleeNumber = msg.CalleeNumber;
        }
        else
        {
            newMsg.CalleeNumber = source.CalleeNumber;
        }
        if (msg.ShouldSerializeCalleeName())
        {
            newMsg.CalleeName = msg.CalleeName;
        }
        else
        {
            newMsg.CalleeName = source.CalleeName;
        }
        if (msg.ShouldSerializeLanguage())
        {
            newMsg.Language = msg.Language;
        }
        else
        {
            newMsg.Language = source.Language;
        }
        return newMsg;
    }

    /// <summary>
    /// AudioFiles is filled only from msg, so source's files are not part of the merged request.
    /// </summary>
    public static RequestAudioTranscode Merge(this RequestAudioTranscode source, RequestAudioTranscode msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new RequestAudioTranscode();
        if (msg.AudioFiles.Count > 0)
            newMsg.AudioFiles.AddRange(msg.AudioFiles);
        return newMsg;
    }

    /// <summary>
    /// Each of the six fields resolves on its own. A result update can set Transcription, Summary
    /// and the sentiment fields while Id and Success stay from source.
    /// </summary>
    public static AudioTranscode Merge(this AudioTranscode source, AudioTranscode msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new AudioTranscode();
        if (msg.ShouldSerializeId())
        {
            newMsg.Id = msg.Id;
        }
        else
        {
            newMsg.Id = source.Id;
        }
        if (msg.ShouldSerializeSuccess())
        {
            newMsg.Success = msg.Success;
        }
        else
        {
            newMsg.Success = source.Success;
        }
        if (msg.ShouldSerializeTranscription())
        {
            newMsg.Transcription = msg.Transcription;
        }
        else
        {
            newMsg.Transcription = source.Transcription;
        }
        if (msg.ShouldSerializeSummary())
        {
            newMsg.Summary = msg.Summary;
        }
        else
        {
            newMsg.Summary = source.Summary;
        }
        // SentimentScore follows ShouldSerializeSentimentScore and not a test of its value, so
        // msg's score wins only when msg reports it as set.
        if (msg.ShouldSerializeSentimentScore())
        {
            newMsg.SentimentScore = msg.SentimentScore;
        }
        else
        {
            newMsg.SentimentScore = source.SentimentScore;
        }
        if (msg.ShouldSerializeSentimentText())
        {
            newMsg.SentimentText = msg.SentimentText;
        }
        else
        {
            newMsg.SentimentText = source.SentimentText;
        }
        return newMsg;
    }

    /// <summary>
    /// TranscodingResults comes from msg only. An empty update adds no results.
    /// </summary>
    public static ResponseAudioTranscode Merge(this ResponseAudioTranscode source, ResponseAudioTranscode msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new ResponseAudioTranscode();
        if (msg.TranscodingResults.Count > 0)
            newMsg.TranscodingResults.AddRange(msg.TranscodingResults);
        return newMsg;
    }

    /// <summary>
    /// Mixes three merge styles: scalars by their ShouldSerialize checks, Sources from msg only,
    /// and MustHaveMaskLists by a null test.
    /// </summary>
    public static RequestLookupContactNew Merge(this RequestLookupContactNew source, RequestLookupContactNew msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new RequestLookupContactNew();
        if (msg.ShouldSerializeInput())
        {
            newMsg.Input = msg.Input;
        }
        else
        {
            newMsg.Input = source.Input;
        }
        if (msg.ShouldSerializeOffset())
        {
            newMsg.Offset = msg.Offset;
        }
        else
        {
            newMsg.Offset = source.Offset;
        }
        if (msg.ShouldSerializeCount())
        {
            newMsg.Count = msg.Count;
        }
        else
        {
            newMsg.Count = source.Count;
        }
        // Unlike the scalars around it, Sources is never taken from source. An update with no
        // sources adds none to the result.
        if (msg.Sources.Count > 0)
            newMsg.Sources.AddRange(msg.Sources);
        if (msg.ShouldSerializeGroupBy())
        {
            newMsg.GroupBy = msg.GroupBy;
        }
        else
        {
            newMsg.GroupBy = source.GroupBy;
        }
        // MustHaveMaskLists is picked by a null test and taken whole from one side, not merged
        // through a nested Merge as the meeting dates are, so a non-null value in msg replaces
        // source's entirely.
        if (msg.MustHaveMaskLists != null)
        {
            newMsg.MustHaveMaskLists = msg.MustHaveMaskLists;
        }
        else
        {
            newMsg.MustHaveMaskLists = source.MustHaveMaskLists;
        }
        if (msg.ShouldSerializeSearchByMask())
        {
            newMsg.SearchByMask = msg.SearchByMask;
        }
        else
        {
            newMsg.SearchByMask = source.SearchByMask;
        }
        if (msg.ShouldSerializeSortBy())
        {
            newMsg.SortBy = msg.SortBy;
        }
        else
        {
            newMsg.SortBy = source.SortBy;
        }
        return newMsg;
    }

    /// <summary>
    /// Number and Description resolve independently. An update that sets only Description keeps
    /// source's Number.
    /// </summary>
    public static RequestBlockPhoneNumber Merge(this RequestBlockPhoneNumber source, RequestBlockPhoneNumber msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new RequestBlockPhoneNumber();
        if (msg.ShouldSerializeNumber())
        {
            newMsg.Number = msg.Number;
        }
        else
        {
            newMsg.Number = source.Number;
        }
        if (msg.ShouldSerializeDescription())
        {
            newMsg.Description = msg.Description;
        }
        else
        {
            newMsg.Description = source.Description;
        }
        return newMsg;
    }

    /// <summary>
    /// Number is the only field. When msg does not report it as set, the result repeats source's
    /// number.
    /// </summary>
    public static RequestUnblockPhoneNumber Merge(this RequestUnblockPhoneNumber source, RequestUnblockPhoneNumber msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new RequestUnblockPhoneNumber();
        if (msg.ShouldSerializeNumber())
        {
            newMsg.Number = msg.Number;
        }
        else
        {
            newMsg.Number = source.Number;
        }
        return newMsg;
    }

    /// <summary>
    /// Groups comes from msg only. source.Groups is not read, so an empty update adds no groups.
    /// </summary>
    public static ResponseGroupInfos Merge(this ResponseGroupInfos source, ResponseGroupInfos msg)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(msg);
        var newMsg = new ResponseGroupInfos();
        if (msg.Groups.Count > 0)
            newMsg.Groups.AddRange(msg.Groups);
        return newMsg;
    }

}

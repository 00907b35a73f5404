/*
 * Merges two instances of the same message type into a new instance, generally field by field,
 * with the second argument (msg) taking priority over the first (source). A scalar field comes
 * from msg when msg's matching ShouldSerializeX() returns true, and from source otherwise. A
 * nested message field is merged recursively when both sides have it; otherwise whichever side is
 * non-null is used. A repeated field is filled only from msg. The update-request wrappers switch
 * on msg.Action and may return one of the inputs unchanged, so a caller can get back an object
 * shared with an argument rather than a fresh copy.
 */
using System.Collections.Generic;

namespace MyPhone.Notifications.Extensions;

public static partial class GenericMessageMergeExtensions
{
    /// <summary>
    /// Each of the four fields is chosen on its own. For example, if only msg.ShouldSerializeName()
    /// is true, the result has msg's Name and source's Id, OwnerDn and OrderIndex. Fields are
    /// assigned directly, so the result refers to the same field values as the inputs.
    /// </summary>
    public static ChatTemplateCategory Merge(this ChatTemplateCategory source, ChatTemplateCategory msg)
    {
        var result = new ChatTemplateCategory();

        if (msg.ShouldSerializeId())
        {
            result.Id = msg.Id;
        }
        else
        {
            result.Id = source.Id;
        }
        
        if (msg.ShouldSerializeName())
        {
            result.Name = msg.Name;
        }
        else
        {
            result.Name = source.Name;
        }
        
        if (msg.ShouldSerializeOwnerDn())
        {
            result.OwnerDn = msg.OwnerDn;
        }
        else
        {
            result.OwnerDn = source.OwnerDn;
        }
        
        if (msg.ShouldSerializeOrderIndex())
        {
            result.OrderIndex = msg.OrderIndex;
        }
        else
        {
            result.OrderIndex = source.OrderIndex;
        }

        return result;
    }
    /// <summary>
    /// The action is read from msg only; source.Action has no effect on which branch runs or on the
    /// result.
    /// </summary>
    public static RequestUpdateCategory Merge(this RequestUpdateCategory source, RequestUpdateCategory msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
                // NoUpdates returns the source instance itself, not a copy. Later changes to the
                // result also change source.
                return source;
            case ActionType.FullUpdate:
                // FullUpdate returns msg unchanged, so nothing from source survives, not even a
                // Category that msg leaves null.
                return msg;
            case ActionType.Updated:
            {
                var result = new RequestUpdateCategory();
                // Only in this branch is a new wrapper built. Its Action is always Updated,
                // because that is the case being handled.
                result.Action = msg.Action;
                // If msg has no Category, source's Category is kept. If both have one, they are
                // merged field by field through the ChatTemplateCategory overload above. If only
                // msg has one, msg's object is used by reference.
                if (msg.Category != null)
                {
                    if (source.Category != null)
                    {
                        result.Category = source.Category.Merge(msg.Category);
                    }
                    else
                    {
                        result.Category = msg.Category;
                    }
                }
                else
                {
                    result.Category = source.Category;
                }
                return result;
            }
            default:
                // Any Action value other than the three handled cases leaves the update unapplied
                // and hands back source as is.
                return source;
        }
    }
    /// <summary>
    /// Categories are taken from msg only and source's list is never read. Merging a msg with an
    /// empty list therefore yields an empty result, even when source had entries.
    /// </summary>
    public static RequestBulkUpdateCategory Merge(this RequestBulkUpdateCategory source, RequestBulkUpdateCategory msg)
    {
        var result = new RequestBulkUpdateCategory();
        // The count check only skips an empty AddRange. The result's list holds the same elements
        // as msg's list.
        if (msg.Categories.Count != 0)
        {
            result.Categories.AddRange(msg.Categories);
        }
        return result;
    }
    /// <summary>
    /// Same replace-not-append rule as the other repeated fields: source's Languages never reach
    /// the result.
    /// </summary>
    public static ResponseGetChatTemplateLanguages Merge(this ResponseGetChatTemplateLanguages source, ResponseGetChatTemplateLanguages msg)
    {
        var result = new ResponseGetChatTemplateLanguages();
        if (msg.Languages.Count != 0)
        {
            result.Languages.AddRange(msg.Languages);
        }
        return result;
    }
    /// <summary>
    /// Id, Name, Locale and Icon are each taken from msg when its ShouldSerialize check for that
    /// field is true, else from source.
    /// </summary>
    public static ChatTemplateLanguage Merge(this ChatTemplateLanguage source, ChatTemplateLanguage msg)
    {
        var result = new ChatTemplateLanguage();

        if (msg.ShouldSerializeId())
        {
            result.Id = msg.Id;
        }
        else
        {
            result.Id = source.Id;
        }
        
        if (msg.ShouldSerializeName())
        {
            result.Name = msg.Name;
        }
        else
        {
            result.Name = source.Name;
        }
        
        if (msg.ShouldSerializeLocale())
        {
            result.Locale = msg.Locale;
        }
        else
        {
            result.Locale = source.Locale;
        }
        
        if (msg.ShouldSerializeIcon())
        {
            result.Icon = msg.Icon;
        }
        else
        {
            result.Icon = source.Icon;
        }

        return result;
    }
    /// <summary>
    /// Five fields follow the same rule. Each one is decided independently, so a result can pair
    /// msg's IdCategory with source's IdLanguage.
    /// </summary>
    public static ChatTemplate Merge(this ChatTemplate source, ChatTemplate msg)
    {
        var result = new ChatTemplate();

        if (msg.ShouldSerializeId())
        {
            result.Id = msg.Id;
        }
        else
        {
            result.Id = source.Id;
        }
        
        if (msg.ShouldSerializeIdCategory())
        {
            result.IdCategory = msg.IdCategory;
        }
        else
        {
            result.IdCategory = source.IdCategory;
        }
        
        if (msg.ShouldSerializeIdLanguage())
        {
            result.IdLanguage = msg.IdLanguage;
        }
        else
        {
            result.IdLanguage = source.IdLanguage;
        }
        
        if (msg.ShouldSerializeName())
        {
            result.Name = msg.Name;
        }
        else
        {
            result.Name = source.Name;
        }
        
        if (msg.ShouldSerializeTemplate())
        {
            result.Template = msg.Template;
        }
        else
        {
            result.Template = source.Template;
        }

        return result;
    }
    /// <summary>
    /// Both filter fields fall back to source independently. A msg that reports only IdLanguage
    /// keeps source's IdCategory.
    /// </summary>
    public static RequestGetChatTemplates Merge(this RequestGetChatTemplates source, RequestGetChatTemplates msg)
    {
        var result = new RequestGetChatTemplates();

        if (msg.ShouldSerializeIdCategory())
        {
            result.IdCategory = msg.IdCategory;
        }
        else
        {
            result.IdCategory = source.IdCategory;
        }
        
        if (msg.ShouldSerializeIdLanguage())
        {
            result.IdLanguage = msg.IdLanguage;
        }
        else
        {
            result.IdLanguage = source.IdLanguage;
        }

        return result;
    }
    /// <summary>
    /// Same action handling as the category update above, with Template as the nested field.
    /// </summary>
    public static RequestUpdateChatTemplate Merge(this RequestUpdateChatTemplate source, RequestUpdateChatTemplate msg)
    {
        switch (msg.Action)
        {
            case ActionType.NoUpdates:
                return source;
            case ActionType.FullUpdate:
                return msg;
            case ActionType.Updated:
            {
                var result = new RequestUpdateChatTemplate();
                result.Action = msg.Action;
                if (msg.Template != null)
                {
                    if (source.Template != null)
                    {
                        // The nested merge goes through the ChatTemplate overload above, so each
                        // of its five fields follows the ShouldSerialize rule.
                        result.Template = source.Template.Merge(msg.Template);
                    }
                    else
                    {
                        result.Template = msg.Template;
                    }
                }
                else
                {
                    // A null Template in msg leaves source's Template in the result by reference.
                    result.Template = source.Template;
                }
                return result;
            }
            default:
                return source;
        }
    }
    /// <summary>
    /// Templates come only from msg; source's list is discarded.
    /// </summary>
    public static ResponseGetChatTemplates Merge(this ResponseGetChatTemplates source, ResponseGetChatTemplates msg)
    {
        var result = new ResponseGetChatTemplates();
        if (msg.Templates.Count != 0)
        {
            result.Templates.AddRange(msg.Templates);
        }
        return result;
    }
    /// <summary>
    /// The scalar OrganizerExtension uses the ShouldSerialize rule. StartDate and EndDate are
    /// nested messages, merged through the Merge overload for their type when both sides are
    /// non-null.
    /// </summary>
    public static RequestGetMeetingDetails Merge(this RequestGetMeetingDetails source, RequestGetMeetingDetails msg)
    {
        var result = new RequestGetMeetingDetails();

        if (msg.ShouldSerializeOrganizerExtension())
        {
            result.OrganizerExtension = msg.OrganizerExtension;
        }
        else
        {
            result.OrganizerExtension = source.OrganizerExtension;
        }
        // A null StartDate in msg never clears source's value. It is handled the same way as
        // EndDate below.
        if (msg.StartDate != null)
        {
            if (source.StartDate != null)
            {
                result.StartDate = source.StartDate.Merge(msg.StartDate);
            }
            else
            {
                result.StartDate = msg.StartDate;
            }
        }
        else
        {
            result.StartDate = source.StartDate;
        }
        if (msg.EndDate != null)
        {
            if (source.EndDate != null)
            {
                result.EndDate = source.EndDate.Merge(msg.EndDate);
            }
            else
            {
                result.EndDate = msg.EndDate;
            }
        }
        else
        {
            result.EndDate = source.EndDate;
        }

        return result;
    }
    /// <summary>
    /// MeetingDetails are copied from msg only.
    /// </summary>
    public static ResponseMeetingDetails Merge(this ResponseMeetingDetails source, ResponseMeetingDetails msg)
    {
        var result = new ResponseMeetingDetails();
        if (msg.MeetingDetails.Count != 0)
        {
            result.MeetingDetails.AddRange(msg.MeetingDetails);
        }
        return result;
    }
    /// <summary>
    /// PageNumber and PageSize fall back to source separately. A msg reporting only PageNumber = 2
    /// over source with PageSize = 50 gives page 2 with size 50.
    /// </summary>
    public static RequestGetCrmContacts Merge(this RequestGetCrmContacts source, RequestGetCrmContacts msg)
    {
        var result = new RequestGetCrmContacts();

        if (msg.ShouldSerializePageNumber())
        {
            result.PageNumber = msg.PageNumber;
        }
        else
        {
            result.PageNumber = source.PageNumber;
        }
        
        if (msg.ShouldSerializePageSize())
        {
            result.PageSize = msg.PageSize;
        }
        else
        {
            result.PageSize = source.PageSize;
        }

        return result;
    }
    /// <summary>
    /// Paging fields are merged, but Entries are not accumulated. Merging a msg for page 2 onto a
    /// source for page 1 leaves only page 2's entries.
    /// </summary>
    public static ResponseCrmContacts Merge(this ResponseCrmContacts source, ResponseCrmContacts msg)
    {
        var result = new ResponseCrmContacts();

        if (msg.ShouldSerializePageNumber())
        {
            result.PageNumber = msg.PageNumber;
        }
        else
        {
            result.PageNumber = source.PageNumber;
        }
        
        if (msg.ShouldSerializePageSize())
        {
            result.PageSize = msg.PageSize;
        }
        else
        {
            result.PageSize = source.PageSize;
        }
        // Entries come only from msg. An empty list in msg leaves the result with no entries,
        // whatever source held.
        if (msg.Entries.Count != 0)
        {
            result.Entries.AddRange(msg.Entries);
        }

        return result;
    }
    /// <summary>
    /// InputString and MaxContactCount are each taken from msg when its check for that field is
    /// true, else from source.
    /// </summary>
    public static RequestSearchCrmContacts Merge(this RequestSearchCrmContacts source, RequestSearchCrmContacts msg)
    {
        var result = new RequestSearchCrmContacts();

        if (msg.ShouldSerializeInputString())
        {
            result.InputString = msg.InputString;
        }
        else
        {
            result.InputString = source.InputString;
        }
        
        if (msg.ShouldSerializeMaxContactCount())
        {
            result.MaxContactCount = msg.MaxContactCount;
        }
        else
        {
            result.MaxContactCount = source.MaxContactCount;
        }

        return result;
    }
    /// <summary>
    /// The search results' Entries come from msg only.
    /// </summary>
    public static ResponseSearchCrmContacts Merge(this ResponseSearchCrmContacts source, ResponseSearchCrmContacts msg)
    {
        var result = new ResponseSearchCrmContacts();
        if (msg.Entries.Count != 0)
        {
            result.Entries.AddRange(msg.Entries);
        }
        return result;
    }
    /// <summary>
    /// Id and File are copied from msg without any check. A msg that leaves them at default values
    /// overwrites source's values, unlike the six conditional fields below.
    /// </summary>
    public static AudioInfo Merge(this AudioInfo source, AudioInfo msg)
    {
        var result = new AudioInfo();
        result.Id = msg.Id;
        // File is assigned directly, so the result shares msg's File value.
        result.File = msg.File;
        
        if (msg.ShouldSerializeType())
        {
            result.Type = msg.Type;
        }
        else
        {
            result.Type = source.Type;
        }
        
        if (msg.ShouldSerializeCallerNumber())
        {
            result.CallerNumber = msg.CallerNumber;
        }
        else
        {
            result.CallerNumber = source.CallerNumber;
        }
        
        if (msg.ShouldSerializeCallerName())
        {
            result.CallerName = msg.CallerName;
        }
        else
        {
            result.CallerName = source.CallerName;
        }
        
        if (msg.ShouldSerializeCalleeNumber())
        {
            result.CalleeNumber = msg.CalleeNumber;
        }
        else
        {
            result.CalleeNumber = source.CalleeNumber;
        }
        
        if (msg.ShouldSerializeCalleeName())
        {
            result.CalleeName = msg.CalleeName;
        }
        else
        {
            result.CalleeName = source.CalleeName;
        }
        
        if (msg.ShouldSerializeLanguage())
        {
            result.Language = msg.Language;
        }
        else
        {
            result.Language = source.Language;
        }

        return result;
    }
    /// <summary>
    /// AudioFiles are taken from msg only; source's files are dropped.
    /// </summary>
    public static RequestAudioTranscode Merge(this RequestAudioTranscode source, RequestAudioTranscode msg)
    {
        var result = new RequestAudioTranscode();
        if (msg.AudioFiles.Count != 0)
        {
            result.AudioFiles.AddRange(msg.AudioFiles);
        }
        return result;
    }
    /// <summary>
    /// Id and Success come straight from msg. For example, msg with Success false over source with
    /// Success true gives false, while the four text and score fields fall back to source when
    /// unset.
    /// </summary>
    public static AudioTranscode Merge(this AudioTranscode source, AudioTranscode msg)
    {
        var result = new AudioTranscode();
        result.Id = msg.Id;
        result.Success = msg.Success;
        
        if (msg.ShouldSerializeTranscription())
        {
            result.Transcription = msg.Transcription;
        }
        else
        {
            result.Transcription = source.Transcription;
        }
        
        if (msg.ShouldSerializeSummary())
        {
            result.Summary = msg.Summary;
        }
        else
        {
            result.Summary = source.Summary;
        }
        
        // SentimentScore follows the ShouldSerialize rule like the text fields around it.
        if (msg.ShouldSerializeSentimentScore())
        {
            result.SentimentScore = msg.SentimentScore;
        }
        else
        {
            result.SentimentScore = source.SentimentScore;
        }
        
        if (msg.ShouldSerializeSentimentText())
        {
            result.SentimentText = msg.SentimentText;
        }
        else
        {
            result.SentimentText = source.SentimentText;
        }

        return result;
    }
    /// <summary>
    /// TranscodingResults are copied from msg only, so source's results never appear in the merged
    /// response.
    /// </summary>
    public static ResponseAudioTranscode Merge(this ResponseAudioTranscode source, ResponseAudioTranscode msg)
    {
        var result = new ResponseAudioTranscode();
        if (msg.TranscodingResults.Count != 0)
        {
            result.TranscodingResults.AddRange(msg.TranscodingResults);
        }
        return result;
    }
}

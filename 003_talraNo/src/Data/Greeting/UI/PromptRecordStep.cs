/*
 * The steps of recording a prompt, in order: file name, record, listen, upload.
 */
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.Greeting.UI;

public enum PromptRecordStep
{
    FileName,
    Record,
    Listen,
    Upload
}

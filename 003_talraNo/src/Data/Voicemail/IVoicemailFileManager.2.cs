using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Voicemail;

public interface IVoicemailFileManager
{
    /// <summary>
    /// The success value is a string. File state is watched separately by file name.
    /// </summary>
    IObservable<OperationResult<string>> RunDownload(VoicemailDownloadRequest request);
    IObservable<VMailFileState> MonitorFileStateStream(string profileGuid, string fileName);
}

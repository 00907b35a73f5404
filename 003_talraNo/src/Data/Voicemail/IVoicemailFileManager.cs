/*
 * Voicemail file handling: runs a download, tracks a file's download status per profile, and finds
 * the public storage folder; every result is wrapped in OperationResult.
 */
using _talraNo.Data.FileManager;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Voicemail;

public interface IVoicemailFileManager
{
    IObservable<OperationResult<string>> RunDownload(VoicemailDownloadRequest request);

    IObservable<OperationResult<DownloadFileStatus>> GetFileStatusStream(string profileGuid, string fileName);

    IObservable<OperationResult<string>> GetPublicStorageFolderPath(string profileGuid);
}

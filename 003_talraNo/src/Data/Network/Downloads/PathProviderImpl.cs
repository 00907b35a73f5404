/*
 * Builds download file paths of two kinds. Internal paths sit under the app's internal directory,
 * per profile GUID, for chat attachments and avatars, and are returned by async calls. Public
 * paths sit under the platform Downloads folder, per extension-domain pair, for recordings,
 * greetings, prompts, voicemails and chats, and come back as OperationResult values mapped from
 * the folder lookup. Caller file names pass through FileNameOnly, so only their last path segment
 * is used.
 */
using System.IO;
using System.Threading.Tasks;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;

namespace _talraNo.Data.Network.Downloads;

internal sealed class PathProviderImpl(
  IPlatformPathProvider _pathProvider,
  ISpecialFolderService _folderService
) : IPathProvider {
  // Internal downloads
  const string INTERNAL_DOWNLOADS_DIR = "Downloads";
  const string INTERNAL_CHAT_DOWNLOADS_DIR = "Chats";
  const string INTERNAL_AVATAR_DOWNLOADS_DIR = "Avatars";

  // Public downloads
  const string PUBLIC_APP_DIR_NAME = "BRIVOLIA Softphone";
  const string PUBLIC_RECORDINGS_DIR_NAME = "Recordings";
  const string PUBLIC_GREETINGS_DIR_NAME = "Greetings";
  const string PUBLIC_CUSTOM_PROMPTS_DIR_NAME = "Prompts";
  const string PUBLIC_VOICEMAILS_DIR_NAME = "Voicemails";
  const string PUBLIC_CHATS_DIR_NAME = "Chats";
  const string PUBLIC_USER_DIR_TEMPLATE = "{0}-{1}"; //  extension-domain

  /// <summary>
  /// Only this method creates a directory, and only the profile folder itself; the other
  /// internal-path methods pass false, so chat and avatar subfolders are never created here.
  /// </summary>
  public async Task<string> GetProfileDownloadsDirPathAsync(string profileGuid, bool create) {
    var publicAppData = await _pathProvider.GetInternalAppDirPathAsync();
    var path = Path.Combine(publicAppData, INTERNAL_DOWNLOADS_DIR, profileGuid);

    if (!create) return path;

    if (!Directory.Exists(path)) Directory.CreateDirectory(path);
    return path;
  }

  /// <summary>
  /// Example: msgId 42 and fileName "docs/a.txt" give &lt;attachments dir&gt;/42_a.txt.
  /// </summary>
  public async Task<string> GetChatAttachmentPathAsync(
    string profileGuid, ChatId chatId, ChatMsgId msgId, string fileName
  ) => Path.Combine(await GetChatAttachmentsDirAsync(profileGuid, chatId), $"{msgId.Value}_{FileNameOnly(fileName)}");

  public async Task<string> GetChatAttachmentsDirAsync(string profileGuid, ChatId chatId)
    => Path.Combine(await GetProfileDownloadsDirPathAsync(profileGuid, false), INTERNAL_CHAT_DOWNLOADS_DIR, chatId.Value.ToString());

  public async Task<string> GetAvarPathAsync(string profileGuid, string fileName) =>
    Path.Combine(await GetProfileDownloadsDirPathAsync(profileGuid, false), INTERNAL_AVATAR_DOWNLOADS_DIR, FileNameOnly(fileName));

  /// <summary>
  /// Path.GetFileName drops any directory part, so "../x.png" becomes "x.png". A bare "." or ".."
  /// becomes empty, and Path.Combine then returns just the folder.
  /// </summary>
  static string FileNameOnly(string fileName) {
    var name = Path.GetFileName(fileName);
    return name is "." or ".." ? string.Empty : name;
  }

  /// <summary>
  /// Example: extension 100, domain "example" and subDir "Greetings" give &lt;Downloads&gt;/&lt;app
  /// dir&gt;/100-example/Greetings.
  /// </summary>
  OperationResult<string> GetPublicDownloadsDir(string extension, string domain, string subDir) =>
    _folderService.GetPath(Platform.Enums.SpecialFolderType.Downloads).Map(downloadsFolderPath => Path.Combine(
      downloadsFolderPath,
      PUBLIC_APP_DIR_NAME,
      string.Format(PUBLIC_USER_DIR_TEMPLATE, extension, domain),
      subDir
    ));

  /// <summary>
  /// Recordings are named by id alone, so id 7 gives 7.wav.
  /// </summary>
  public OperationResult<string> GetRecordingDownloadsPath(string extension, string domain, int id) =>
    GetPublicDownloadsDir(extension, domain, PUBLIC_RECORDINGS_DIR_NAME).Map(path => Path.Combine(path, $"{id}.wav"));

  public OperationResult<string> GetGreetingsDownloadsPath(string extension, string domain, string fileName) =>
    GetPublicDownloadsDir(extension, domain, PUBLIC_GREETINGS_DIR_NAME).Map(path => Path.Combine(path, FileNameOnly(fileName)));

  public OperationResult<string> GetCustomPromptsDownloadsPath(string extension, string domain, string fileName) =>
    GetPublicDownloadsDir(extension, domain, PUBLIC_CUSTOM_PROMPTS_DIR_NAME).Map(path => Path.Combine(path, FileNameOnly(fileName)));

  /// <summary>
  /// Returns the voicemail folder itself, with no file name appended.
  /// </summary>
  public OperationResult<string> GetVMailDownloadsPath(string extension, string domain) =>
    GetPublicDownloadsDir(extension, domain, PUBLIC_VOICEMAILS_DIR_NAME);

  /// <summary>
  /// The chat and message id prefix keeps same-named files from different messages apart, as in
  /// 3_42_a.txt.
  /// </summary>
  public OperationResult<string> GetChatDownloadsPath(string extension, string domain, ChatId chatId, ChatMsgId msgId, string fileName) =>
    GetPublicDownloadsDir(extension, domain, PUBLIC_CHATS_DIR_NAME).Map(chatPath => Path.Combine(chatPath, $"{chatId.Value}_{msgId.Value}_{FileNameOnly(fileName)}"));
}

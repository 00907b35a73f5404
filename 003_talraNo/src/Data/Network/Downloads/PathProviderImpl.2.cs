/*
 * Builds file-system paths for downloaded content in two areas. Internal paths lie under the
 * platform app directory in Downloads/<profileGuid>, with chat attachments in Chats/<chatId> below
 * that. Only GetProfileDownloadsDirPathAsync with create set to true makes a directory. Public
 * paths lie under the Downloads special folder: an app folder, then a per-user
 * "<extension>-<domain>" folder, then a recordings, voicemails or chats subfolder. Each public
 * path is built by Map on the OperationResult from the special folder service.
 */
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using _talraNo.Platform.Enums;
using _talraNo.Platform.Logging;

using Serilog;

using System;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace _talraNo.Data.Network.Downloads;

internal class PathProviderImpl : IPathProvider
{
	private IPlatformPathProvider pathProvider;
	private ISpecialFolderService folderService;

	private const string INTERNAL_DOWNLOADS_DIR = "Downloads";
	private const string INTERNAL_CHAT_DOWNLOADS_DIR = "Chats";


	private const string PUBLIC_APP_DIR_NAME = "BRIVOLIA Softphone";
	private const string PUBLIC_RECORDINGS_DIR_NAME = "Recordings";
	private const string PUBLIC_VOICEMAILS_DIR_NAME = "Voicemails";
	private const string PUBLIC_CHATS_DIR_NAME = "Chats";
	private const string PUBLIC_USER_DIR_TEMPLATE = "{0}-{1}";


	public PathProviderImpl(IPlatformPathProvider _pathProvider, ISpecialFolderService _folderService)
	{
		pathProvider = _pathProvider;
		folderService = _folderService;
	}
	public async Task<string> GetProfileDownloadsDirPathAsync(string profileGuid, bool create)
	{


		string destination = Path.Combine(
			await pathProvider.GetInternalAppDirPathAsync(),
			INTERNAL_DOWNLOADS_DIR,
			profileGuid
		);

		// With create false the path is returned without checking that it exists.
		if (!create)
			return destination;
		
		// CreateDirectory also creates any missing parent folders, so the profile folder and its
		// Downloads parent appear together.
		if (!Directory.Exists(destination))
			Directory.CreateDirectory(destination);

		return destination;
	}


	public async Task<string> GetChatAttachmentPathAsync(string profileGuid, ChatId chatId, ChatMsgId msgId, string fileName)
	{
		// Path.GetFileName drops any directory part of fileName. The message-id prefix keeps
		// same-named files from different messages apart. For example, if msgId.Value is 42, the
		// name "docs/a.pdf" becomes "42_a.pdf".
		string path = Path.Combine(
			await GetChatAttachmentsDirAsync(profileGuid, chatId),
			$"{msgId.Value}_{Path.GetFileName(fileName)}"
		);
		return path;
	}

	public async Task<string> GetChatAttachmentsDirAsync(string profileGuid, ChatId chatId)
	{
		// This passes create as false, so nothing is created on disk, and callers must create the
		// chat folder before writing.
		string path = Path.Combine(
			await GetProfileDownloadsDirPathAsync(profileGuid, false),
			INTERNAL_CHAT_DOWNLOADS_DIR,
			$"{chatId.Value}"
		);
		return path;
	}



	/// <summary>
	/// For example, extension "201" and domain "pbx.local" give the user folder "201-pbx.local".
	/// </summary>
	private OperationResult<string> GetPublicDownloadsDir(string extension, string domain, string subDir)
	{
		return folderService
			.GetPath(SpecialFolderType.Downloads)
			.Map(downloadsFolderPath => Path.Combine(
				downloadsFolderPath,
				PUBLIC_APP_DIR_NAME,
				string.Format(PUBLIC_USER_DIR_TEMPLATE, extension, domain),
				subDir
			));
	}
	public OperationResult<string> GetRecordingDownloadsPath(string extension, string domain)
	{
		return GetPublicDownloadsDir(
			extension: extension,
			domain: domain,
			subDir: PUBLIC_RECORDINGS_DIR_NAME
		);
	}
	public OperationResult<string> GetVMailDownloadsPath(string extension, string domain)
	{
		return GetPublicDownloadsDir(
			extension: extension,
			domain: domain,
			subDir: PUBLIC_VOICEMAILS_DIR_NAME
		);
	}
	public OperationResult<string> GetChatDownloadsPath(string extension, string domain, ChatId chatId, ChatMsgId msgId, string fileName)
	{
		// All chats share one public Chats folder per user, so the file name combines the chat id,
		// the message id and the stripped file name to stay unique.
		return GetPublicDownloadsDir(
			extension: extension,
			domain: domain,
			subDir: PUBLIC_CHATS_DIR_NAME
		)
		.Map(chatPath => Path.Combine(chatPath, $"{chatId.Value}_{msgId.Value}_{Path.GetFileName(fileName)}"));
	}
}

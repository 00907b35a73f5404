/*
 * Uploads a greeting file and reports DownloadProgress values.
 */
namespace _talraNo.Data.Greeting;

using System;
using _talraNo.Data.Network.Http;

public interface IGreetingUploadService
{
    IObservable<DownloadProgress> Upload(string profileGuid, string filePath, string fileName);
}

/*
 * Loads SdkConfiguration from fenlario.config.json, located relative to the SDK assembly. It falls
 * back to a default instance when the file is absent or when reading or parsing fails.
 */
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using System;
using System.IO;
using System.Text.Json;

namespace Fenlario.NET.Sdk.Configuration
{
    internal class ConfigurationService
    {
        private readonly ILogger logger;
        private readonly IFileSystem fileSystem;
        /// <summary>
        /// Property names match regardless of case, and Address values are read through
        /// GnpAddressConverter.
        /// </summary>
        private readonly JsonSerializerOptions serializerOptions = new()
        {
            Converters = { new GnpAddressConverter() },
            PropertyNameCaseInsensitive = true
        };

        public ConfigurationService(ILogger logger, IFileSystem fileSystem)
        {
            this.logger = logger;
            this.fileSystem = fileSystem;
        }

        public SdkConfiguration ReadConfiguration()
        {
            try
            {
                var configFilePath = fileSystem.GetPathRelativeToAssembly("fenlario.config.json");

                // The existence check and the read use System.IO directly; only path resolution
                // goes through fileSystem.
                if (!File.Exists(configFilePath))
                {
                    return GetDefaultConfiguration();
                }

                var content = File.ReadAllText(configFilePath);
                var configuration = ParseConfiguration(content);

                return configuration;
            }
            catch (Exception ex)
            {
                // Failures such as invalid JSON or an unparseable hex address are logged and
                // replaced by defaults rather than thrown to the caller.
                logger.WriteException(ex, StackLayer.NetLib);

                return GetDefaultConfiguration();
            }
        }

        internal SdkConfiguration ParseConfiguration(string content)
        {
            return JsonSerializer.Deserialize<SdkConfiguration>(content, serializerOptions)!;
        }
        private SdkConfiguration GetDefaultConfiguration() => new SdkConfiguration();
    }
}

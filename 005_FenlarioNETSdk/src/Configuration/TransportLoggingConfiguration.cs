/*
 * Transport logging settings, off by default; LogPath expands environment variables for the
 * default and on every assignment, so %TEMP%\t.log becomes a full path.
 */
using System;

namespace Fenlario.NET.Sdk.Configuration
{
    internal class TransportLoggingConfiguration
    {
        public const string DefaultLogPath = "transport.log";
        public bool Enabled { get; set; } = false;
        public string LogPath { get => logPath; set => logPath = Environment.ExpandEnvironmentVariables(value); }

        private string logPath = Environment.ExpandEnvironmentVariables(DefaultLogPath);
    }
}

/*
 * Builds the SDK's object graph by hand and returns the API facade. The configuration is read
 * first because the transport and the GNP channel factory take its sections. One transport
 * instance is shared by every component. The transport is started only after everything that uses
 * it has been built, and the app's identity is then sent as the first action.
 */
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Configuration;
using Fenlario.NET.Sdk.ConnectionDetection;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.Logging;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Core;

public static class Init
{
    /// <summary>
    /// Reads fenlario.config.json beside the SDK, starts the device connector it names and begins
    /// detecting devices.
    /// </summary>
    public static IApi InitSdk(Config config)
    {
        var logger = ApiLogger.Create(LogLevel.Info);
        var fileSystem = new FileSystem();
        // Whatever ReadConfiguration throws propagates out of InitSdk before the transport is
        // started.
        var configuration = new ConfigurationService(logger, fileSystem).ReadConfiguration();

        // The logging wrapper sits around the device connector transport, so every component built
        // below talks through the logging layer.
        var transport = new LoggingTransport(configuration.TransportLogging,
            new DeviceConnectorTransport(configuration.DeviceConnector, fileSystem, logger), logger, fileSystem);
        var powerModeChangeDetector = new PowerModeChangeDetector(transport);
        // The same probe instance is handed to both the connection factory and the root detector.
        var gnpAddressProbe = new GnpAddressProbe();
        var connectionFactory = new ConnectionFactory(logger, transport, new GnpChannelFactory(configuration.Gnp, transport),
            powerModeChangeDetector, gnpAddressProbe);
        var rootDetector = new RootConnectionDetector(transport, logger, connectionFactory, gnpAddressProbe, NoReplyRetryStrategy.Default);
        var childDetectorFactory = new ChildConnectionDetectorFactory(
            new ConnectionEventFactory(logger, new SerialNumberReader(), NoReplyRetryStrategy.Default), connectionFactory);
        var api = new Api(new ConnectionDetector(rootDetector, childDetectorFactory), transport, logger);

        transport.Start();
        // The app id and name from the caller's config are sent right after start, before InitSdk
        // returns.
        transport.WriteAction(new ActionSetSoftphoneInfo(config.AppId, config.AppName));
        return api;
    }
}

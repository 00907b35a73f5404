using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Threading.Tasks;
using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Headsets;
using _talraNo.Headsets.Fenlario;
using _talraNo.Headsets.Poly;
using _talraNo.Headsets.Yealink;
using _talraNo.Platform;
using NSubstitute;
using Xunit;
using YealinkUsbSDK;

namespace talraNo.Tests.Headsets;

/// <summary>
/// DevicesRepoImpl over the three vendors as App.xaml.cs registers them (Fenlario over the
/// connector stand-in, Poly with a device-list double, Yealink over stubs/yealink) and the app's
/// SettingsService on memory storage holding a saved choice.
/// </summary>
[Collection("Fenlario connector")]
public sealed class DevicesRepoTests
{
    private sealed class Memory : ISettingStorage, ISettingsStorageProvider
    {
        public readonly Dictionary<string, object> Values = [];
        public bool Contains(string key) => Values.ContainsKey(key);
        public object Get(string key) => Values.GetValueOrDefault(key);
        public void Set(string key, object value) => Values[key] = value;
        public void Dispose() { }
        public ISettingStorage GetCommonStorage() => this;
        public ISettingStorage GetStorage(string key) => this;
        public void RemoveStorage(string key) { }
    }

    [Fact]
    public async Task ListMergesAllVendorsAndRestoresTheSavedChoice()
    {
        var control = new TcpListener(IPAddress.Loopback, 0);
        control.Start();
        Environment.SetEnvironmentVariable("DEVICECONNECTOR_CONTROL_PORT", ((IPEndPoint)control.LocalEndpoint).Port.ToString());
        var app = new AppDoubles();
        var memory = new Memory { Values = { ["app.integration.headsets.enabled"] = true, ["app.integration.headsets.device_id"] = "YL-SAVED" } };
        var settings = new SettingsService(memory);
        UsbBus.Plug("YL-SAVED", "Yealink saved");
        var polyList = Substitute.For<IPolyDevicesService>();
        polyList.GetPolyHeadsetsStream(Arg.Any<System.Reactive.Concurrency.IScheduler>()).Returns(Observable.Return(
            OperationResult<ReadOnlyList<PolyDevice>>.Success(new[] { new PolyDevice("SN-POLY-2", "Poly desk") }.ToReadOnlyList())));
        var dialer = Substitute.For<IDialerModel>();
        var fenlario = new FenlarioService(app.Logger, app.CallManager, app.Selector,
            Substitute.For<IProfileRegistry>(), Substitute.For<IProfileSettingsService>(), app.Schedulers, app.Asserts);
        var poly = new PolyManager(app.Logger, app.Schedulers, app.Asserts, polyList,
            new PolyFactory(app.CallManager, dialer, app.Logger, app.Asserts, new PolyHeadsetApi(app.Asserts, app.Logger, app.Schedulers), app.Schedulers));
        var yealink = new YealinkManager(app.Logger, app.CallManager, dialer, app.Schedulers, app.Asserts);

        // Its 2 s retry timer runs on a periodic scheduler: the test host's main scheduler would ask
        // WinRT for the app lifecycle, which Linux lacks.
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(new System.Reactive.Concurrency.EventLoopScheduler());
        var repo = new DevicesRepoImpl(fenlario, poly, yealink, settings, app.Logger, schedulers,
            Substitute.For<ILocalizationService>(), app.Asserts);

        var items = await repo.Items.FirstAsync(list => list.Any(i => i.Device.Vendor == Vendor.Fenlario && i.Device.Id != "")
            && list.Any(i => i.Device.Id == "SN-POLY-2") && list.Any(i => i.Device.Id == "YL-SAVED" && i.IsSelected)).Timeout(TimeSpan.FromSeconds(20));
        Assert.Single(items, i => i.IsSelected);
        await yealink.StateStream.FirstAsync(s => s.ActiveDevice?.Id == "YL-SAVED").Timeout(TimeSpan.FromSeconds(10));
        repo.SetEnabled(false);
        control.Stop();
    }
}

/*
 * Lower-level engine behind the core. Initialize and Uninitialize take the engine config, and
 * SetupLine takes a line config. Lines are published on LineStream instead of being returned, and
 * device listing and selection mirror ICore.
 */
using _talraNo.Data.Util;
using System;
using System.Reactive;

namespace _talraNo.Telephony.Core
{
    public interface IVceEngine
    {
        void Initialize(VceEngineConfig engineConfig);

        void Uninitialize();

        void Destroy();

        void SetupLine(ILine.Config lineConfig);

        IObservable<ILine> LineStream { get; }

        IObservable<string> ReprovisionStream { get; }

        IObservable<ReadOnlyList<MediaDevice>> GetMediaDevices();

        IObservable<Unit> SelectAudioDevices(VceMediaDevGuid capture, VceMediaDevGuid playback);
    }
}

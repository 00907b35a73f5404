using MyPhone.Notifications;
using System;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.Network.MyPhone;

public static class MyPhoneExtensions
{
    public static IObservable<GenericMessage> Request(
        this IMyPhoneManager manager,                      
        string profileGuid, 
        GenericMessage gm)
    {
        // An empty GUID fails through the returned stream rather than throwing here. A null GUID
        // throws on Length.
        if (profileGuid.Length == 0)
        {
            return RxExtensions.Error<GenericMessage>(new InvalidDataException("Failed to make a request - there is no active profile"));
        }

        return manager.GetSession(profileGuid)
            .Take(1)
            .SwitchMap(session =>
            {
                if (session == null)
                {
                    throw new NotConnectedException($"MyPhone session is not ready");
                }

                return session.PerformRequest(gm);
            });
    }

    /// <summary>
    /// There is no Take(1), so this follows profile changes. A missing profile or session ends the
    /// whole stream instead of emitting null.
    /// </summary>
    public static IObservable<IMyPhoneSession> GetSessionOrThrowException(this IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager)
    {
        return profileRegistry.GetActiveProfileStream()
            .SwitchMap(profile =>
            {
                if (profile == null)
                {
                    throw new NoProfileException();
                }

                return myPhoneManager
                    .GetSession(profile.GUID)
                    .Select(session =>
                    {
                        if (session == null)
                        {
                            throw new NotConnectedException($"MyPhone session is not ready");
                        }

                        return session;
                    });
            });
    }

    public static IObservable<IMyPhoneSession?> ConnectedSessionOrNullStream(
        this IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager)
    {
        return profileRegistry
            .GetActiveProfileStream()
            .Select(profile => profile?.GUID)
            .DistinctUntilChanged()
            .SwitchMap(profileGuid =>
            {
                if (profileGuid == null)
                {
                    return Observable.Return<IMyPhoneSession?>(null);
                }
                
                return myPhoneManager.ConnectedSessionOrNullStream(profileGuid);
            });
    }

    public static IObservable<IMyPhoneSession> ConnectedSessionOrError(
        this IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager)
    {
        return profileRegistry
            .GetActiveProfileStreamGuid()
            .Take(1)
            .SwitchMap(profileGuid =>
            {
                if (profileGuid == null)
                {
                    throw new Exception("No active profile");
                }
                
                return myPhoneManager.ConnectedSessionOrErrorStream(profileGuid);
            });
    }

    public static IObservable<GenericMessage> Request(
        this IMyPhoneManager manager,
        string profileGuid,
        Func<GenericMessage> requestProvider)
    {
        return manager.GetSession(profileGuid)
            .Take(1)
            .SwitchMap(session =>
            {
                if (session == null)
                {
                    throw new NotConnectedException($"MyPhone session is not ready");
                }

                // The provider runs only after a non-null session arrives, and only once per
                // subscription.
                return session.PerformRequest(requestProvider());
            });
    }

    public static IObservable<bool> IsConnectedStream(
        this IMyPhoneManager manager,
        string profileGuid)
    {
        return manager
            .GetSession(profileGuid)
            .SwitchMap(session =>
            {
                if (session == null)
                {
                    return Observable.Return(false);
                }
                
                return session.StatusStream
                    .Select(status => status == SessionStatus.Connected);
            })
            .DistinctUntilChanged();
    }

    public static IObservable<Unit> WhenConnected(
        this IMyPhoneManager manager,
        string profileGuid)
    {
        // Completes on the first connected state. It never emits if the session never connects.
        return manager.IsConnectedStream(profileGuid)
            .Where(isConnected => isConnected)
            .Take(1)
            .Select(_ => Unit.Default);
    }

    public static IObservable<IMyPhoneSession> ConnectedSessionOrErrorStream(
        this IMyPhoneManager manager,
        string profileGuid)
    {
        // This does not wait for a connection. It takes one session and one status, and fails at
        // once if either is missing or not connected.
        return manager.GetSession(profileGuid)
            .Take(1)
            .SwitchMap(session =>
            {
                if (session == null)
                {
                    throw new NotConnectedException($"Session does not exist");
                }
                
                return session.StatusStream
                    .Take(1)
                    .Select(status =>
                    {
                        if (status != SessionStatus.Connected)
                        {
                            throw new NotConnectedException($"Session is not connected");
                        }
                        
                        return session;
                    });
            });
    }

    public static IObservable<IMyPhoneSession?> ConnectedSessionOrNullStream(
        this IMyPhoneManager manager,
        string profileGuid)
    {
        return manager.GetSession(profileGuid)
            .SwitchMap(session =>
            {
                if (session == null)
                {
                    return Observable.Return<IMyPhoneSession?>(null);
                }
                
                return session.StatusStream
                    .Select(status =>
                    {
                        if (status != SessionStatus.Connected)
                        {
                            return null;
                        }
                        
                        return session;
                    });
            })
            .DistinctUntilChanged();
    }

    public static IObservable<IMyPhoneSession?> ConnectedSessionOrNullStream(
        this IProfileRegistry profileRegistry,
        IMyPhoneManager manager, string profileGuid)
    {
        // This tracks the active profile and resubscribes when it changes.
        return profileRegistry
            .GetActiveProfileStreamGuid()
            .SwitchMap(activeProfileGuid =>
            {
                if (activeProfileGuid == null)
                {
                    return Observable.Return<IMyPhoneSession?>(null);
                }

                return manager.GetSession(activeProfileGuid)
                    .SwitchMap(session =>
                    {
                        if (session == null)
                        {
                            return Observable.Return<IMyPhoneSession?>(null);
                        }

                        return session.StatusStream
                            .Select(status =>
                            {
                                if (status != SessionStatus.Connected)
                                {
                                    return null;
                                }

                                return session;
                            });
                    });
            })
            .DistinctUntilChanged();
    }

    public static IObservable<MyExtensionInfo?> MyInfoOrNullStream(
        this IMyPhoneManager manager,
        string profileGuid)
    {
        return manager.ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap(session => session != null ? session.State.MyInfoStream : Observable.Return<MyExtensionInfo?>(null));
    }

    public static IObservable<MyExtensionInfo> MyInfoOrError(
        this IMyPhoneManager manager,
        string profileGuid)
    {
        return manager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session => session.State.MyInfoStream.Take(1));
    }

    public static IObservable<Uri?> GetAbsoluteUri(
        this IMyPhoneManager manager,
        string profileGuid,
        Uri relativeUri)
    {
        // Null and absolute URIs pass through without needing a session.
        if (relativeUri == null || relativeUri.IsAbsoluteUri)
        {
            return Observable.Return(relativeUri);
        }
        
        return manager.ConnectedSessionOrNullStream(profileGuid)
            .Take(1)
            .Select(session =>
            {
                if (session == null)
                {
                    return null;
                }
                
                return session.CreateAbsoluteUri(relativeUri);
            });    
    }
}

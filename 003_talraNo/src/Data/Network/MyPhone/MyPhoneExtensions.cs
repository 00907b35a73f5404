/*
 * Reactive helpers that turn the active profile or a profile GUID into MyPhone sessions,
 * connection state, requests and extension info. Most chains start from IMyPhoneManager.GetSession
 * and then either use Take(1) for a one-shot answer or keep following the session and its
 * StatusStream. One-shot variants report problems by throwing inside SwitchMap, while stream
 * variants emit null or false and drop repeats with DistinctUntilChanged. Profile-registry
 * overloads resolve the active profile first and then delegate to the manager overloads.
 */
using System;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using MyPhone.Notifications;

namespace _talraNo.Data.Network.MyPhone;

public static class MyPhoneExtensions
{
    /// <summary>
    /// One-shot request that uses only the first session snapshot and fails if it is null instead
    /// of waiting, without checking the session status.
    /// </summary>
    public static IObservable<GenericMessage> Request(this IMyPhoneManager manager, string profileGuid, GenericMessage gm)
    {
        // An empty GUID means there is no active profile, and the error is returned without
        // calling the manager.
        if (profileGuid.Length == 0)
        {
            return RxExtensions.Error<GenericMessage>(new InvalidDataException("Failed to make a request - there is no active profile"));
        }

        return manager.GetSession(profileGuid).Take(1).SwitchMap(session =>
        {
            if (session == null)
                throw new NotConnectedException("MyPhone session is not ready");

            return session.PerformRequest(gm);
        });
    }

    /// <summary>
    /// Keeps following the active profile, and a null profile or session ends the whole stream with
    /// an error.
    /// </summary>
    public static IObservable<IMyPhoneSession> GetSessionOrThrowException(this IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager)
    {
        return profileRegistry.GetActiveProfileStream().SwitchMap(profile =>
        {
            if (profile == null)
                throw new NoProfileException();

            return myPhoneManager.GetSession(profile.Guid).Select(session =>
            {
                if (session == null)
                    throw new NotConnectedException("MyPhone session is not ready");
                    
                return session;
            });
        });
    }

    //Emits a session when there is one and its profile is active,
    //or null when active session does not exist or there is no active profile.
    //Emits distinct session instances.
    public static IObservable<IMyPhoneSession> ConnectedSessionOrNullStream(this IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager)
    {
        // Mapping to the GUID and applying DistinctUntilChanged stop a re-emitted, unchanged
        // profile from restarting the inner session subscription.
        return profileRegistry.GetActiveProfileStream()
            .Select(profile => profile?.Guid)
            .DistinctUntilChanged()
            .SwitchMap(profileGuid => profileGuid != null ? ConnectedSessionOrNullStream(myPhoneManager, profileGuid!) : Observable.Return<IMyPhoneSession?>(null!));
    }

    /// <summary>
    /// Reads only the first active GUID and throws a plain Exception, not NoProfileException, when
    /// that GUID is null.
    /// </summary>
    public static IObservable<IMyPhoneSession> ConnectedSessionOrError(this IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager)
    {
        return profileRegistry.GetActiveProfileGuidStream().Take(1).SwitchMap(profileGuid =>
        {
            if (profileGuid == null) 
                throw new Exception("No active profile");
                
            return myPhoneManager.ConnectedSessionOrErrorStream(profileGuid);
        });
    }
    
    /// <summary>
    /// Builds the message lazily, only once a non-null session is found, and has no empty-GUID
    /// check.
    /// </summary>
    public static IObservable<GenericMessage> Request(this IMyPhoneManager manager, string profileGuid, Func<GenericMessage> requestProvider)
    {
        return manager.GetSession(profileGuid).Take(1).SwitchMap(session =>
        {
            if (session == null)
                throw new NotConnectedException("MyPhone session is not ready");

            return session.PerformRequest(requestProvider());
        });
    }
    
    /// <summary>
    /// Emits false while no session exists and otherwise whether the status is Connected, with
    /// repeats dropped, so two non-Connected statuses followed by Connected yield false, true.
    /// </summary>
    public static IObservable<bool> IsConnectedStream(this IMyPhoneManager manager, string profileGuid)
    {
        return manager.GetSession(profileGuid).SwitchMap(session =>
        {
            if (session == null)
                return Observable.Return(false);

            return session.StatusStream.Select(status => status == SessionStatus.Connected);
        }).DistinctUntilChanged();
    }
    
    /// <summary>
    /// Completes after the first true, and never emits if the session never connects.
    /// </summary>
    public static IObservable<Unit> WhenConnected(this IMyPhoneManager manager, string profileGuid)
    {
        return manager.IsConnectedStream(profileGuid)
            .Where(isConnected => isConnected)
            .Take(1)
            .Select(_ => Unit.Default);
    }
    
    /// <summary>
    /// Checks only the current session and its first status, failing at once instead of waiting for
    /// a connection.
    /// </summary>
    public static IObservable<IMyPhoneSession> ConnectedSessionOrErrorStream(this IMyPhoneManager manager, string profileGuid)
    {
        return manager.GetSession(profileGuid).Take(1).SwitchMap(session =>
        {
            if (session == null)
                throw new NotConnectedException("Session does not exist");

            return session.StatusStream.Take(1).Select(status =>
            {
                if (status != SessionStatus.Connected)
                    throw new NotConnectedException("Session is not connected");

                return session;
            });
        });
    }
    
    /// <summary>
    /// DistinctUntilChanged compares session instances, so successive non-Connected statuses
    /// produce a single null.
    /// </summary>
    public static IObservable<IMyPhoneSession?> ConnectedSessionOrNullStream(this IMyPhoneManager manager, string profileGuid)
    {
        return manager.GetSession(profileGuid).SwitchMap(session =>
        {
            if (session == null)
                return Observable.Return<IMyPhoneSession?>(null);
                
            return session.StatusStream.Select(status =>
            {
                if (status != SessionStatus.Connected)
                    return null;

                return session;
            });
        }).DistinctUntilChanged();
    }

    /// <summary>
    /// Switches to the connected session's MyInfoStream and falls back to null whenever the session
    /// disconnects or disappears.
    /// </summary>
    public static IObservable<MyExtensionInfo?> MyInfoOrNullStream(this IMyPhoneManager manager, string profileGuid)
    {
        return manager.ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap(session => session != null ? session!.State.MyInfoStream : Observable.Return<MyExtensionInfo?>(null));
    }

    /// <summary>
    /// Errors unless the session is connected now, and otherwise emits the first info value and
    /// completes.
    /// </summary>
    public static IObservable<MyExtensionInfo> MyInfoOrError(this IMyPhoneManager manager, string profileGuid)
    {
        return manager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap(session => session.State.MyInfoStream.Take(1));
    }

    public static IObservable<Uri?> GetAbsoluteUri(this IMyPhoneManager manager, string profileGuid, Uri? relativeUri)
    {
        // Null or already absolute URIs are returned at once without consulting any session.
        if (relativeUri == null || relativeUri.IsAbsoluteUri)
        {
            return Observable.Return(relativeUri);
        }

        // A relative URI is resolved against the first session snapshot, and the result is null
        // when no connected session exists.
        return manager.ConnectedSessionOrNullStream(profileGuid).Take(1).Select(session => session?.CreateAbsoluteUri(relativeUri));
    }

}

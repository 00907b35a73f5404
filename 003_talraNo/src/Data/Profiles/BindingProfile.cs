/*
 * Wraps a Profile as a reactive object for UI binding. The constructor copies the profile's fields
 * once. UpdateValue later refreshes every field except Guid, which stays fixed as the object's
 * identity.
 */
using System;
using _talraNo.Data.Util;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Profiles;

public class BindingProfile : ReactiveUI.ReactiveObject
{
    public BindingProfile(Profile profile)
    {
        Guid = profile.Guid;

        Domains = profile.Domains;
        IsActive = profile.IsActive;
        Name = profile.Name;
        Number = profile.Number;
    }

    public string Guid { get; }

    [Reactive]
    public ReadOnlyList<string> Domains { get; private set; }

    [Reactive]
    public bool IsActive { get; private set; }

    [Reactive]
    public string Name { get; private set; }

    [Reactive]
    public string Number { get; private set; }

    /// <summary>
    /// The Guid is neither compared nor updated here, so the caller must pass the matching profile.
    /// </summary>
    public void UpdateValue(Profile profile)
    {
        Name = profile.Name;
        Number = profile.Number;
        Domains = profile.Domains;
        IsActive = profile.IsActive;
    }
}

using _talraNo.Data.Util;
using _talraNo.Data.Util.DynamicDataExt;
using _talraNo.Telephony.Core;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace _talraNo.Data.Profiles;

/// <summary>
/// Mutable wrapper over the immutable Profile record for UI binding; each setter swaps in a copy of
/// the record with the one field changed.
/// </summary>
public class BindingProfile: INotifyPropertyChanged, IBindingModelPropertySetter<BindingProfile, string>
{
    private Profile _profile;
    public string Key => _profile.GUID;


    public BindingProfile(Profile profile)
    {
        _profile = profile;
    }


    public ImmutableList<string> AudioCodecs
    { 
        get => _profile.AudioCodecs;
        set
        {
            // The list is compared by reference, so an equal list in a new instance still counts
            // as a change and raises a notification.
            if (value != _profile.AudioCodecs)
            {
                _profile = this._profile with { AudioCodecs = value };
                NotifyPropertyChanged();
            }
        }    
    }

    public string AuthPassword
    { 
        get => _profile.AuthPassword;
        set
        {
            if (value != _profile.AuthPassword)
            {
                _profile = this._profile with { AuthPassword = value };
                NotifyPropertyChanged();
            }
        }
    }

    public string AuthUser
    { 
        get => _profile.AuthUser;
        set
        {
            if (value != _profile.AuthUser)
            {
                _profile = this._profile with { AuthUser = value };
                NotifyPropertyChanged();
            }
        }
    }

    public ImmutableList<string> Domains
    { 
        get => _profile.Domains;
        set
        {
            if (value != _profile.Domains)
            {
                _profile = this._profile with { Domains = value };
                NotifyPropertyChanged();
            }
        }
    }


    /// <summary>
    /// From here down, DtmfType, ExtAudioCodecs, GUID, MyPhoneUrls, Number, ReprovisioningUrls,
    /// TunnelPort and TunnelPwd store the new value without raising PropertyChanged, so bound views
    /// do not refresh for them.
    /// </summary>
    public DtmfType DtmfType
    {
        get => _profile.DtmfType;
        set
        {
            if (value != _profile.DtmfType)
            {
                _profile = this._profile with { DtmfType = value };
            }
        }
    }


    public ImmutableList<string> ExtAudioCodecs
    {
        get => _profile.ExtAudioCodecs;
        set
        {
            if (value != _profile.ExtAudioCodecs)
            {
                _profile = this._profile with { ExtAudioCodecs = value };
            }
        }
    }

    /// <summary>
    /// Key reads the same field, so changing GUID also changes the key used to identify this item.
    /// </summary>
    public string GUID
    {
        get => _profile.GUID;
        set
        {
            if (value != _profile.GUID)
            {
                _profile = this._profile with { GUID = value };
            }
        }
    }

    public bool IsActive
    {
        get => _profile.IsActive;
        set
        {
            if (value != _profile.IsActive)
            {
                _profile = this._profile with { IsActive = value };
                NotifyPropertyChanged();
            }
        }
    }

    public ImmutableList<string> MyPhoneUrls
    {
        get => _profile.MyPhoneUrls;
        set
        {
            if (value != _profile.MyPhoneUrls)
            {
                _profile = this._profile with { MyPhoneUrls = value };
            }
        }
    }

    public string Name
    {
        get => _profile.Name;
        set
        {
            if (value != _profile.Name)
            {
                _profile = this._profile with { Name = value };
                NotifyPropertyChanged();
            }
        }
    }

    public string Number
    {
        get => _profile.Number;
        set
        {
            if (value != _profile.Number)
            {
                _profile = this._profile with { Number = value };
            }
        }
    }


    public ImmutableList<string> ReprovisioningUrls
    {
        get => _profile.ReprovisioningUrls;
        set
        {
            if (value != _profile.ReprovisioningUrls)
            {
                _profile = this._profile with { ReprovisioningUrls = value };
            }
        }
    }


    public int TunnelPort
    {
        get => _profile.TunnelPort;
        set
        {
            if (value != _profile.TunnelPort)
            {
                _profile = this._profile with { TunnelPort = value };
            }
        }
    }


    public string TunnelPwd
    {
        get => _profile.TunnelPwd;
        set
        {
            if (value != _profile.TunnelPwd)
            {
                _profile = this._profile with { TunnelPwd = value };
            }
        }
    }


    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Copies every field from another instance; only AudioCodecs, AuthPassword, AuthUser, Domains,
    /// IsActive and Name raise notifications, and only when their values differ.
    /// </summary>
    public void UpdateValue(BindingProfile value)
    {
        GUID = value.GUID;
        Name = value.Name;
        Number = value.Number;
        AuthUser = value.AuthUser;
        AuthPassword = value.AuthPassword;
        MyPhoneUrls = value.MyPhoneUrls;
        Domains = value.Domains;
        TunnelPwd = value.TunnelPwd;
        TunnelPort = value.TunnelPort;
        ReprovisioningUrls = value.ReprovisioningUrls;
        DtmfType = value.DtmfType;
        AudioCodecs = value.AudioCodecs;
        ExtAudioCodecs = value.ExtAudioCodecs;
        IsActive = value.IsActive;
    }
}

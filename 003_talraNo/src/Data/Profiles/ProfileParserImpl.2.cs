/*
 * Turns provisioning XML with a tconfig root into a Profile, returned through an observable. Flat
 * child elements are read with the lenient XmlParserExtensions helpers, local and public address
 * pairs are merged into lists, the DTMF mode is chosen from flag elements, and codec lists come
 * from nested Codec elements. Missing elements become empty strings, false or zero rather than
 * errors.
 */
using System.Collections.Immutable;
using System.Xml.Linq;
using _talraNo.Telephony.Core;
using _talraNo.Data.Util;

namespace _talraNo.Data.Profiles;

public class ProfileParserImpl : IProfileParser
{
    public IObservable<Profile> Parse(string xmlText)
    {
        return RxExtensions.SingleFromAction(() => ParseXml(xmlText));
    }

    private static Profile ParseXml(string xmlText)
    {
        var xml = XDocument.Parse(xmlText);
        var config = xml.Element("tconfig");
        // A document whose root element is not tconfig is rejected; XDocument.Parse already throws
        // on malformed text.
        if (config == null)
        {
            throw new InvalidDataException();
        }

        // Distinct runs before the empty filter: equal local and public addresses leave one entry,
        // and two missing ones collapse to a single empty string that is then dropped.
        var names = new List<string>
        {
            config.getString("MyPhoneServerLocalSSLAddr"),
            config.getString("MyPhoneServerPublicSSLAddr")
        }.Distinct();
        var prUrls = names.Where(url => url.Length > 0).ToImmutableList();

        // Domains
        var schemeMatch = new List<string>
        {
            config.getString("PBXLocalAddr"),
            config.getString("PBXPublicAddr")
        }.Distinct();
        var pbxDomains = schemeMatch.Where(domain => domain.Length > 0).ToImmutableList();
        var rpUrls = new List<string>
        {
            config.getString("ProvLink"),
            config.getString("ProvLinkExternal")
        }.Distinct().Where(domain => domain.Length > 0).ToImmutableList();
        var dtmfType = DtmfType.Rfc2833;
        // Flags are checked in order, so RFC 2833 wins when several are set; it is also the result
        // when none is set.
        if (config.getBool("DtmfRFC2833", false))
            dtmfType = DtmfType.Rfc2833;
        else if (config.getBool("DtmfInband", false))
            dtmfType = DtmfType.Inband;
        else if (config.getBool("DtmfSipinfo", false))
            dtmfType = DtmfType.SipInfo;

        var profile = new Profile(
            GUID: config.getString("EXTGUID"),
            Name: config.getString("AccountName"),
            Number: config.getString("Extension"),
            AuthUser: config.getString("AuthID"),
            AuthPassword: config.getString("AuthPass"),
            MyPhoneUrls: prUrls,
            Domains: pbxDomains,
            TunnelPwd: config.getString("TunnelPass"),
            TunnelPort: config.GetInt("TunnelPort"),
            ReprovisioningUrls: rpUrls,
            DtmfType: dtmfType,
            AudioCodecs: GetCodecs(config, "Codecs"),
            ExtAudioCodecs: GetCodecs(config, "ExtCodecs"),
            IsActive: false,
            VoicemailNumber: config.getString("Voicemail"),
            RefreshToken: config.getString("RefreshToken"),
            ServerVersion: config.getString("PbxVersion")
        );
        return profile;
    }

    private static ImmutableList<string> GetCodecs(XElement config, string key)
    {
        // A missing key element gives an empty list; only direct children named Codec with
        // non-empty text are kept, in document order.
        var codecsRoot = config.Element(key);
        return codecsRoot?.Elements()?.Where(el => el.Name == "Codec")
            .Select(el => el.Value).Where(codec => codec is { Length: > 0 }).ToImmutableList() ??
               ImmutableList<string>.Empty;
    }
}

/*
 * Turns profile XML text into a RawProfile, returned as an observable built by
 * RxExtensions.SingleFromAction around ParseXml. ParseXml reads child values of the root through
 * the XmlParserExtensions helpers, gathers local/public address pairs, picks a DTMF mode and reads
 * codec lists through GetCodecs.
 */
using System.Collections.Immutable;
using System.IO;
using System.Reactive;
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;
using System.Xml.Linq;
using System.Linq;
using System;

namespace _talraNo.Data.Profiles;

public class ProfileParserImpl : IProfileParser
{
    public IObservable<RawProfile> Parse(string xmlText)
    {
        return RxExtensions.SingleFromAction(() =>
        {
            return ParseXml(xmlText);
        });
    }

    private static RawProfile ParseXml(string xmlText)
    {
        // XDocument.Element only matches the root, so a document whose root is not tconfig throws
        // InvalidDataException; text that is not XML makes XDocument.Parse throw first.
        var element = XDocument.Parse(xmlText).Element("tconfig") ?? throw new InvalidDataException();
        var guid = element.GetString("EXTGUID");

        if (string.IsNullOrEmpty(guid))
        {
            throw new Exception("The profile does not have GUID");
        }

        // Local comes before public. Distinct runs before the empty filter: if both are missing,
        // the two "" values collapse to one and are then dropped, giving an empty array, and two
        // equal addresses give one entry.
        var urls = new[] { "MyPhoneServerLocalSSLAddr", "MyPhoneServerPublicSSLAddr" }
            .Select(element.GetString)
            .Distinct()
            .Where(url => url.Length > 0)
            .ToImmutableArray();

        var sipDomainAndPort = new[] { "PBXLocalAddr", "PBXPublicAddr" }
            .Select(element.GetString)
            .Distinct()
            .Where(domain => domain.Length > 0)
            .ToImmutableArray();

        var provUrl = new[] { "ProvLink", "ProvLinkExternal" }
            .Select(element.GetString)
            .Distinct()
            .Where(domain => domain.Length > 0)
            .ToImmutableArray();

        // The flags are checked in this order and the first set one wins. Rfc2833 is also the
        // fallback when none are present or all are "0", e.g. DtmfRFC2833=0 with DtmfInband=1
        // gives Inband.
        var dtmf = DtmfType.Rfc2833;

        if (element.GetBool("DtmfRFC2833"))
        {
            dtmf = DtmfType.Rfc2833;
        }
        else if (element.GetBool("DtmfInband"))
        {
            dtmf = DtmfType.Inband;
        }
        else if (element.GetBool("DtmfSipinfo"))
        {
            dtmf = DtmfType.SipInfo;
        }

        return new RawProfile(
            guid,
            element.GetString("AccountName"),
            element.GetString("Extension"),
            element.GetString("AuthID"),
            element.GetString("AuthPass"),
            urls,
            sipDomainAndPort,
            element.GetString("TunnelPass"),
            element.GetInt("TunnelPort"),
            provUrl,
            dtmf,
            GetCodecs(element, "Codecs"),
            GetCodecs(element, "ExtCodecs"),
            false,
            element.GetString("Voicemail"),
            element.GetString("RefreshToken"),
            element.GetString("PbxVersion"));
    }

    private static ImmutableArray<string> GetCodecs(XElement config, string key)
    {
        var element = config.Element(key);
        if (element == null)
        {
            return ImmutableArray<string>.Empty;
        }

        // Only direct children named Codec are read, in document order, and blank values are
        // skipped.
        return element.Elements()
            .Where(el => el.Name == "Codec")
            .Select(el => el.Value)
            .Where(codec => codec.Length > 0).ToImmutableArray();
    }
}

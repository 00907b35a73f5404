/*
 * Ready-made deserializers that decode packet data as a UTF-8 string, and as a Version parsed from
 * that string, which throws when the text is not a valid version.
 */
using System;
using Fenlario.NET.Sdk.LanvaRen.DataTypes;


namespace Fenlario.NET.Sdk.LanvaRen
{
    public static class GnpDeserializer
    {
        public static readonly IGnpDeserializer<string> StringDeserializer =
            FuncDeserializer.Create(d => Utf8String.From(d).Value);

        public static readonly IGnpDeserializer<Version> VersionDeserializer =
            FuncDeserializer.Create(d => Version.Parse(Utf8String.From(d).Value));
    }
}

using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ProtoBuf;

namespace _talraNo.Data.Util;

public static class ProtobufExtensions
{
    /// <summary>
    /// Two option instances are kept because WriteIndented cannot vary per call once an options
    /// instance is in use. Both drop null members and apply the same protobuf field filter.
    /// </summary>
    private static readonly JsonSerializerOptions _jsonOptions = new()
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        WriteIndented = true,
        AllowTrailingCommas = false,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver
        {
            Modifiers = { SerializeOnlyExistingFields }
        },
    };

    private static readonly JsonSerializerOptions _jsonOptionsNoIndent = new()
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        WriteIndented = false,
        AllowTrailingCommas = false,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver
        {
            Modifiers = { SerializeOnlyExistingFields }
        },
    };

    public static string ToJson<T>(this T protobuf, bool prettyPrint = false) where T : IExtensible
    {
        ArgumentNullException.ThrowIfNull(protobuf);
        // Each call reuses one of the two static option sets, so metadata and the ShouldSerialize
        // lookups are cached per type.
        return JsonSerializer.Serialize(protobuf, prettyPrint ? _jsonOptions : _jsonOptionsNoIndent);
    }

    private static void SerializeOnlyExistingFields(JsonTypeInfo typeInfo)
    {
        // A solver is made once per property when type metadata is built, and its delegate is then
        // reused for every serialized instance.
        foreach (JsonPropertyInfo property in typeInfo.Properties)
        {
            // Keep a reference on the item set present method
            // This method will be searched in type info
            ShouldSerializeSolver shouldSerializeSolver = new ShouldSerializeSolver(property.Name);

            // Set the predicate used to know if members should be serialized for all protobuf types
            property.ShouldSerialize = shouldSerializeSolver.ShouldSerialize;
        }

    }

    /// <summary>
    /// Solve the ShouldSerialize<PROPERTYNAME> method.
    /// </summary>
    /// <remarks>
    /// For perf issue, this structure permit to keep a reference on the current property name, without using allocation.
    /// And the property name is only used one (during initialization).
    /// </remarks>
    private struct ShouldSerializeSolver
    {
        private string _propertyName;
        private MethodInfo? _shouldSerializeMember;
        private bool _initialized;

        public ShouldSerializeSolver(string propertyName)
        {
            _propertyName = propertyName;
            _shouldSerializeMember = null;
            _initialized = false;
        }

        /// <summary>
        /// Checks if the target member should be serialized.
        /// Intended for use with ProtoBuf-NET serialization engine.
        /// </summary>
        /// <param name="obj">The object containing the current fieldvalue.</param>
        /// <param name="fieldValue">Value of the given field.</param>
        /// <returns>True if the target field can be serialized, false if not.</returns>
        public bool ShouldSerialize(object obj, object? fieldValue)
        {
            // Null values are skipped before any reflection, so the ShouldSerialize method is
            // looked up only for properties that hold a value.
            if (fieldValue == null)
            {
                return false;
            }

            if (!_initialized)
            {
                // The lookup runs once, on the first instance seen, and its result, including
                // null, is cached for every later object of this property.
                _shouldSerializeMember = obj.GetType().GetMethod("ShouldSerialize" + _propertyName);
                _initialized = true;
            }

            if (_shouldSerializeMember == null)
            {
                // Without a ShouldSerialize method, every non-null value is written.
                return true;
            }

            // A result that is not a bool counts as true, so the field is written rather than
            // dropped.
            return (_shouldSerializeMember.Invoke(obj, null) as bool?) ?? true;
        }
    }
}

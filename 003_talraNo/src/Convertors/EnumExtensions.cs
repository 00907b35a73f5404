using System;
using System.Collections.Immutable;
using System.Linq;

namespace _talraNo.Convertors;

static class EnumExtensions
{
    // Returns 'true' if the enum's underlying type is 'int'
    // and all enum's list of values is equal to 'enum member values as underlying type' set.
    public static bool CanBeUsedAsIndex<T>() where T : struct, Enum
    {
        if (Enum.GetUnderlyingType(typeof(T)) != typeof(int)) return false;
        // For example, members {0,1,2} give true, while {0,2} and {1,2} give false. An enum with
        // no members also gives true.
        var enumMembers = Enum.GetValuesAsUnderlyingType<T>().Cast<int>().Order().ToImmutableArray();
        for (int i = 0; i < enumMembers.Length; i++)
        {
            if (enumMembers[i] != i) return false;
        }
        return true;
    }
}

/*
 * Declares resolving a SpecialFolderType to a path wrapped in an OperationResult.
 */
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform.Enums;
using static System.Environment;

namespace _talraNo.Platform;

public interface ISpecialFolderService
{
    OperationResult<string> GetPath(SpecialFolderType specialFolderType);
}

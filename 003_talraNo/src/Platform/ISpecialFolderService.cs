/*
 * Resolves a SpecialFolderType to a path and wraps the answer in an OperationResult<string>.
 */
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform.Enums;

namespace _talraNo.Platform
{
    public interface ISpecialFolderService
    {
        OperationResult<string> GetPath(SpecialFolderType specialFolderType);
    }
}

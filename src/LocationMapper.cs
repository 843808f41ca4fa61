using System.Linq;
using AX.Simatic.DebugInfo.Format;
using AX.Simatic.DebugInfo.Format.DIBlock.Types;

namespace Simatic.Diagnostics;

/// <summary>
/// This class tries to find the code location in the S7 project for a code address.
/// </summary>
public static class LocationMapper
{
    public static bool TryMapSourceLocation(BlockType blockType, int blockNumber, uint parsedCAddress, DIContainer diContainer, out (string, int) parsedCodeLocation)
    {
        // SingleOrDefault throws if two functions share the same block type and number.
        DIFunction function = diContainer.Functions.SingleOrDefault(x =>
            x.Block.BlockType == blockType
            && x.Block.BlockNr == blockNumber);

        if(function == null)
        {
            parsedCodeLocation = new("File not found.", 0);
            return false;
        }
        

        // Statements are used in the order stored; the search below assumes ascending start
        // addresses (Sac).
        var statementsInFunction = diContainer.CodeLocations.Where(x => x.Scope.Id == function.Id.Id).ToList();

        // Starts at 1 because each hit reports the previous statement, whose range contains the
        // address. An address at or past the last statement's start maps to the last statement,
        // an address below the first statement's start to the first; no statements find nothing.
        for (int statementIndex = 1; statementIndex <= statementsInFunction.Count; statementIndex++)
        {
            if(statementIndex == statementsInFunction.Count || statementsInFunction[statementIndex].Sac > parsedCAddress)
            {
                DICodeLocation foundStatement = statementsInFunction[statementIndex - 1];

                parsedCodeLocation.Item1 = GetFileNameForDIFile(diContainer, foundStatement.Location.File.Id);
                parsedCodeLocation.Item2 = foundStatement.Location.Line;
                return true;
            }
        }

        parsedCodeLocation = new("Location not found.", 0);
        return false;
    }

    static string GetFileNameForDIFile(DIContainer container, long idOfFile)
    {
        // Single throws if the file id is absent or duplicated.
        return container.Files
            .Single(t => t.Id.Id == idOfFile)
            .File;
    }
}

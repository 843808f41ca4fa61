// Stand-in for the package AX.Simatic.DebugInfo, which no registry here serves: the compiler's
// debug info as plain data, with just the members that this library reads.
using System.Collections.Generic;
using AX.Simatic.DebugInfo.Format.DIBlock.Types;

namespace AX.Simatic.DebugInfo.Format;

public record DIContainer(IReadOnlyList<DIFunction> Functions, IReadOnlyList<DICodeLocation> CodeLocations, IReadOnlyList<DIFile> Files);

/// <summary>Points at a function, scope or file by its id.</summary>
public record DIReference(long Id);

public record DIBlockInfo(BlockType BlockType, int BlockNr);

public record DIFunction(DIReference Id, DIBlockInfo Block);

public record DISourceLocation(DIReference File, int Line);

/// <summary>A statement: its scope (the function), its start address (Sac) and its source location.</summary>
public record DICodeLocation(DIReference Scope, uint Sac, DISourceLocation Location);

public record DIFile(DIReference Id, string File);

// Stand-in for the package AX.Simatic.DebugInfo, which no registry here serves.
namespace AX.Simatic.DebugInfo.Format.DIBlock.Types;

public enum BlockType
{
    Ob,
    Fc
}

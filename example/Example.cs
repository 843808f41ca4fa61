#:project ../src/Simatic.Diagnostics.csproj

using AX.Simatic.DebugInfo.Format;
using AX.Simatic.DebugInfo.Format.DIBlock.Types;
using Simatic.Diagnostics;

// Debug info of one source file, Main.st, with FC 3, whose statements start at 16#0 (line 4),
// 16#10 (line 5) and 16#20 (line 7).
DIContainer debugInfo = new(
    [new(new(1), new(BlockType.Fc, 3))],
    [
        new(new(1), 0x0, new(new(10), 4)),
        new(new(1), 0x10, new(new(10), 5)),
        new(new(1), 0x20, new(new(10), 7))
    ],
    [new(new(10), "Main.st")]);

if(!DiagnosticBufferParser.TryParseCodeLocation(args[0], out var location))
{
    Console.WriteLine("No code location found in the text.");
    return;
}

Console.WriteLine(LocationMapper.TryMapSourceLocation(location.Item1, location.Item2, location.Item3, debugInfo, out var source)
    ? $"{source.Item1}:{source.Item2}"
    : source.Item1);

/*
 * Tests the parser that pulls a block type, block number and code address out of diagnostic buffer
 * text, and the mapper that turns that triple into a source file and line through a debug-info
 * container.
 */
using AX.Simatic.DebugInfo.Format;
using AX.Simatic.DebugInfo.Format.DIBlock.Types;
using Xunit;

namespace Simatic.Diagnostics.Tests;

public class DiagnosticsTests
{
    /// <summary>
    /// Hex digits may be any case. Text without a block leaves the default type and number zero. A
    /// Caddr without 16# fails, giving address zero while still keeping FC 7.
    /// </summary>
    [Theory]
    [InlineData("Area length error in OB 1, Caddr=16#2aF", true, BlockType.Ob, 1, 0x2AFu)]
    [InlineData("Error in FC 12 at Caddr=16#Ab1", true, BlockType.Fc, 12, 0xAB1u)]
    [InlineData("Error at Caddr=16#10", false, default(BlockType), 0, 0x10u)]
    [InlineData("Error in FC 7, Caddr=10", false, BlockType.Fc, 7, 0u)]
    public void ParsesBlockAndCodeAddress(string text, bool expected, BlockType blockType, int blockNumber, uint address)
    {
        Assert.Equal(expected, DiagnosticBufferParser.TryParseCodeLocation(text, out var location));
        Assert.Equal((blockType, blockNumber, address), location);
    }

    /// <summary>
    /// FC 3 and OB 3 share number 3, and their statements are interleaved.
    /// </summary>
    static readonly DIContainer Container = new(
        [new(new(1), new(BlockType.Fc, 3)), new(new(2), new(BlockType.Ob, 3)), new(new(3), new(BlockType.Ob, 4))],
        [
            new(new(1), 0x0, new(new(10), 4)),
            new(new(1), 0x10, new(new(10), 5)),
            new(new(2), 0x0, new(new(20), 90)),
            new(new(2), 0x12, new(new(20), 91)),
            new(new(1), 0x20, new(new(10), 7)),
        ],
        [new(new(10), "Main.st"), new(new(20), "Other.st")]);

    [Theory]
    [InlineData("Area length error in FC 3, Caddr=16#14", true, "Main.st", 5)]
    [InlineData("Area length error in FC 3, Caddr=16#24", true, "Main.st", 7)]
    [InlineData("Area length error in FC 4, Caddr=16#14", false, "File not found.", 0)]
    [InlineData("Area length error in OB 4, Caddr=16#14", false, "Location not found.", 0)]
    public void MapsParsedLocationToSourceLine(string text, bool expected, string file, int line)
    {
        DiagnosticBufferParser.TryParseCodeLocation(text, out var location);

        Assert.Equal(expected, LocationMapper.TryMapSourceLocation(location.Item1, location.Item2, location.Item3, Container, out var source));
        Assert.Equal((file, line), source);
    }
}

/*
 * Extracts a code location from diagnostic buffer text: one regex finds the first FC or OB block
 * reference, another the first hexadecimal Caddr value, and both are combined into a block type,
 * number and address.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using AX.Simatic.DebugInfo.Format.DIBlock.Types;

namespace Simatic.Diagnostics;

/// <summary>
/// This class can parse parts of the diagnostic buffer.
/// </summary>
public static class DiagnosticBufferParser
{
    public static bool TryParseCodeLocation(string diagnosticBufferText, out (BlockType, int, uint) codeLocation)
    {
        // The non-short-circuit & runs both parsers, so both out values are always assigned; the
        // result is true only if both match, and missing parts stay zero or default.
        bool hasParsedLocation =
            TryDetectBlock(diagnosticBufferText, out (BlockType BlockType, int BlockNumber) detectedBlock) &
            TryParseCodeAddress(diagnosticBufferText, out var parsedCAddress);

        codeLocation = new(detectedBlock.BlockType, detectedBlock.BlockNumber, parsedCAddress);

        return hasParsedLocation;
    }

    private static bool TryParseCodeAddress(string message, out uint codeAddress)
    {
        Match parsedCAddress = Regex.Match(message, @"Caddr=16#(?<address>[0-9a-fA-F]+)");

        if(parsedCAddress.Success)
        {            
            // The 16# prefix is outside the capture group, so HexNumber parses the digits
            // directly; Caddr=16#1A yields 26.
            codeAddress = uint.Parse(parsedCAddress.Groups["address"].Value, NumberStyles.HexNumber);
            return true;
        }

        codeAddress = 0;
        return false;
    }

    private static bool TryDetectBlock(string message, out (BlockType BlockType, int BlockNumber) block)
    {
        Match detectedBlock = Regex.Match(message, @"(?<blockType>FC|OB) (?<blockNumber>\d+)");

        if(detectedBlock.Success)
        {
            // Only the first match counts, and any type other than OB is FC, so "FC 12" gives (Fc,
            // 12).
            block = detectedBlock.Groups["blockType"].Value == "OB" 
                    ? (BlockType.Ob, int.Parse(detectedBlock.Groups["blockNumber"].Value)) 
                    : (BlockType.Fc, int.Parse(detectedBlock.Groups["blockNumber"].Value));
            return true;
        }

        block = default;
        return false;
    }
}

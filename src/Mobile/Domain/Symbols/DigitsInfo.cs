namespace Mobile.Domain.Symbols;

/// <summary>
/// How a symbol's prices are shown: decimal digits, and the digit that is a pip.
/// </summary>
public sealed record DigitsInfo(int Digits, int PipPosition);

namespace Mobile.Domain.Drawings;

/// <summary>
/// One line of text in a drawing's label bubble.
/// </summary>
public readonly record struct BubbleSection(string Text);

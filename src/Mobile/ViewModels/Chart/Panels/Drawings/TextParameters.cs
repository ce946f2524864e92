/*
 * Holds a text with its font size and ARGB colour as one immutable value.
 */
using Core.Tools.System;

namespace Mobile.ViewModels.Chart.Panels.Drawings;

public sealed record TextParameters(string Text, double FontSize, Argb Color);

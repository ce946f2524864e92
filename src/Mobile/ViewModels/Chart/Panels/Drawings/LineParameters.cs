/*
 * Holds a line's ARGB colour and width as one immutable value.
 */
using Core.Tools.System;

namespace Mobile.ViewModels.Chart.Panels.Drawings;

public sealed record LineParameters(Argb Color, double Width);

/*
 * Builds the render model for a text drawing from two opposite corners, a and c. The other corners
 * and the edge and center midpoints are derived from them. A frame shape carries line and text
 * parameters taken from the drawing, and nine dot handles sit on the points. Each dot's allowed
 * drag direction and anchor depend on where it sits: corners and center move freely, and side
 * midpoints move only across their edge.
 */
using Mobile.Domain.Geometry;
using Mobile.ViewModels.Chart.Drawings.Shapes;
using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;
using Mobile.ViewModels.Chart.Panels.Drawings;
using Core.Container;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.Text;

[Export(InstanceKind.Single, typeof(ITextRenderingModelFactory))]
public sealed class TextRenderingModelFactory : ITextRenderingModelFactory
{
     /// <summary>
     /// Injected factories, used only in Create to turn the drawing's settings into frame line and
     /// text parameters.
     /// </summary>
     private readonly ILineParametersFactory _lineParametersFactory;
     private readonly ITextParametersFactory _textParametersFactory;

     public TextRenderingModelFactory(
          ILineParametersFactory lineParametersFactory, 
          ITextParametersFactory textParametersFactory)
     {
          _lineParametersFactory = lineParametersFactory;
          _textParametersFactory = textParametersFactory;
     }

     /// <summary>
     /// a and c are treated as opposite corners. No ordering or size check is made, so equal points
     /// give a zero-size frame with coincident handles.
     /// </summary>
     public ITextRenderingModel Create(IUIThreadText uiThreadText, PixelCoordinates aPixelCoordinates, PixelCoordinates cPixelCoordinates)
     {
          // b takes a's X and c's Y, and d takes c's X and a's Y. For example, a (0,0) and c
          // (100,40) give b (0,40) and d (100,0).
          var bPixelCoordinates = new PixelCoordinates(aPixelCoordinates.X, cPixelCoordinates.Y);
          var dPixelCoordinates = new PixelCoordinates(cPixelCoordinates.X, aPixelCoordinates.Y);
          // Continuing that example, ab is (0,20), bc (50,40), cd (100,20), ad (50,0) and ac
          // (50,20).
          var abPixelCoordinates = (aPixelCoordinates + bPixelCoordinates) / 2;
          var bcPixelCoordinates = (bPixelCoordinates + cPixelCoordinates) / 2;
          var cdPixelCoordinates = (cPixelCoordinates + dPixelCoordinates) / 2;
          var adPixelCoordinates = (dPixelCoordinates + aPixelCoordinates) / 2;
          var acPixelCoordinates = (aPixelCoordinates + cPixelCoordinates) / 2;
          var framePointShape = new TextFrameShape(aPixelCoordinates, cPixelCoordinates, ShapeMovingInteractionKind.MoveVerticallyAndHorizontally, _lineParametersFactory.CreateFromDrawing(uiThreadText), _textParametersFactory.CreateFromDrawing(uiThreadText));
          
          // Corner and center dots get no anchor and move in both directions.
          var aShape = new DotShape(aPixelCoordinates, ShapeMovingInteractionKind.MoveVerticallyAndHorizontally, null);
          // ab and cd lie on vertical edges, so they drag horizontally with a horizontal anchor.
          // bc and ad lie on horizontal edges and drag vertically.
          var abShape = new DotShape(abPixelCoordinates, ShapeMovingInteractionKind.MoveHorizontally, AnchorKind.OnlyHorizontal);
          var bShape = new DotShape(bPixelCoordinates, ShapeMovingInteractionKind.MoveVerticallyAndHorizontally, null);
          var bcShape = new DotShape(bcPixelCoordinates, ShapeMovingInteractionKind.MoveVertically, AnchorKind.OnlyVertical);
          var cShape = new DotShape(cPixelCoordinates, ShapeMovingInteractionKind.MoveVerticallyAndHorizontally, null);
          var cdShape = new DotShape(cdPixelCoordinates, ShapeMovingInteractionKind.MoveHorizontally, AnchorKind.OnlyHorizontal);
          var dShape = new DotShape(dPixelCoordinates, ShapeMovingInteractionKind.MoveVerticallyAndHorizontally, null);
          var adShape = new DotShape(adPixelCoordinates, ShapeMovingInteractionKind.MoveVertically, AnchorKind.OnlyVertical);
          var acShape = new DotShape(acPixelCoordinates, ShapeMovingInteractionKind.MoveVerticallyAndHorizontally, null);

          // The dots are passed in order round the perimeter from a, then the center.
          return new TextRenderingModel(
               uiThreadText.DrawingId,
               framePointShape,
               aShape,
               abShape,
               bShape,
               bcShape,
               cShape,
               cdShape,
               dShape,
               adShape,
               acShape);
     }
}

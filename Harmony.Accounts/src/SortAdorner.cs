using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

/// <summary>
/// "Arrowhead" that appears in column headers that support sorting.
/// </summary>
public sealed class SortAdorner : Adorner
{
    // store the direction of the sort
    private ListSortDirection _direction;

    // static so they are not created on every call to OnRender
    private static Geometry _ascGeometry = Geometry.Parse("M 0 4 L 3.5 0 L 7 4 Z");
    /// <summary>
    /// Both shapes are 7 units wide and 4 tall, and are shared by every adorner instance.
    /// </summary>
    private static Geometry _descGeometry = Geometry.Parse("M 0 0 L 3.5 4 L 7 0 Z");

    /// <summary>
    /// Constructor - call the base class constructor, and set our direction
    /// </summary>
    /// <param name="adornedElement">The UIElement we are adorning</param>
    /// <param name="dir">Specific direction to apply to this "arrowhead"</param>
    public SortAdorner(UIElement adornedElement, ListSortDirection dir) : base(adornedElement)
    {
        // The setter is private, so the direction is fixed for the life of the adorner; a change
        // of sort direction needs a new adorner.
        SetSortDirection(dir);
    }

    /// <summary>
    /// Get the direction of the sort "arrowhead"
    /// </summary>
    public ListSortDirection GetDirection()
    {
        return _direction;
    }

    /// <summary>
    /// The same direction as a property, the form the cloud library page reads.
    /// </summary>
    public ListSortDirection Direction
    {
        get { return _direction; }
    }

    /// <summary>
    /// Set the direction of the sort "arrowhead"
    /// </summary>
    private void SetSortDirection(ListSortDirection direction)
    {
        _direction = direction;
    }

    /// <summary>
    /// Render the adornment using the DrawingContext
    /// </summary>
    /// <param name="drawingContext">Drawing context of the AdornerLayer</param>
    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);

        // Don't render the adornment if the adorned element is not wide enough
        if (AdornedElement.RenderSize.Width < 20)
        {
            return;
        }

        // Place the adornment near the right edge, vertically centred
        TranslateTransform transform = new TranslateTransform(AdornedElement.RenderSize.Width - 15,
            (AdornedElement.RenderSize.Height - 5) / 2);

        // Push the transform so that subsequent rendering is translated 
        drawingContext.PushTransform(transform);

        // Create the geometry used to draw the arrowhead and render.
        Geometry geometry = _ascGeometry;
        if (GetDirection() == ListSortDirection.Descending)
        {
            geometry = _descGeometry;
        }
        // A null pen fills the triangle with no outline.
        drawingContext.DrawGeometry(Brushes.Black, null, geometry);

        // Remove the transform.
        drawingContext.Pop();
    }
}

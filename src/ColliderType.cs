/*
 * Shape of a map object as the tile editor exports it.
 */
public enum ColliderType
{
    Rectangle,
    Ellipse,
    Polygon,
    Polyline
}

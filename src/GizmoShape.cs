/// <summary>
/// The shapes a gizmo can take, set on DrawGizmos when scenes are built.
/// </summary>
public enum GizmoShape
{
    Cube,
    Sphere,
    None
}

/*
 * Draws editor gizmos for an object and sets up its colliders to match the chosen shape. A cube or
 * sphere draws that gizmo and keeps a matching BoxCollider or SphereCollider, while any other
 * shape draws nothing and keeps a BoxCollider. Child mode copies the scale of the scene's DemoCube
 * or DemoSphere template onto this object. Path mode draws a line to the next sibling, so sibling
 * order sets the path order. All of this runs from OnDrawGizmos, so it happens in the editor
 * whenever gizmos are redrawn.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour
{
    public bool isChild, isPath;
    Transform shape_cube, shape_sphere;
    public GizmoShape Shape;
    public bool isCollider;
    public bool isTriggerActive;
    int target_index;
    Transform target;

    void Start()
    {
        
    }
    void OnDrawGizmos()
    {
        // GameObject.Find returns null when no object has that name. Both DemoCube and DemoSphere
        // must therefore exist in the scene, whatever Shape is, or GetComponent throws here.
        shape_cube = GameObject.Find("DemoCube").GetComponent<Transform>();
        shape_sphere = GameObject.Find("DemoSphere").GetComponent<Transform>();
        if (Shape == GizmoShape.Cube)
        {
            GizmoType(shape_cube);
        }
        else if (Shape == GizmoShape.Sphere)
        {
            GizmoType(shape_sphere);
        }
        else
        {
            GizmoType(this.transform);
        }

        if (isPath)
        {
            // For sibling 2 of 5 children, target_index becomes 3 and a line is drawn to child 3.
            // The line is drawn only when target_index is below the parent's child count.
            if (target_index < transform.parent.childCount)
            {
                target_index = this.transform.GetSiblingIndex() + 1;
            }
            else
            {
                target_index = this.transform.GetSiblingIndex();
            }
            if (target_index < transform.parent.childCount)
            {
                target = transform.parent.GetChild(target_index).GetComponent<Transform>();
	            Gizmos.DrawLine(transform.position, target.position);
            }
            
        }
            
    }
    void OnDrawGizmosSelected()
    {
        
    }

    void GizmoType(Transform trans)
    {
        if (Shape == GizmoShape.Cube)
        {
            if (isChild)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawCube(transform.position, trans.localScale);
                // Writing the template's scale back onto this object keeps the red gizmo and any
                // BoxCollider, which is sized in local space, the same size as the template.
                transform.localScale = trans.localScale;
            }
            else
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawCube(transform.position, transform.localScale);
            }

            if (isCollider)
            {
                if (transform.gameObject.GetComponent<BoxCollider>() == null)
                {
                    transform.gameObject.AddComponent<BoxCollider>();
                }
                // DestroyImmediate is used because this runs outside play mode, where Destroy is
                // not allowed. Removing the SphereCollider leaves only one collider type on the
                // object.
                DestroyImmediate(GetComponent<SphereCollider>());
                if(isTriggerActive)
                {
                    if(transform.gameObject.GetComponent<BoxCollider>().isTrigger == false)
                    {
                        transform.gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    }
                }
                else if(transform.gameObject.GetComponent<BoxCollider>().isTrigger == true)
                {
                    transform.gameObject.GetComponent<BoxCollider>().isTrigger = false;
                }

            }
            else
            {
                DestroyImmediate(GetComponent<BoxCollider>());
                DestroyImmediate(GetComponent<SphereCollider>());
            }
        }
        else if (Shape == GizmoShape.Sphere)
        {
            if (isChild)
            {
                Gizmos.color = Color.green;
                // The sphere's radius comes from the x scale alone, so a non-uniform scale still
                // draws a round sphere sized by x.
                Gizmos.DrawSphere(transform.position, trans.localScale.x);
                transform.localScale = trans.localScale;
            }
            else
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(transform.position, transform.localScale.x);
            }

            if (isCollider)
            {
                if (transform.gameObject.GetComponent<SphereCollider>() == null)
                {
                    transform.gameObject.AddComponent<SphereCollider>();   
                }
                // The radius is fixed at 1 in local units, so the collider's world size follows
                // the object's largest scale axis rather than this value.
                transform.gameObject.GetComponent<SphereCollider>().radius = 1;
                DestroyImmediate(GetComponent<BoxCollider>());

                if(isTriggerActive)
                {
                    if(transform.gameObject.GetComponent<SphereCollider>().isTrigger == false)
                    {
                        transform.gameObject.GetComponent<SphereCollider>().isTrigger = true;
                    }
                }
                else if(transform.gameObject.GetComponent<SphereCollider>().isTrigger == true)
                {
                    transform.gameObject.GetComponent<SphereCollider>().isTrigger = false;
                }
            }
            else
            {
                DestroyImmediate(GetComponent<SphereCollider>());
                DestroyImmediate(GetComponent<BoxCollider>());
            }
        }
        else
        {
            // Shapes other than Cube and Sphere draw no gizmo, but they still get a BoxCollider
            // when isCollider is set.
            if (isCollider)
            {
                if (transform.gameObject.GetComponent<BoxCollider>() == null)
                {
                    transform.gameObject.AddComponent<BoxCollider>();
                }
                DestroyImmediate(GetComponent<SphereCollider>());

                if (isTriggerActive)
                {
                    if (transform.gameObject.GetComponent<BoxCollider>().isTrigger == false)
                    {
                        transform.gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    }
                }
                else if (transform.gameObject.GetComponent<BoxCollider>().isTrigger == true)
                {
                    transform.gameObject.GetComponent<BoxCollider>().isTrigger = false;
                }
            }
            else
            {
                DestroyImmediate(GetComponent<BoxCollider>());
                DestroyImmediate(GetComponent<SphereCollider>());
            }
        }
    }

    void Update()
    {
    }
}

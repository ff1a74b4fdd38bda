/*
 * Lets the mouse drag this object across the XY plane and, on release, reparent it to a childless
 * collider tagged Land under the cursor, centred on that collider.
 */
using UnityEngine;

public class DragComp : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnMouseDrag()
    {
        Vector3 position = Input.mousePosition;
        this.transform.position = TranslateScreenToWorld(position);
    }

    private void OnMouseUp()
    {
        Collider2D[] hits
            = Physics2D.OverlapPointAll(TranslateScreenToWorld(Input.mousePosition));

        foreach (var hit in hits)
        {
            // childCount 0 stops a Land cell from taking a second object.
            if (hit.tag == "Land" && hit.transform.childCount == 0)
            {
                this.transform.parent = hit.transform;
                this.transform.localPosition = Vector3.zero;
                this.transform.position = new Vector3(transform.position.x, transform.position.y, -0.1f);
            }
        }
    }

    // 스크린 위치를 월드 방향으로 반환하는 함수
    public static Vector3 TranslateScreenToWorld(Vector3 position)
    {
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(position);
        // Dropping z keeps drag positions and the overlap point on the z = 0 plane.
        return new Vector3(worldPos.x, worldPos.y, 0);
    }
}

/*
 * Shows one TextMeshPro label per finger on screen. Update creates a label for each finger id not
 * yet in finge_dict and destroys it when that touch ends or is canceled. IsTouchOnUI tests a point
 * against a rectangle anchored at this transform.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class button_trigger : MonoBehaviour
{
    public float UI_width;
    public float UI_Height;


    //用于显示当前手指数量
    public GameObject text;
    public Transform text_parent;

    //放置用过的触控点
    public Dictionary<int, GameObject> finge_dict;


    private void Start()
    {
        finge_dict = new Dictionary<int, GameObject>();
    }

    public bool IsTouchOnUI(Vector3 point)
    {
        var b = false;
        var pos = transform.position;
        // Bounds are strict, with position as the lower-left corner. With position (100, 50),
        // width 200 and height 80, point (150, 90) is inside, but (100, 90) on the left edge is
        // not.
        if (point.x < pos.x + UI_width && point.x > pos.x &&
            point.y < pos.y + UI_Height && point.y > pos.y)
        {
            b = true;
        }

        return b;
    }

    private void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (!finge_dict.ContainsKey(Input.GetTouch(i).fingerId))
            {
                var label = Instantiate(text, text_parent).GetComponent<TextMeshProUGUI>();
                label.text = "fingeID=" + Input.GetTouch(i).fingerId.ToString() + ",TouchNumb=" + i.ToString();
                //本轮没被记录、新开的手指

                finge_dict.Add(Input.GetTouch(i).fingerId, label.gameObject);
            }
        }

        // A touch in the Ended or Canceled phase is still listed this frame, which is the one
        // chance to drop its label.
        for (int u = 0; u < Input.touchCount; u++)
        {
            if (Input.GetTouch(u).phase == TouchPhase.Ended || Input.GetTouch(u).phase == TouchPhase.Canceled)
            {
                var fingerId = Input.GetTouch(u).fingerId;
                if (finge_dict.TryGetValue(fingerId, out var info))
                {
                    Destroy(info);
                    finge_dict.Remove(fingerId);
                }
            }
        }
    }


    public void updata_touch_info()
    {
        var infos = new List<TextMeshProUGUI>();
        text_parent.GetComponentsInChildren(infos);
        for (int i = 0; i < infos.Count; i++)
        {
            // Labels are paired with touches by order, not by finger id. GetTouch needs i below
            // Input.touchCount, so there must be no more labels than touches.
            infos[i].text = "fingeID=" + Input.GetTouch(i).fingerId.ToString() + ",TouchNumb=" + i.ToString();
        }
    }
}

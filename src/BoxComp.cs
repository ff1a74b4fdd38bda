/*
 * Clicking this object toggles a child named "Wallnut": it spawns one at the local origin when
 * there are no children and destroys it otherwise.
 */
using UnityEngine;

public class BoxComp : MonoBehaviour {
    
    public GameObject WallnutPrefab;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    void OnMouseDown()
    {
        if (transform.childCount == 0)
        {
            GameObject go = Instantiate(WallnutPrefab);

            go.transform.parent = this.transform;
            go.transform.localPosition = Vector3.zero;
            go.name = "Wallnut";
        }

        else
        {
            // If the first child has any other name, clicks do nothing.
            if (transform.GetChild(0).name == ("Wallnut"))
            {
                Destroy(transform.Find("Wallnut").gameObject);
            }
        }



    }
    
}

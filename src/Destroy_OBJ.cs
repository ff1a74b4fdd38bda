/*
 * Component with one public method that deactivates its own GameObject.
 */
using UnityEngine;

public class Destroy_OBJ : MonoBehaviour
{
    public void hide_Self()
    {
        gameObject.SetActive(false);
    }
}

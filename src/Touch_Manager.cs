/*
 * Makes a touch button react to fingers on screen. While any touch is down inside an area around
 * this object, the Basck object is shown and the image turns opaque. When touches exist but none
 * is inside, Basck is hidden and the image fades to alpha 0.08.
 */
using UnityEngine;
using UnityEngine.UI;

public class Touch_Manager : MonoBehaviour
{
  public GameObject Basck;
  public Image btn_img;
  public Color alph;
  private Vector3 init_point;
  private Vector3 Btn_size;
  void Start()
  {
    init_point = transform.position;
    // The check below uses plus or minus the full size, so the active area is twice the button's
    // size. For example, width 100 at x 500 covers 400 to 600.
    Btn_size.x = GetComponent<RectTransform>().sizeDelta.x;
    Btn_size.y = GetComponent<RectTransform>().sizeDelta.y;
    btn_img = GetComponent<Image>();
    alph = new Color(1, 1, 1, 0.08f);
    Basck.SetActive(false);
    btn_img.color = alph;
  }
  public void Show_btn()
  {
    Basck.SetActive(true);
    btn_img.color = Color.white;
  }
  public void Hide_Btn()
  {
    btn_img.color = alph;
    Basck.SetActive(false);
  }
  // Update is called once per frame
  void Update()
  {
    // With no touches, nothing changes, so the state left by the last touched frame stays.
    if (Input.touchCount >= 1)
    {
      for (int i = 0; i < Input.touchCount; i++)
      {
        if (Input.GetTouch(i).phase == TouchPhase.Began || Input.GetTouch(i).phase == TouchPhase.Moved || Input.GetTouch(i).phase == TouchPhase.Stationary)
        {
          // Touch positions are screen pixels and are compared directly with transform.position.
          if (Input.GetTouch(i).position.x < transform.position.x + Btn_size.x && Input.GetTouch(i).position.x > transform.position.x - Btn_size.x && Input.GetTouch(i).position.y < transform.position.y + Btn_size.y && Input.GetTouch(i).position.y > transform.position.y - Btn_size.y)
          {
            Show_btn();
            return;
          }
        }
      }
      Hide_Btn();
    }
  }
}

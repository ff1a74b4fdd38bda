/*
 * Rebinds one binding of one input action through Control_Mgr. The text shows the current key
 * name, changes to a prompt while waiting for input, and is refreshed by the callback once
 * Control_Mgr finishes the rebind.
 */
using Game.Control;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Rebind_Btn : MonoBehaviour
{
  [SerializeField]
  private string rebindActionName;

  [SerializeField]
  private int rebindActionIndex;

  [SerializeField]
  private TMP_Text text_Show;
  /// <summary>
  /// Set in Awake only when a Button is on the same object; OnEnable and OnDisable use it.
  /// </summary>
  Button btn_Rebind; 
  private void Awake()
  {
    if (TryGetComponent<Button>(out var btn))
    {
      btn_Rebind = btn;
    }
  }
  // Start is called before the first frame update
  void Start()
  {
    if (text_Show)
    {
      text_Show.text = Singleton_Mono<Control_Mgr>.Singleton?.Get_Bind_Action_Name(rebindActionName, rebindActionIndex);
    }

  }
  private void OnEnable()
  {    
    btn_Rebind.onClick.AddListener(ReBind);
  }
  private void OnDisable()
  {
    btn_Rebind.onClick.RemoveListener(ReBind);
  }
  private void ReBind()
  {
    text_Show.text = "输入新按键";
    // The prompt stays until Control_Mgr invokes the callback, which re-reads the binding name.
    Singleton_Mono<Control_Mgr>.Singleton?.Re_Bind_Action(rebindActionName, rebindActionIndex, () => {  text_Show.text = Singleton_Mono<Control_Mgr>.Singleton?.Get_Bind_Action_Name(rebindActionName, rebindActionIndex);});
  }
}

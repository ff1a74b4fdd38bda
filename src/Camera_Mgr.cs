/*
 * Singleton that drives the Cinemachine camera. target_List is the working list of follow targets,
 * and Reset_Target copies it into the target group after every change. On Awake and on each
 * Game_Start event, the first Camera_Taget in the scene is added. It also sets the cursor state,
 * fires an impulse shake with an optional direction, and changes a target's weight for two seconds
 * before restoring it.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Camera_Mgr :Singleton_Mono<Camera_Mgr>
{
  /// <summary>
  /// x becomes the weight and y the radius of every target made by New_Target.
  /// </summary>
  [SerializeField]
  Vector2Int target_Value = new Vector2Int(1, 1);
  [SerializeField]
  CinemachineImpulseSource cameraShake;
  [SerializeField]
  CinemachineTargetGroup cinemachineTargetGroup;
  [SerializeField]
  CinemachineVirtualCameraBase cameraBase;
  public  CinemachineVirtualCameraBase Camera { get { return cameraBase; }}
  public CinemachineInputProvider cameraInput;
  [SerializeField]
  List<CinemachineTargetGroup.Target> target_List = new();
  public GameObject Camera_obj;
  [SerializeField]
  bool cusorLock;
  [SerializeField]
  bool cusorShow;
  [Event_Enum]
  public enum E_Event_Name_Camera
  {
    Camera_Target_Add,
    Camera_Target_Remove,
    Camera_Target_Reset,
    Camera_Fllow_Set,
    Camera_Shake,
  }
  protected override void On_Awake()
  {
    // Removing before adding keeps the handler from being registered twice.
    Event_Module.Del(E_Event_Name.Game_Start.ToString(), On_Game_Start);
    Event_Module.Add(E_Event_Name.Game_Start.ToString(), On_Game_Start);
    // The input provider is taken only from the same object as the first FreeLook found in the
    // children.
    cameraBase = GetComponentInChildren<CinemachineFreeLook>();
    if (cameraBase!= null && cameraBase.TryGetComponent<CinemachineInputProvider>(out var input))
    {
      cameraInput = input;
    }
    Set_Cursor(cusorLock, cusorShow);
    // Called directly as well, so a target already in the scene is added without waiting for the
    // event.
    On_Game_Start();
  }
  private void On_Game_Start()
  {
    var cameratarget = FindFirstObjectByType<Camera_Taget>();
    if (cameratarget != null) 
    {
      Add_Target(New_Target(cameratarget.transform));
    }
  }
  private void On_Camera_Fllow_Set()
  {

  }
  public void Set_Cursor(bool locked, bool show)
  {
    cusorLock = locked;
    cusorShow = show;
    Cursor.lockState = cusorLock ? CursorLockMode.Locked : CursorLockMode.None;
    Cursor.visible = cusorShow;
  }
  public void Add_Target(CinemachineTargetGroup.Target target)
  {
    // Target is a struct, so Contains compares its fields. The same transform with a different
    // weight or radius counts as a new entry.
    if (!target_List.Contains(target))
    {
      target_List.Add(target);
      Reset_Target();
    }
  }
  public CinemachineTargetGroup.Target New_Target(Transform target)
  {
    return new CinemachineTargetGroup.Target
    {
      target = target,
      weight = target_Value.x,
      radius = target_Value.y,
    };
  }
  private void Reset_Target()
  {
    // The array is a copy of target_List. Weights written straight into m_Targets by the weight
    // methods are overwritten by the next reset.
    cinemachineTargetGroup.m_Targets = target_List.ToArray();
  }
  public void Clear_Target()
  {
    target_List.Clear();
    Reset_Target();
  }
  public void Find_Target()
  {
    // Rebuilds the group from every Camera_Taget in the scene.
    target_List.Clear();
    Reset_Target();
    foreach (var target in FindObjectsOfType<Camera_Taget>())
    {
      Add_Target(New_Target(target.transform));
    }
  }
  public void Set_Target_Weight(Transform member, float weight)
  {
    // member must already be in the group, because FindMember gives no usable index otherwise.
    cinemachineTargetGroup.m_Targets[cinemachineTargetGroup.FindMember(member)].weight = weight;
  }
  // The weight before a timed change and the coroutine that puts it back, by transform.
  Dictionary<Transform, (float weight, Coroutine back)> weight_Back = new();
  public void Set_Target_Weight_Duration(Transform member, float weight)
  {
    // ref writes straight into the group's array. The old weight is put back by the coroutine
    // after 2 s; a call before that replaces the pending coroutine and keeps the old weight.
    ref var target = ref cinemachineTargetGroup.m_Targets[cinemachineTargetGroup.FindMember(member)];
    float weight_Pre = target.weight;
    if (weight_Back.TryGetValue(member, out var back)) { StopCoroutine(back.back); weight_Pre = back.weight; }
    target.weight = weight;
    weight_Back[member] = (weight_Pre, StartCoroutine(IE_Set_Target_Weight(member, weight_Pre)));
  }
  /// <summary>
  /// WaitForSeconds uses scaled time, so at timeScale 2 the weight returns after 1 real second.
  /// </summary>
  IEnumerator IE_Set_Target_Weight(Transform member, float weight)
  {
    yield return new WaitForSeconds(2f);
    Set_Target_Weight(member, weight);
    weight_Back.Remove(member);
  }
  public void Set_Shake(Vector3 dir = default)
  {
    // The impulse direction is set only for this shake and the default is restored right after.
    var velocity_Default = cameraShake.m_DefaultVelocity;
    if (dir != Vector3.zero)
    {
      cameraShake.m_DefaultVelocity = dir;
    }
    cameraShake.GenerateImpulse();
    cameraShake.m_DefaultVelocity = velocity_Default;
  }
  public void Switch_LookAt(Transform from_Target, Transform to_Target, bool IsSmooth)
  {
    // One frame's step: call it every frame. The weights move by deltaTime, clamped to 0–1, so
    // going from 1 to 0 takes about a second. Both transforms must already be group members. When
    // IsSmooth is false, nothing happens.
    if (IsSmooth)
    {
      cinemachineTargetGroup.m_Targets[cinemachineTargetGroup.FindMember(from_Target)].weight = Mathf.Clamp(cinemachineTargetGroup.m_Targets[cinemachineTargetGroup.FindMember(from_Target)].weight - Time.deltaTime , 0, 1);
      cinemachineTargetGroup.m_Targets[cinemachineTargetGroup.FindMember(to_Target)].weight = Mathf.Clamp(cinemachineTargetGroup.m_Targets[cinemachineTargetGroup.FindMember(to_Target)].weight + Time.deltaTime, 0, 1);
    }
  }
  IEnumerator switch_lookat(Transform from_Target, Transform to_Target)
  {
    // Runs until about one second of deltaTime has passed, moving both weights each frame.
    float i = 0f;
    while (i < 1)
    {
      yield return null;
      cinemachineTargetGroup.m_Targets[cinemachineTargetGroup.FindMember(to_Target)].weight = Mathf.Clamp(cinemachineTargetGroup.m_Targets[cinemachineTargetGroup.FindMember(to_Target)].weight + Time.deltaTime, 0, 1);
      cinemachineTargetGroup.m_Targets[cinemachineTargetGroup.FindMember(from_Target)].weight = Mathf.Clamp(cinemachineTargetGroup.m_Targets[cinemachineTargetGroup.FindMember(from_Target)].weight - Time.deltaTime, 0, 1);
      i += Time.deltaTime;
    }
  }
}

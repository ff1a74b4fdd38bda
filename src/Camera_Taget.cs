/*
 * Marker component that Camera_Mgr searches for to find camera targets.
 */
using Cinemachine;
using UnityEngine;

public class Camera_Taget : MonoBehaviour
{
  
}

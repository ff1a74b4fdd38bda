/*
 * Component with no members, so it adds no behaviour.
 */
using UnityEngine;

public class Transform_Tool : MonoBehaviour
{
    
}

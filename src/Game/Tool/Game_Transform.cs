/*
 * Transform_Random keeps one random child out of several, offsets it along pos, and adds a random
 * rotation at Start. Transform_Rotation rotates its object every fixed step and can move a given
 * object to pos.
 */
using Game.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Tool
{
    //- Defines Tag = 随机位移
    /// <summary>
    /// 随机位移 - 首次加载时
    /// </summary>
    public class Transform_Random : MonoBehaviour
    {
        [SerializeField] private float pos_Mult = 0.01f;
        [SerializeField] private Vector3 pos = new Vector3(0, -1, 0);
        [SerializeField] private FloatRange rote_Mult = new FloatRange(-45, 45);
        [SerializeField] private Vector3 rote = new Vector3(0, 0, 1);
        [SerializeField] private List<Transform> models = new List<Transform>();

        private void Awake()
        {
            models = Utilities.Get_Childrens_Component<Transform>(gameObject, false, false).ToList();

            // With one child or none, nothing is destroyed or moved.
            if (models.Count > 1)
            {
                // The integer Range excludes its upper bound, so sel is a valid child index.
                int sel = UnityEngine.Random.Range(0, models.Count);
                for (int i = 0; i < models.Count; i++)
                {
                    if (i != sel)
                        Destroy(models[i].gameObject);
                    else
                        models[i].localPosition = pos * pos_Mult * UnityEngine.Random.Range(0f, models.Count);
                }
            }
        }
        private void Start()
        {
            // Adds the rote axis scaled by rote_Mult.Random to the current angles; by default that
            // turns the object around z.
            transform.localEulerAngles += rote * rote_Mult.Random;
        }

        private void Set_Pos()
        {
            Transform[] chs = Utilities.Get_Childrens_Component<Transform>(gameObject, false, false);

            if (chs.Length == 0) return;

            int index = UnityEngine.Random.Range(0, chs.Length);

            for (int i = 0; i < chs.Length; i++)
            {
                // Children are spaced by index; with the defaults, child 2 sits at y = -0.02.
                chs[i].localPosition = pos * pos_Mult * i;
            }
        }
    }
    /// <summary>
    /// 旋转 - 任何时候
    /// </summary>
    public class Transform_Rotation : MonoBehaviour
    {
        [SerializeField] private Vector3 pos;
        [SerializeField] private float rotate_Speed;
        public float Scale_range;

        private void FixedUpdate()
        {
            // Turns by rotate_Speed degrees around the pos axis in local space on each fixed step,
            // so the speed depends on the fixed timestep.
            transform.Rotate(pos, rotate_Speed);
        }
        public void Set_GameObject_Pos(GameObject gameObject)
        {
            // Moves the given object to pos in world space.
            gameObject.transform.position = pos;
        }
        public void Destroy_GameObject_All_Children(GameObject parent)
        {
            if (parent != null)
                Utilities.Get_Childrens_Component<Transform>(parent, true, false);
        }
    }


}

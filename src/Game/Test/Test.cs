/*
 * A MonoBehaviour whose private TEST method invokes a serialized UnityEvent. Plain serializable
 * classes hold a list of entries with name, chance, count and rate, and a name array.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.Test
{

    public class Test : MonoBehaviour
    {
        [SerializeField] UnityEvent aa;

        void TEST()
        {
            aa?.Invoke();
        }
    }


    #region Test_1-数据
    [System.Serializable]
    public class Test_List_Data
    {
        public System.Collections.Generic.List<Test_Data> data;
    }

    [System.Serializable]
    public class Test_Data
    {
        public string name;
        public float chance;
        public int count;
        public float rate;

    }

    [System.Serializable]
    public class Test_Data_1
    {
        public string[] name;
    }
    #endregion Test_1-数据
}

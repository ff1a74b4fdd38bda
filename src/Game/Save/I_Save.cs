/*
 * Save and load contract; the default Add_Save_Data registers the implementer with Save_Module.
 */
using UnityEngine;

namespace Game.Save
{
    public interface I_Save
    {
        public void Save();
        public void Load();


        public void Add_Save_Data()
        {
            Save_Module.Add_Save(this);
        }
    }
}

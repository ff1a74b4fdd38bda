/*
 * Spawns a health bar prefab at Start and parents it under the given transform or the owner. It
 * redraws the bar whenever the I_Health component on this object reports a change. Without that
 * component the spawned bar is destroyed.
 */
using Game;
using UnityEngine;
namespace Game.Health
{
    public class Health_UI : MonoBehaviour
    {
        [SerializeField] private Health_UI_Bar health_Bar;
        [SerializeField] private Health_Base health;
        [SerializeField] private Transform parent;
        private void Start()
        {
            // The bar is instantiated before the I_Health check; a failed check destroys it again.
            health_Bar = Instantiate(Res_Module.Load<Health_UI_Bar>(Game.UI.UI_Module.path_UI_GamePlay + "Health_UI_Bar", true));

            if (health_Bar != null && TryGetComponent<I_Health>(out var health_Base))
            {
                // Removing the listener first keeps it from being registered twice.
                health_Base.Health.onHealthChange.RemoveListener(Set_Health_Bar);
                health_Base.Health.onHealthChange.AddListener(Set_Health_Bar);
                this.health = health_Base.Health;
                // A serialized parent wins; otherwise the bar goes under the owner's transform.
                parent = parent != null ? parent : health_Base != null ? health_Base.Owner.transform : null;
                health_Bar.transform.SetParent(parent);
                health_Bar.transform.localPosition = new Vector3(0, 0, 0);
            }
            else if (health_Bar != null) Destroy(health_Bar.gameObject);
        }
        void Set_Health_Bar(float value)
        {
            // The changed amount is ignored; the bar shows the current fraction of maximum.
            health_Bar.Set_Bar(health.Get_Health_Per());
        }
    }
}

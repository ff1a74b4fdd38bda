/*
 * Tweens an image's fill amount toward a clamped target over fill_duration and sets the image's
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;
using PrimeTween;

namespace Game.Health
{
    public class Health_UI_Bar : MonoBehaviour
    {
		[SerializeField] private Image fill;
        [SerializeField] private float fill_duration = 0.5f;
        [SerializeField] private Color color = Color.green;

		public void Set_Bar(float fill)
		{
            fill = Mathf.Clamp01(fill);
            // Each tween starts from the current fill, so a new call picks up from wherever the
            // previous tween reached.
            Tween.Custom(this.fill.fillAmount, fill, fill_duration, value => this.fill.fillAmount = value);
        }
        public void Set_Bar_Color(Color color)
        {
            fill.color = color;
        }

	}
}

/*
 * Sets a mask sprite on the SpriteMask that sits beside a SpriteRenderer. Either reference is
 * taken from the same GameObject when it is not set in the inspector.
 */
using UnityEngine;

namespace Game.Character
{
    public class Sprite_Flash : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer sprite;
        [SerializeField] private SpriteMask mask;
        public Color color; //混染模式



        private void Awake()
        {
            if (sprite == null && TryGetComponent(out SpriteRenderer spriteRenderer))
            {
                sprite = spriteRenderer;
            }

            if (mask == null && TryGetComponent(out SpriteMask spriteMask))
            {
                this.mask = spriteMask;
            }
        }

        public void Flash(Sprite mask_Sprite)
        {
            // Calling Awake here fills the references even if Flash runs before Unity has called
            // Awake.
            Awake();
            if (mask_Sprite != null && sprite != null && mask != null)
            {
                mask.sprite = mask_Sprite;
            }
        }
    }
}

/*
 * Hides the name box sprite whenever the name text is empty and shows it otherwise, checking after
 * each frame's updates.
 */
using UnityEngine;
using Utage;

namespace App.Widget.Adv
{
    public class NameBox : MonoBehaviour 
    {
        public TextArea2D nameText;
        private SpriteRenderer spriteRenderer;

        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        void LateUpdate()
        {
            // Nothing happens if the object has no SpriteRenderer. enabled is assigned only when
            // its value actually changes.
            if(spriteRenderer != null)
            {
                if(nameText.text == string.Empty)
                {
                    if(spriteRenderer.enabled)
                    {
                        spriteRenderer.enabled = false;
                    }
                }
                else
                {
                    if(!spriteRenderer.enabled)
                    {
                        spriteRenderer.enabled = true;
                    }
                }
            }
        }
    }
}

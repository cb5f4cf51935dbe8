using UnityEngine;

namespace NGUIEx
{
    public class UIDynamicFontProblemFix : MonoBehaviour
    {
        public Font font;
        public TextAsset text;
        public int fontSize = 24;

        public FontStyle fontStyle;

        /// <summary>
        /// Static flag shared by all instances, so the glyph request below runs only once until
        /// something resets it.
        /// </summary>
        public static bool isFixed = false;

        static UIDynamicFontProblemFix inst;

        static UIDynamicFontProblemFix Inst
        {
            get
            {
                // Creates a new GameObject carrying this component when no instance is registered
                // yet.
                if (inst == null)
                {
                    GameObject go = new GameObject(typeof(UIDynamicFontProblemFix).Name);
                    inst = go.AddComponent<UIDynamicFontProblemFix>();
                }

                return inst;
            }
        }

        void Awake()
        {
            if (inst == null)
            {
                inst = this;
            }

            // A second copy of this component removes its whole GameObject, keeping one registered
            // instance.
            if (inst != null && inst != this)
            {
                Destroy(gameObject);
                return;
            }
            DynamicFontProblemFix(font);
        }

        public static void DynamicFontProblemFix(Font dynamicFont)
        {
            if (!isFixed)
            {
                Debug.Log("DynamicFontProblemFix");
                // Rasterizes every character of the text asset into the dynamic font's texture at
                // the configured size and style.
                dynamicFont.RequestCharactersInTexture(Inst.text.text, Inst.fontSize, Inst.fontStyle);
                isFixed = true;
            }
        }
    }
}

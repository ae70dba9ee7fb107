/*
 * Shows a buff's icon and stock count, and moves its animated part under a parent the slot
 * supplies.
 */
using UnityEngine;


    public class BaseBuffSlotContent : MonoBehaviour
    {
        public Transform animatedContent;
        public tk2dSprite icon;
        public UILabel countLabel;
        public GameObject countBack;
        public Color backColor;

        public BuffSlotContentFX fxManager;

        public virtual void Init(Consumable data, Transform animContentParent, BuffSlot.E_State a_state)
        {
            CollectionManager.DrawImage(icon, data.name, null, false);
            animatedContent.parent = animContentParent;
        }

        public void UpdateBuffCount(int value)
        {
            bool active = value > 0;
            countLabel.gameObject.SetActive(active);
            countBack.SetActive(active);

            if (active)
            {
                // A count of 3 shows as "x3"; zero or negative counts hide the label and its
                // background.
                countLabel.text = "x" + value;
            }
        }
    }

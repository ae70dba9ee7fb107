/*
 * Fills a row of small stat views, each with an icon and a signed value, from a buff's stat
 * strings and duration. UpdateParams walks the first four stat entries in order, and each entry's
 * index picks its icon type. It places each accepted entry in the next free view, adds a clock
 * view when there is a duration, and hides the views left over. setData scales each icon to fit
 * IconScale and formats the text.
 */
using System.Collections.Generic;

using UnityEngine;



    public class BuffParameter : MonoBehaviour
    {
        /// <summary>
        /// Indexed by the EIconType values, so the order here must match the enum's order.
        /// </summary>
        private static readonly string[] ICON_NAMES = {"liter-K_phone", "liter-I_phone", "liter-C_phone", "icon_lightning", "JobClock"};

        public enum EIconType
        {
            Strength,
            Intellect,
            Style,
            Energy,
            Clock
        }

        public EIconType IconType;
        public string Value;
        public float IconScale;
        public UISprite Icon;
        public UILabel ValueLabel;

        /// <summary>
        /// Example with onlyPositive false, stats {"5","x2","3","-1"} and duration 0: the views
        /// read "+5", "x2", "+3" and "-1", and any further views are hidden. Filling stops early
        /// once the views run out.
        /// </summary>
        public static void UpdateParams(IList<BuffParameter> views, string[] stats, int timeDuration, bool onlyPositive = false)
        {
            if (onlyPositive)
            {
                stats = RemoveNegativeStats(stats);
            }
            int index = 0;
            for (int i = 0; i < 4 && i < stats.Length; i++)
            {
                if (views.Count <= index)
                {
                    break;
                }

				// Entries rejected by StringUtils.IsEmptyOrZero take no view, so later stats move
				// up.
				if (StringUtils.IsEmptyOrZero(stats[i]))
					continue;
				
                // The stat index becomes the icon type, so entries 0 to 3 map to Strength,
                // Intellect, Style and Energy.
                var iconType = (EIconType) i;
                SaveSetData(views, ref index, iconType, stats[i]);
            }
            if (timeDuration > 0)
            {
                SaveSetData(views, ref index, EIconType.Clock, timeDuration.ToString());
            }
            for (int i = index; i < views.Count; i++)
            {
                views[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Writes into the view at index and advances it. It does nothing once index reaches the
        /// view count.
        /// </summary>
        private static void SaveSetData(IList<BuffParameter> views, ref int index, EIconType iconType, string value)
        {
            if (views.Count <= index)
            {
                return;
            }
            views[index].setData(iconType, value);
            index++;
        }

        /// <summary>
        /// Returns a new array with each entry that starts with '-' replaced by an empty string;
        /// the input array is not changed.
        /// </summary>
        private static string[] RemoveNegativeStats(string[] stats)
        {
            var res = new string[stats.Length];
            for (int i = 0; i < stats.Length; i++)
            {
                if (IsNegativeStat(stats[i]))
                {
                    res[i] = string.Empty;
                }
                else
                {
                    res[i] = stats[i];
                }
            }
            return res;
        }

        private static bool IsNegativeStat(string stat)
        {
            return !string.IsNullOrEmpty(stat) && stat[0] == '-';
        }

        public void UpdateAsEnergy(string[] stats)
        {
            // Reads the fourth stat entry, so stats must hold at least four entries.
            setData(EIconType.Energy, stats[3]);
        }

        public void AssignIconAsLabelAnchor()
        {
            ValueLabel.SetAnchor(Icon.gameObject, 0,
                Mathf.RoundToInt(Icon.transform.localPosition.y - ValueLabel.height + Icon.height / 2),
                ValueLabel.width,
                Mathf.RoundToInt(
                    ValueLabel.transform.localPosition.y - ValueLabel.height / 2 -
                    Icon.transform.localPosition.y + Icon.height / 2));
        }

        /// <summary>
        /// The icon is first made pixel-perfect, then scaled so its longer side equals IconScale.
        /// Example: 80x60 with IconScale 40 gives a scale of 0.5, so the icon becomes 40x30.
        /// </summary>
        private void setData(EIconType iconType, string value)
        {
            IconType = iconType;
            Value = value;

            Icon.spriteName = ICON_NAMES[(int)IconType];

            Icon.MakePixelPerfect();
            float width = Icon.width;
            float height = Icon.height;

            float scale = IconScale / Mathf.Max(width, height);

            Icon.width = Mathf.RoundToInt(width * scale);
            Icon.height = Mathf.RoundToInt(height * scale);

            // The empty check makes sure Value[0] below has a character to read.
            if (Value.Length == 0)
            {
                Value = "0";
            }

            string valueStr = Value;
            // Non-clock values keep a leading '-' or 'x' and otherwise gain a '+'. Clock values
            // get the localized short-hour suffix instead.
            if (IconType != EIconType.Clock)
            {
                if (IsNegativeStat(Value))
                {
                    valueStr = Value;
                }
                else if (Value[0] == 'x')
                {
                    valueStr = Value;
                }
                else
                {
                    valueStr = "+" + Value;
                }
            }
            else
            {
                valueStr = valueStr + Singleton<FCLocalization>.instance.GetStr("ET_HOUR_SHORT");
            }

            ValueLabel.text = valueStr;
        }
    }

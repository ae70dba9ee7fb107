/*
 * Extends the basic slot content with a colored header and a row of stat views. The header type
 * comes from the first of the first three stats that starts with a positive digit. One view is
 * kept per stat, plus one for a duration, and the views are filled by BuffParameter.UpdateParams.
 */
using UnityEngine;

    public class BuffSlotContent : BaseBuffSlotContent
    {
        public const int MAX_PARAMS_COUNT = 3;

        public BuffParameter parameterPrefab;

        public UIGrid paramsHolder;

        public UISprite backHeader;

        private System.Collections.Generic.List<BuffParameter> m_Params;

        public StatType.EMain type { get; private set; }

        /// <summary>
        /// Only a first character from '1' to '9' counts, so "0", "-2" or "x2" are passed over.
        /// Example: stats {"-2","5",...} give the value cast from index 1. With no match, the
        /// result is Strength.
        /// </summary>
        private static StatType.EMain DetermineType(Consumable data)
        {
            for (int i = 0; i < 3; i++)
            {
                if (data.stats[i][0] > '0' && data.stats[i][0] <= '9')
                {
                    return (StatType.EMain) i;
                }
            }
            return StatType.EMain.Strength;
        }

        private void Awake ()
        {
            m_Params = new System.Collections.Generic.List<BuffParameter>();
        }

        public override void Init(Consumable data, Transform animContentParent, BuffSlot.E_State a_state)
        {
            base.Init(data, animContentParent, a_state);
            
            type = DetermineType(data);
            backHeader.color = StatType.GetHeader(type);
            
            updateParameters(data);
        }

        /// <summary>
        /// The views only grow, never shrink. Example: two stats plus a duration need three views.
        /// Views beyond what UpdateParams fills are hidden by it, not destroyed.
        /// </summary>
        private void updateParameters(Consumable data)
        {
            int paramsCount = data.GetStatsCount();
            if (data.duration > 0)
            {
                paramsCount++;
            }


            while (paramsCount > m_Params.Count)
            {
                var parameter = GameObjectUtils.AddChild<BuffParameter>(paramsHolder.gameObject, parameterPrefab, true, false);
                m_Params.Add(parameter);
            }

            BuffParameter.UpdateParams(m_Params, data.stats, data.duration);

            paramsHolder.Reposition();
        }
    }

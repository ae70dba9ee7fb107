/*
 * Describes the fortune-wheel window for the window manager. The window is single and not urgent,
 * and it equals another request only when that request is also a WheelWindowInfo with the same
 * daily-bonus flag.
 */
using UnityEngine;

namespace winSystem {
    public class WheelWindowInfo : BaseWindowInfo {
        override public BaseWindow.EType windowType { get { return BaseWindow.EType.WheelOfFortune; } }
        public bool isDailyBonus { get; private set; }
        public WheelWindowInfo(bool dailyBonus) {
            isDailyBonus = dailyBonus;
        }
        override protected bool isSingle { get { return true; } }
        override public bool isUrgent { get { return false; } }
        override protected bool isEqual(BaseWindowInfo info) {
            var w = info as WheelWindowInfo;
            if (w == null) return false;
            return isDailyBonus == w.isDailyBonus;
        }
    }
}

/*
 * Describes a request for the special offer window: it names that window type and reports itself
 * as single and as not urgent.
 */
using UnityEngine;
using winSystem;

namespace CalendarEvent {
    public class SpecialOfferWindowInfo : BaseWindowInfo {

        public override BaseWindow.EType windowType { get { return BaseWindow.EType.SpecialOfferWindow; } }

        protected override bool isSingle { get { return true; } }
        public override bool isUrgent { get { return false; } }        
    }
}

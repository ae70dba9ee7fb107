/*
 * Tab that passes all of its slot work to one BaseBuffSlotContainer. It takes its empty label,
 * button label and button action from that container, and forwards activation to it as well. The
 * container is initialized on the tab's first activation through init.
 */
using System;



    public class BuffSlotTab : BaseBuffTab
    {

        public BaseBuffSlotContainer slotContainer;

        public override string emptyTabLabel
        {
            get
            {
                return slotContainer.emptyTabLabel;
            }
        }

        protected override string storageButtonLabelKey
        {
            get
            {
                return slotContainer.storageButtonLabelKey;
            }
        }

        protected override Action storageButtonAction
        {
            get
            {
                return slotContainer.storageButtonAction;
            }
        }

        public override void UpdateSlots(bool refill)
        {
            slotContainer.UpdateSlots(refill);  
        }

        public override bool HasItemsToShow(bool isShop)
        {
            return slotContainer.HasItemsToShow(isShop);
        }

        public override bool IsEmpty()
        {
            return slotContainer.IsEmpty();
        }

        protected override void init(StorageWindowPresenter presenter, IBuffAction buffActionHandler)
        {
            base.init(presenter, buffActionHandler);
            // The container runs in shop mode when the presenter is not the storage view, so
            // isStorage false means canBuy true.
            slotContainer.Init(!mPresenter.isStorage, mPresenter.canOpenShow, buffActionHandler);
        }

        protected override void onActivate()
        {
            base.onActivate();
            slotContainer.OnActivate();
        }

        protected override void onDeactivate()
        {
            base.onDeactivate();
            slotContainer.OnDeactivate();
        }
    }

/*
 * Base for a storage-window tab that shows or hides its own GameObject together with extra
 * objects. Activate runs init only on the first activation, then lets the tab set the presenter's
 * button label and action, and then refreshes its slots. Deactivate hides everything and calls the
 * subclass hook. onActivate uses mPresenter, so init must have run before it, and Activate keeps
 * that order.
 */
using System;
using UnityEngine;


    public abstract class BaseBuffTab : MonoBehaviour
    {
        public GameObject[] objectsToActivate;
        protected StorageWindowPresenter mPresenter;

        /// <summary>
        /// Cleared on the first Activate, so init runs only once per tab instance.
        /// </summary>
        private bool m_FirstTime = true;

        protected abstract string storageButtonLabelKey { get; }
        protected abstract Action storageButtonAction { get; }

        public virtual string emptyTabLabel
        {
            get
            {
                return "ET_EMPTY_STORAGE";
            }
        }

        public virtual bool onlyStorageTabLabel
        {
            get
            {
                return true;
            }
        }

        public abstract void UpdateSlots(bool refill = false);

        public abstract bool HasItemsToShow(bool isShop);
        public abstract bool IsEmpty();

        protected virtual void init(StorageWindowPresenter presenter, IBuffAction buffActionHandler)
        {
            mPresenter = presenter;
        }

        protected virtual void onActivate()
        {
            mPresenter.SetButtonLabel(storageButtonLabelKey);
            mPresenter.SetButtonAction(storageButtonAction);
        }

        protected virtual void onDeactivate()
        {
        }

        /// <summary>
        /// The presenter and handler given on later calls are ignored, because only the first call
        /// reaches init.
        /// </summary>
        public void Activate(StorageWindowPresenter presenter, IBuffAction buffActionHandler)
        {
            setAllActive(true);
            if (m_FirstTime)
            {
                m_FirstTime = false;
                init(presenter, buffActionHandler);
            }
            onActivate();
            UpdateSlots();
        }

        public void Deactivate()
        {
            setAllActive(false);
            onDeactivate();
        }

        private void setAllActive(bool value)
        {
            gameObject.SetActive(value);
            // Null entries in the array are skipped.
            foreach (var go in objectsToActivate)
            {
                if (go != null)
                {
                    go.SetActive(value);
                }
            }
        }

        private void OnDestroy()
        {
            Clear();
        }

        protected virtual void Clear()
        {
        }
    }

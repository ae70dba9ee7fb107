/*
 * Base for top-panel resource entries. It owns the resource views, registers them with the
 * change-animation manager while enabled and resyncs them when the user's resources change. Start
 * creates the views, registers them, subscribes to resource changes, syncs once and calls Init.
 * Disabling unregisters the views. Destroying also clears them, unsubscribes and calls Clear. New
 * users get the entry deactivated in Start. Because mStarted then stays false, later enable and
 * destroy handling is skipped.
 */
using UnityEngine;

public abstract class TopPanelResourceComponent : TopPanelComponent
{
    public GameObject clickView;

    private TopPanelResourceView[] mViews;
    private bool mStarted;

    /// <summary>
    /// Prevents a second registration when OnEnable runs after Start has already registered the
    /// views.
    /// </summary>
    private bool registered = false;

    public override void SetClickEnable(bool value)
    {
        base.SetClickEnable(value);

        if (clickView != null)
        {
            clickView.SetActive(value);
        }
    }

    protected void Start()
    {
        if (Singleton<User>.instance.isNewUser)
        {
            gameObject.SetActive(false);
            return;
        }

        mStarted = true;
        mViews = CreateViews();

        RegisterView();
        Singleton<User>.instance.OnResourcesChange += OnResourcesChange;
        OnResourcesChange();
        Init();
    }

    /// <summary>
    /// Before Start there are no views, so only re-enables after Start register them.
    /// </summary>
    protected void OnEnable()
    {
        if (mStarted)
        {
            RegisterView();
        }
    }

    private void RegisterView()
    {
        if (mViews != null && !registered)
        {
            foreach (var view in mViews)
            {
                ResourceSingletonBehaviour<TopPanelChangeAnimManager>.instance.RegisterResourceView(view);
                view.Reset(false);
            }

            registered = true;
        }
    }

    /// <summary>
    /// Views are unregistered but kept intact, so re-enabling can register the same views again.
    /// </summary>
    protected void OnDisable()
    {
        if (!EventDispatcher.appQuitting)
        {
            UnregisterView(false);
        }
    }

    protected void OnDestroy()
    {
        if (!mStarted || EventDispatcher.appQuitting)
        {
            return;
        }

        UnregisterView(true);
        Singleton<User>.instance.OnResourcesChange -= OnResourcesChange;
        Clear();
    }

    /// <summary>
    /// Views are unregistered only if currently registered. Because OnDisable normally runs just
    /// before OnDestroy, that call leaves only the clearing to OnDestroy.
    /// </summary>
    private void UnregisterView(bool clear)
    {
        if (mViews != null)
        {
            foreach (var view in mViews)
            {
                if (registered)
                {
                    ResourceSingletonBehaviour<TopPanelChangeAnimManager>.instance.UnregisterResourceView(view);
                }

                if (clear)
                {
                    view.Clear();
                }
            }

            registered = false;
        }
    }

    protected virtual void Init() { }

    protected virtual void Clear() { }

    private void OnResourcesChange()
    {
        if (mViews == null)
        {
            return;
        }

        CheckViews();
    }

    /// <summary>
    /// A view with no pending animation is simply reset to the real value. A view still waiting is
    /// checked, and a mismatch resets it in error mode and logs the resource type.
    /// </summary>
    private void CheckViews()
    {
        foreach (var view in mViews)
        {
            if (!view.waitForCheck)
            {
                view.Reset(false);
                continue;
            }

            if (!view.CheckRealValue())
            {
                view.Reset(true);

                Debug.LogWarning("[TopPanelComponent] resource sync error: " + view.type);
            }
        }
    }

    protected abstract TopPanelResourceView[] CreateViews();
}

/*
 * Builds the office job grid: one JobSlot per job from Office, then a coming-soon placeholder,
 * then a grid layout pass. Init also subscribes to the presenter's one-second tick, which
 * refreshes only the active job's slot; Destroy removes that subscription. UpdateSlots refreshes
 * only slots whose job view is shown, so the placeholder is skipped. Lookups search the slot list
 * in order and return null when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class OfficeSlotsController : MonoBehaviour
{
    public UIGrid slotsContainer;
    public JobSlot slotPrefab;
    private OfficePresenter mPresenter;

    private List<JobSlot> mSlots = new List<JobSlot>();

    // ------------------------------------------------------------------------

    public void Init(OfficePresenter presenter)
    {
        mPresenter = presenter;
        presenter.OnUpdateActiveWork += UpdateActiveSlot;

        // Removes any existing children so the grid holds only the slots built here.
        GameObjectUtils.ClearChildren(slotsContainer.gameObject);
        List<Office.job_t> jobs = Singleton<Office>.instance.GetJobs();

        foreach (var job in jobs)
        {
            JobSlot slot = GameObjectUtils.AddChild<JobSlot>(slotsContainer.gameObject, slotPrefab, worldPositionStays: true, inheritLayer: false);
            // Each slot object is named by its job id.
            slot.name = string.Empty + job.id;
            slot.SetData(mPresenter, job);
            mSlots.Add(slot);
        }

        AddComingSoonSlot();

        slotsContainer.Reposition();
    }

    public void Destroy()
    {
        mPresenter.OnUpdateActiveWork -= UpdateActiveSlot;
    }

    private void AddComingSoonSlot()
    {
        // The placeholder is added only for five jobs or fewer. Five jobs give a sixth,
        // coming-soon slot; six jobs give none.
        if (mSlots.Count > 5)
            return;

        JobSlot slot = GameObjectUtils.AddChild<JobSlot>(slotsContainer.gameObject, slotPrefab, worldPositionStays: true, inheritLayer: false);
        slot.name = "ComingSoonSlot";
        // The placeholder never receives SetData; it only swaps the job view for the coming-soon
        // view.
        slot.activeJobView.SetActive(false);
        slot.comingSoonView.SetActive(true);
        mSlots.Add(slot);
    }

    public void UpdateSlots()
    {
        foreach (var slot in mSlots)
        {
            if (slot.activeJobView.activeSelf)
                slot.UpdateData();
        }
    }

    public JobSlot GetSlotById(int id)
    {
        foreach (var slot in mSlots)
        {
            if (slot.job.id == id)
                return slot;
        }

        return null;
    }

    public JobSlot GetFirstWork()
    {
        if(mSlots.Count == 0)
        {
            return null;
        }

        // Returns the slot for the first job in Office.GetJobs order, or the placeholder when
        // there are no jobs.
        return mSlots[0];
    }

  // ------------------------------------------------------------------------

  public JobSlot GetEventWork()
  {
      foreach (var slot in mSlots)
      {
          if (slot.job.isEventWork)
              return slot;
      }

      return null;
  }

  // ------------------------------------------------------------------------

  private void UpdateActiveSlot()
  {
    JobSlot activeSlot = GetSlotById(Singleton<Office>.instance.activeWorkId);
    if(activeSlot != null)
    {
      // Called each tick; JobSlot.UpdateTime refreshes the countdown and rebuilds the card when
      // its state changes.
      activeSlot.UpdateTime();
    }
  }
}

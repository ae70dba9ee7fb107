/*
 * Scene component for the office screen. In Start it creates the presenter, routes OnUpdate to a
 * refresh of every slot and builds the slots. OnDestroy undoes this.
 */
using UnityEngine;

public class OfficeSceneLogic : MonoBehaviour
{
    public OfficeSlotsController slotsController;
    private OfficePresenter mPresenter;

    public JobSlot GetFirstWork()
    {
        return slotsController.GetFirstWork();
    }
    public JobSlot GetEventWork()
    {
        return slotsController.GetEventWork();
    }

    public JobSlot GetActiveWorkSlot()
    {
        // Returns null when no slot matches the active work id.
        return slotsController.GetSlotById(Singleton<Office>.instance.activeWorkId);
    }

  //--------------------------------------------------------------------------------------------------
  private void Start()
  {
    mPresenter = new OfficePresenter();
    mPresenter.OnUpdate += UpdateSlots;
    slotsController.Init(mPresenter);
  }

  /// <summary>
  /// Unsubscribes from the presenter and stops its timer, so it does not keep calling the destroyed
  /// screen.
  /// </summary>
  void OnDestroy()
  {
    mPresenter.OnUpdate -= UpdateSlots;
    mPresenter.Destroy();
    slotsController.Destroy();
  }

  //--------------------------------------------------------------------------------------------------
  public void UpdateSlots()
  {
    slotsController.UpdateSlots();
  }
}

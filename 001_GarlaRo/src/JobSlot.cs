/*
 * Draws one office job card and keeps its widgets in step with the job's state. SetData binds the
 * presenter and job, fills the icon and texts, and then applies the first state. determineState
 * derives Locked, Enable, Active, Ready or Disabled from the player's level and the Office model.
 * updateState rebuilds the widgets only when that state changes. For the active slot, UpdateTime
 * runs every tick to refresh the countdown and the finish buttons. While the presenter shows an
 * ad, all of these return early, so the card stays frozen until OnFinishWorkAdEnd re-evaluates it.
 * The button handlers play effects and forward to OfficePresenter.
 */
using UnityEngine;
using System.Text;

//--------------------------------------------------------------------------------------------------
public class JobSlot : MonoBehaviour
{
  public const string ACTIVE_BACK_IMG = "wind_blue+green_phone";
  const string GRAY_BACK_IMG = "wind_blue+grey_phone";

  /// <summary>
  /// The time dial is a fraction of 720 minutes, so a 180-minute job fills a quarter of it.
  /// </summary>
  const float MINUTES_IN_12H = 12.0f * 60.0f;

  //--------------------------------------------------------------------------------------------------
  //  Components
  //--------------------------------------------------------------------------------------------------

  public UILabel nameLabel;

  public UILabel incomeValue;
  public UILabel lenghtValue;

  public GameObject lockObject;
  public GameObject lockSprite;
  public GameObject lockSprite2;
  public UILabel lockLabel;

  public tk2dSprite icon;
  public UISprite background;

  public UILabel timeLabel;
  public GameObject finishedWorkInfo;

  public UILabel priceToFinish;

  public UIButton startWorkButton;
  public GameObject takeMoneyButton;
  public GameObject finishWorkButton;
  public GameObject freeFinishWorkButton;
  public GameObject adsFinishWorkButton;

  public UISprite BackSprite;
  public UISlider progressBar;

  public GameObject timeRegion;
  public UISprite timeDial;
  public GameObject incomeRegion;
  public GameObject incomeEarnedRegion;
  public UILabel incomeEarnedValue;
  public UILabel incomeToCollectValue;


  public GameObject activeJobView;
  public GameObject comingSoonView;
  public GameObject newSign;

  //event
  public UILabel eventNameLabel;
  public GameObject eventDecorationContainer;

  //effects
  public JobSlotFXManager fxManager;

  //--------------------------------------------------------------------------------------------------
  //  Private vars
  //--------------------------------------------------------------------------------------------------
  private EState        m_CurState        = EState.Init;
  /// <summary>
  /// Built in SetData; disableSlot tints through it, so SetData must run before any state update.
  /// </summary>
  private NGUIColorGroup m_ColorGroup = null;
  private OfficePresenter mPresenter;

  //--------------------------------------------------------------------------------------------------
  //  public properties
  //--------------------------------------------------------------------------------------------------

  public Office.job_t job { get; private set; }
  /// <summary>
  /// Scaled by the player's level on every read. A base salary of 50 at level 4 shows and pays 200.
  /// </summary>
  public int salary { get { return job.salary * Singleton<User>.instance.playerData.level; } }


  //--------------------------------------------------------------------------------------------------
  //  public methods
  //--------------------------------------------------------------------------------------------------

  public void SetData(OfficePresenter presenter, Office.job_t job)
  {
    mPresenter = presenter;
    m_ColorGroup = new NGUIColorGroup( gameObject );
    this.job  = job;

    // The FX manager is set up first, because the first updateState below may start or stop its
    // effects.
    fxManager.Init();

    //check for event apperance
    CheckIsEventJob();

    //picture
    CollectionManager.DrawImage( icon, "IconsLib_iconWork_" + job.id + "_" + (Singleton<User>.instance.playerData.sex ? "m" : "f"));

    //texts
    nameLabel.text    = job.name;
    // Shows the level-scaled salary with a plus sign, for example "+200". The text is copied into
    // the earned and to-collect labels only when they are assigned.
    incomeValue.text  = "+" + salary;

    if (incomeEarnedValue != null)
    {
        incomeEarnedValue.text = incomeValue.text;
    }

    if (incomeToCollectValue != null)
    {
        incomeToCollectValue.text = incomeValue.text;
    }

    // Rounds down to whole hours at 60 minutes or more; see FormatTime.
    lenghtValue.text  = FormatTime(job.time);
    timeDial.fillAmount = job.time / MINUTES_IN_12H;

    // The new-item flag is removed as soon as it is shown, so the sign appears on only one SetData
    // for each job.
    if (Singleton<User>.instance.newItemsInfo.IsNew(UserNewItemsInfo.E_Type.Work, this.job.id))
    {
        newSign.SetActive(true);
        Singleton<User>.instance.newItemsInfo.RemoveItem(UserNewItemsInfo.E_Type.Work, this.job.id);
    }
    else
    {
        newSign.SetActive(false);
    }
    // m_CurState is still Init here, so the first state always differs and the widgets are built.
    UpdateData();
  }

  public void UpdateData()
  {
      updateState(determineState());
  }

  public void UpdateTime()
  {
    // Called each tick for the active slot only. Active refreshes the timer every time; other
    // states re-apply only on a change.
    EState estate = determineState();

    updateState(estate);

    if (estate == EState.Active)
    {
        updateActiveState();
    }
    else
    {
        if (m_CurState == estate)
            return;

        updateState(estate);
    }
  }

  void updateActiveState()
  {
      // While an ad plays, the countdown and buttons keep their last values.
      if (mPresenter.IsAdInProgress())
      {
          return;
      }

      timeLabel.text = Singleton<FCLocalization>.instance.LocalizeTime(Singleton<Office>.instance.timeToFinish, true);
      // timeToFinish is divided by 60 before comparing it with the job length in minutes. With 900
      // left on a 60-minute job, that is 15/60, so the bar shows 0.75.
      progressBar.value = 1.0f - Singleton<Office>.instance.timeToFinish / 60f / job.time;

      int currentFinishWorkPrice = Singleton<Office>.instance.GetActiveWorkFinishPrice();

      // A zero price hides the paid and ad buttons and shows the free finish button instead.
      if (currentFinishWorkPrice == 0)
      {
          UpdateFinishWorkButton(false);
          freeFinishWorkButton.SetActive(true);
      }
      else
      {
          UpdateFinishWorkButton(true);
          priceToFinish.text = "" + currentFinishWorkPrice;
          freeFinishWorkButton.SetActive(false);
      }
  }

  private void UpdateFinishWorkButton(bool isActive)
  {
      if(mPresenter.IsAdInProgress())
      {
          return;
      }

      if(isActive)
      {
          // When an ad can be shown, the ad button takes the place of the paid finish button,
          // never both.
          bool isAdAvailable = mPresenter.isADAvailable;
          finishWorkButton.SetActive(!isAdAvailable);
          adsFinishWorkButton.SetActive(isAdAvailable);
      }
      else
      {
          finishWorkButton.SetActive(false);
          adsFinishWorkButton.SetActive(false);
      }
  }

  //--------------------------------------------------------------------------------------------------
  //  private methods
  //--------------------------------------------------------------------------------------------------
  private EState determineState()
  {
    // Keeps the current state during an ad, so the card does not change under the ad flow.
    if (mPresenter.IsAdInProgress())
      return m_CurState;

    // The order of checks matters. A level lock wins over everything; with no active work the slot
    // can start. Only the active job's slot can be Active or Ready; every other slot is Disabled
    // while work runs.
    if (job.level > Singleton<User>.instance.playerData.level)
      return EState.Locked;

    if(!Singleton<Office>.instance.hasActiveWork)
      return EState.Enable;

    if(job.id == Singleton<Office>.instance.activeWorkId)
    {
      if(Singleton<Office>.instance.workIsReady)
        return EState.Ready;

      return EState.Active;
    }

    return EState.Disabled;
  }

  private void updateState(EState newState)
  {
        if (mPresenter.IsAdInProgress())
            return;

        // Skipping an unchanged state stops the widgets and effects from being reset on every
        // tick.
        if (newState == m_CurState)
            return;

        m_CurState = newState;

        // Clears the lock, progress bar and free button first, so each case turns on only what it
        // needs.
        showLevelLock(false);
        progressBar.gameObject.SetActive(false);
        freeFinishWorkButton.SetActive(false);

    switch (m_CurState)
    {
      case EState.Locked:
        showLevelLock(true);
        disableSlot();
        break;

      // Enable falls through to Disabled; disableSlot tells them apart by m_CurState.
      case EState.Enable:

      case EState.Disabled:
        disableSlot();
        break;

      // Active falls through to Ready; isComplete below separates them.
      case EState.Active:

      case EState.Ready: 

        lenghtValue.gameObject.SetActive(false);
        startWorkButton.gameObject.SetActive(false);

        bool isComplete = (m_CurState == EState.Ready);

        if (timeRegion != null)
        {
            timeRegion.SetActive(!isComplete);
        }

        if (incomeRegion != null)
        {
            incomeRegion.SetActive(false);
        }

        if (incomeEarnedRegion != null)
        {
            incomeEarnedRegion.SetActive(isComplete);
        }

        finishedWorkInfo.SetActive(isComplete);
        takeMoneyButton.SetActive(isComplete);

        // Ready starts the completion effect; Active stops it.
        if(isComplete)
            fxManager.OnJobCompletedStart();
        else
            fxManager.OnJobCompletedStop();  

        progressBar.gameObject.SetActive(!isComplete);
        newSign.SetActive(false);

        if(m_CurState == EState.Ready)
        {
            // A finished job shows only the take-money button, so all finish buttons are hidden.
            UpdateFinishWorkButton(false);
            freeFinishWorkButton.SetActive(false);
        }
        else
        {
            updateActiveState();
        }
        break;
    }
  }

  void disableSlot()
  {
      lenghtValue.gameObject.SetActive(true);
      finishedWorkInfo.SetActive(false);
      takeMoneyButton.SetActive(false);
      fxManager.OnJobCompletedStop();  
      
      UpdateFinishWorkButton(false);

      // Only Enable shows the start button and keeps a white tint. Disabled and Locked are greyed
      // to 0.6 with full alpha.
      bool isStartWorkButtonActive = (m_CurState == EState.Enable);
      startWorkButton.gameObject.SetActive(isStartWorkButtonActive);

      Color backColor;

    if (isStartWorkButtonActive)
    {
        backColor   = Color.white;
    }
    else
    {
        backColor   = new Color(0.6f, 0.6f, 0.6f, 1f);
    }
    m_ColorGroup.Tint(backColor);

      if (timeRegion != null)
      {
          timeRegion.SetActive(isStartWorkButtonActive);
      }

      if (incomeRegion != null)
      {
          incomeRegion.SetActive(isStartWorkButtonActive);
      }

      if (incomeEarnedRegion != null)
      {
          incomeEarnedRegion.SetActive(false);
      }

  }

  void showLevelLock(bool a_enable)
  {
    lockSprite.SetActive(a_enable);
    lockSprite2.SetActive(a_enable);
    lockLabel.gameObject.SetActive(a_enable);
    // Set even when the lock is hidden. It reads as the level number, a space, then the localized
    // level word, for example "10 " plus that word.
    lockLabel.text = string.Empty + job.level + " " + Singleton<FCLocalization>.instance.GetStr("ET_LEVEL");
    lockObject.SetActive(a_enable);
  }

  string FormatTime( int minutes )
  {
    StringBuilder resStr = new StringBuilder();

    // Integer division drops the remainder: 90 minutes gives "1" plus the hours abbreviation, and
    // 45 gives "45" plus the minutes abbreviation.
    if ( minutes >= 60 )
    {
        resStr.Append( minutes / 60 );
        resStr.Append(" ");
        resStr.Append( Singleton<FCLocalization>.instance.GetStr("ET_HOURS_ABBR" ) );
    }
    else
    {
        resStr.Append( minutes );
        resStr.Append(" ");
        resStr.Append( Singleton<FCLocalization>.instance.GetStr("ET_MINUTES_ABBR" ) );
    }

    return resStr.ToString();
  }

  private void CheckIsEventJob()
  {
      if (job.isEventWork)
      {
          nameLabel.gameObject.SetActive(false);
          background.gameObject.SetActive(false);
          eventDecorationContainer.SetActive(true);
          // Repoints nameLabel to the event label, so the name text set after this call in SetData
          // lands on the event decoration.
          nameLabel = eventNameLabel;
      }
  }

  //--------------------------------------------------------------------------------------------------
  //  event handlers
  //--------------------------------------------------------------------------------------------------

  public void StartWork()
  {
      // The start effect plays before the presenter is asked; the presenter ignores the request
      // while a server request is in flight.
      fxManager.StartJob();
      mPresenter.StartWork(this);
  }

  public void StopWork()
  {
      mPresenter.StopWork();
  }

  public void FinishWork()
  {
      fxManager.TakeMoney();
      // Finishing plays the same take-money effect as collecting.
      mPresenter.FinishWork(this);
  }

  public void TakeMoney()
  {
      fxManager.TakeMoney();
      mPresenter.TakeMoney(this);
  }

  public void AdsFinishWork()
  {
      // The presenter shows the ad and later calls OnFinishWorkAdEnd on this slot.
      mPresenter.FinishWorkAd(this);
  }

  public void OnFinishWorkAdEnd()
  {
      // Called after a watched ad has finished the work, so the card leaves its frozen state.
      UpdateData();
  }

  enum EState
  {
    /// <summary>
    /// Starting value only; determineState never returns it.
    /// </summary>
    Init,
    Enable,
    Active,
    Ready,
    Disabled,
    Locked,
  }
}

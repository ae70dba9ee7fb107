/*
 * Spawns and replays effect prefabs for a job card and fires the card's Animator triggers. Each
 * effect instance is created lazily on its first use, under its root, and only when animations are
 * enabled. Later uses switch the existing instance off and on again to restart it. The Animator
 * trigger fires in every case, even when no effect instance exists. The progress effect is the
 * exception: it is created in Init and only shown or hidden by OnProgressChange.
 */
using UnityEngine;

public class JobSlotFXManager : BaseFXManager
{
    public Animator animatorInstance;

    public GameObject jobStartFXRoot;
    public GameObject jobStartFXPrefab;
    public GameObject jobTakeMoneyFXRoot;
    public GameObject jobTakeMoneyFXPrefab;

    public GameObject jobCompletedFXRoot;
    public GameObject jobCompletedFXPrefab;

    public GameObject progressBarFXRoot;
    public GameObject progressBarFXPrefab;

    private GameObject jobStartFXInstance;
    private GameObject jobTakeMoneyFXInstance;
    private GameObject jobCompletedFXInstance;
    private GameObject progressFXInstance;

    const string JOB_START = "JobStart";
    const string JOB_COMPLETE = "JobComplete";
    const string TAKE_MONEY = "TakeMoney";

    //--------------------------------------------------------------------------------------------------
    public void Init()
    {
        if (Settings.animationsEnabled)
        {
            // If animations are off, this stays null and OnProgressChange does nothing.
            progressFXInstance = GameObjectUtils.AddChild(progressBarFXRoot, progressBarFXPrefab, worldPositionStays: true, inheritLayer: true);
        }
    }

    //--------------------------------------------------------------------------------------------------
    public void StartJob()
    {
        if (jobStartFXInstance == null)
        {
            if (Settings.animationsEnabled)
            {
                // Created once; the else branch restarts it on later calls.
                jobStartFXInstance = GameObjectUtils.AddChild(jobStartFXRoot, jobStartFXPrefab, worldPositionStays: true, inheritLayer: true);
                NormalizeName(jobStartFXInstance);
            }
        }
        else
        {
            // Switching off then on re-enables the existing instance instead of adding another
            // child.
            jobStartFXInstance.SetActive(false);
            jobStartFXInstance.SetActive(true);
        }

        // Fired even with animations off, since the Animator is separate from the spawned effects.
        animatorInstance.SetTrigger(JOB_START);
    }

    public void TakeMoney()
    {
        if (jobTakeMoneyFXInstance == null)
        {
            if (Settings.animationsEnabled)
            {
                jobTakeMoneyFXInstance = GameObjectUtils.AddChild(jobTakeMoneyFXRoot, jobTakeMoneyFXPrefab, worldPositionStays: true, inheritLayer: true);
                NormalizeName(jobTakeMoneyFXInstance);
            }
        }
        else
        {
            jobTakeMoneyFXInstance.SetActive(false);
            jobTakeMoneyFXInstance.SetActive(true);
        }

        // Fired whether or not an effect instance exists.
        animatorInstance.SetTrigger(TAKE_MONEY);
    }

    //--------------------------------------------------------------------------------------------------
    public void OnJobCompletedStart()
    {
        if (jobCompletedFXInstance == null)
        {
            if (Settings.animationsEnabled)
            {
                jobCompletedFXInstance = GameObjectUtils.AddChild(jobCompletedFXRoot, jobCompletedFXPrefab, worldPositionStays: true, inheritLayer: true);
                NormalizeName(jobCompletedFXInstance);
            }
        }
        else
        {
            jobCompletedFXInstance.SetActive(false);
            jobCompletedFXInstance.SetActive(true);
        }
        // Fired whether or not an effect instance exists.
        animatorInstance.SetTrigger(JOB_COMPLETE);
    }

    //--------------------------------------------------------------------------------------------------
    public void OnJobCompletedStop()
    {
        if (jobCompletedFXInstance != null)
        {
            // Only hides the instance; it is kept for the next OnJobCompletedStart.
            jobCompletedFXInstance.SetActive(false);
        }
    }

    //--------------------------------------------------------------------------------------------------
    public void OnProgressChange(float value)
    {
        if (progressFXInstance != null)
        {
            // Progress below 0.001, such as 0.0005, hides the effect; 0.5 shows it.
            bool showProgressFX = value >= 0.001f;

            progressFXInstance.SetActive(showProgressFX);
        }
    }

}

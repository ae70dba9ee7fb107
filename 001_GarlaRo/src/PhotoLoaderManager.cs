/*
 * Caps concurrent photo loads at ten: extra commands wait in a list, and each completion reported
 * through OnLoadFinished frees a slot that passes to the oldest waiting command.
 */
using System;
using System.Collections.Generic;

public class PhotoLoaderManager : Singleton<PhotoLoaderManager>
{
    private const int MAX_LOAD_COUNT = 10;
    private int mLoadingsInProgress;
    private List<PhotoLoaderCommand> mCommandQueue = new List<PhotoLoaderCommand>();

    public void LoadPhoto(PhotoLoaderCommand command)
    {
        // Starts at once while fewer than MAX_LOAD_COUNT loads are in progress; otherwise the
        // command waits in arrival order.
        if (mLoadingsInProgress < MAX_LOAD_COUNT)
        {
            mLoadingsInProgress++;
            command.Execute(OnLoadFinished);
        }
        else
        {
            mCommandQueue.Add(command);
        }
    }

    /// <summary>
    /// Drops a command that is still waiting; a command already started is unaffected.
    /// </summary>
    public void RemovePhoto(PhotoLoaderCommand command)
    {
        if (mCommandQueue.Contains(command))
        {
            mCommandQueue.Remove(command);
        }
    }

    private void OnLoadFinished()
    {
        mLoadingsInProgress--;

        // With ten loads running, one finishing leaves nine, so the oldest queued command starts
        // and the count returns to ten.
        if (mLoadingsInProgress <= MAX_LOAD_COUNT)
        {
            StartLoadingFromQueue();
        }
    }

    private void StartLoadingFromQueue()
    {
        if (mCommandQueue.Count > 0)
        {
            mLoadingsInProgress++;
            var command = mCommandQueue[0];
            mCommandQueue.Remove(command);
            command.Execute(OnLoadFinished);
        }
    }
}

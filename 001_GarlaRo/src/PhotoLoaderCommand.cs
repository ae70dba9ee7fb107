/// <summary>
/// Wraps a PhotoLoader so a photo load can be queued, then started with a completion callback.
/// </summary>
public class PhotoLoaderCommand
{
    private PhotoLoader mPhotoLoaderReceiver;

    public PhotoLoaderCommand(PhotoLoader receiver)
    {
        mPhotoLoaderReceiver = receiver;
    }

    public void Execute(System.Action onFinish)
    {
        mPhotoLoaderReceiver.StartLoadPhoto(onFinish);
    }
}

using System.Collections;

/// <summary>
/// Test dialog view script/
/// </summary>
public class TestDialogView : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Tested view.
    /// </summary>
    public DialogView View;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        StartCoroutine(doTest());
    }

    /// <summary>
    /// do actual testing
    /// </summary>
    /// <returns>The test.</returns>
    IEnumerator doTest()
    {
        // Shows three messages two seconds apart through the same view, each replacing the last;
        // the middle one is long.
        View.Show("first message");

        yield return new UnityEngine.WaitForSeconds(2f);


        View.Show("second message fad;kj fads ;kjdsf ;kasjdf fdkjdf lkdjf df lkdjf dsflkjadf alkdsjf alkj dasflkj asdflkajdsflkasjdf dfkdj dlfkjdf");
        
        
        yield return new UnityEngine.WaitForSeconds(2f);



        View.Show("third message 123 dlkjdf sdlfkjd sdflkj dsfsd");
    }
	
}

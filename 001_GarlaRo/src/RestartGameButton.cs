/*
 * On click, restarts the game through the game model.
 */
using UnityEngine;

public class RestartGameButton : MonoBehaviour
{
    public void OnClick()
    {
        GameModel.RestartGame();
    }
}

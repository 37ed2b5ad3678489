using UnityEngine;
using UnityEngine.Advertisements;

// Rewarded video to continue the game after game over
public class OBDAVIO_UAdsWatchVideoToContinue : MonoBehaviour
{

    // Show the rewarded video
    public void ShowContent()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    // Only a finished video continues the game, otherwise the game over goes on
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
            OBDAVIO_GameplayHandler.Instance.ContinueToGame();
    }
}

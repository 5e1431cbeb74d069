/*
 * Sets up the number-drop and gold-ball powers for the current level from the ballDrop and
 * goldBall settings of that level's mode. Each power stays hidden until the level reaches its
 * start value in the settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerHelper {

    public static void SetupPowers(ActivatedPower numberDrop, ActivatedPower goldBall )
    {
        ModeSettings modeSettings = GameModes.GetSettings( GameModes.GetGameMode( MainMenuManager.GetCurrentLevel() ) );
        if ( MainMenuManager.GetCurrentLevel() >= GameInfo.Settings.numberDropStart )
        {
            numberDrop.Setup( modeSettings.ballDrop.countRight );
        }
        else
        {
            numberDrop.gameObject.SetActive( false );
        }

        if ( MainMenuManager.GetCurrentLevel() >= GameInfo.Settings.goldBallStart )
        {
            goldBall.Setup( modeSettings.goldBall.countRight );
        }
        else
        {
            goldBall.gameObject.SetActive( false );
        }
    }
}

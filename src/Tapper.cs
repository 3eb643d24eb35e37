/*
 * Lets taps shift the start time of the video in progress one second earlier each, up to maxTaps
 * taps per wall-clock second. With no video in progress, a tap sets the game state to Game
 * instead. Update resets the counter whenever the system clock's second changes.
 */
using UnityEngine;
using System;

public class Tapper : MonoBehaviour
{
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public int taps = 0;
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public int second = 0;
    public int maxTaps = 4;
    public float editingDecrease = 1;

    void Update()
    {
        int currentSecond = DateTime.Now.Second;
        // The counter resets on any change of the clock's second, not after one full second has
        // elapsed.
        if (second != currentSecond)
        {
            taps = 0;
            second = currentSecond;
        }
    }
    public void Tap()
    {
        if (VideoController.Instance.videoInProgress != null)
        {
            if(taps < maxTaps)
            {
                taps++;
                VideoController.Instance.videoInProgress.createdTime = VideoController.Instance.videoInProgress.createdTime.Subtract(new TimeSpan(0, 0, 0, 1));
            }
            
        }
        else
        {
            LANRIDOR.GameManager.Instance.SetGameState(LANRIDOR.GameManager.GameState.Game);
        }
    }
}

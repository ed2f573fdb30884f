/*
 * While the wheel spins, a bulb collision replays the spin sound and animates the knob, but only
 * once that sound has stopped playing.
 */
using UnityEngine;
using UnityEngine.UI;


public class InnerBulbs : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (SpinWheelHandler.Instance.Spinning)
        {
            if (!SoundManager.isplaying(SOUND.SPIN_WHEEL))
            {
                SoundManager.Stop(SOUND.SPIN_WHEEL);
                SoundManager.Play(SOUND.SPIN_WHEEL);
                SpinWheelHandler.Instance.animateKnob();
            }
        }
    }



}

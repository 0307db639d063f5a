/*
 * Starts and stops the roasting fire, both the particle system and the DragonBones armature
 * animation named roast.
 */
using UnityEngine;
using DragonBones;

public class RoastFire : Singleton<RoastFire>
{

    public ParticleSystem ps;
    public UnityArmatureComponent roast;
    public void Stop()
    {
        ps.Stop();
        roast.animation.Stop(null);
    }
    public void Play()
    {
        ps.Play();
        // A play count of 0 makes DragonBones loop the animation.
        roast.animation.Play("roast", 0);
    }
}

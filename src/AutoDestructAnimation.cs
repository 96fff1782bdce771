using UnityEngine;

/// <summary>
/// Battle damage effects destructor. Used to destruct animated game objects after animation ends.
/// </summary>
public class AutoDestructAnimation : DisposeableEffectBase
{
    private float timeStarted;

    public float timeToLive = 1;

    void Update()
    {
        if(!animation.isPlaying)
        {
            // A zero timeStarted means the animation has not yet been seen stopped. The object is
            // destroyed more than timeToLive seconds after that first stop.
            if(timeStarted == 0)
            {
                timeStarted = Time.time;
            }
            else if(Time.time - timeStarted > timeToLive)
            {
                Dispose();
            }
        }
    }

    protected override void Dispose()
    {
        Destroy(this.gameObject);
    }
}

/*
 * Street lamp that randomly starts on or off and, when flickering, changes its Light range at
 * random every frame. A lamp that is not flickering has its range reset to RangeMultiplier each
 * frame.
 */
using UnityEngine;

public class LightPost : MonoBehaviour
{
    public float RangeMultiplier = 1;
    private bool on;
    private bool isFlickering;
    private Light lamp;

    void Start ()
    {
        lamp = gameObject.GetComponent<Light> ();

        // Random.value > 0.2 gives about an 80% chance of being on, and about 20% of those
        // flicker, so roughly 16% of posts flicker. Posts that are off never flicker.
        if (Random.value > 0.2f)
        {
            on = true;

            if (Random.value > 0.8f)
            {
                isFlickering = true;
            }
        }
        LightSwitch(on);
	}

    void Update ()
    {
        FlickerLight ();
    }

    private void FlickerLight ()
    {
		if (isFlickering)
        {
			LightRange ();
		}
        else if (!isFlickering)
        {
			lamp.range = RangeMultiplier;
		}
}

	private void LightRange ()
    {
        // The range is RangeMultiplier × 100 × a random value from 0 to 1 × frame time. With a
        // multiplier of 1 at 60 fps, it stays under about 1.7.
        float Range = RangeMultiplier * 100;
        float MaxRange = Range * Random.value;
        lamp.range = MaxRange * Time.deltaTime;
	}

    private void LightSwitch (bool turnedOn)
    {
        if (turnedOn)
        {
            lamp.enabled = true;
        }
        else 
        {
            lamp.enabled = false;
        }
    }
}

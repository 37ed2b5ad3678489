/*
 * Flashes emergency-style lights by raising or fading Light intensities every frame from patterns
 * on Time.time; sirenOn and flashLightsOn each run their own pattern, and both can act on
 * lightGroup1 in the same frame.
 */
using UnityEngine;

// Police / Ambulance / Firetruck type lights
public class OBDAVIO_LightsSiren : MonoBehaviour
{

    public bool sirenOn;

    public bool flashLightsOn;

    public Light[] lightGroup1;

    public Light[] lightGroup2;

    public Light[] headLights;

    void Start()
    {
        
    }

    void Update()
    {

        // If siren is on, start cycling in sequence
        if (sirenOn)
        {

            // The int casts make Approximately act as equality. Group 1 rises only in even whole
            // seconds, and then only when the twentieth-of-a-second count is a multiple of 3: at
            // time 2.15 the count is 43, so it fades instead.
            if (Mathf.Approximately(((int)Time.time % 2), 0) && Mathf.Approximately(((int)(Time.time * 20) % 3), 0))
            {
                foreach (Light flashLights in lightGroup1)
                {
                    // Rising uses deltaTime*50 and fading deltaTime*10, so lights come on faster
                    // than they go out; at 50 fps or slower the rise factor reaches 1 and the
                    // intensity jumps straight to 3.
                    flashLights.intensity = Mathf.Lerp(flashLights.intensity, 3f, Time.deltaTime * 50f);
                }
            }
            else
            {
                foreach (Light flashLights in lightGroup1)
                {
                    flashLights.intensity = Mathf.Lerp(flashLights.intensity, 0f, Time.deltaTime * 10f);
                }

                // Group 2 is handled only in this branch, so while group 1 is rising, group 2 is
                // neither raised nor faded.
                if (Mathf.Approximately(((int)(Time.time * 20) % 3), 0))
                {
                    foreach (Light flashLights in lightGroup2)
                    {
                        flashLights.intensity = Mathf.Lerp(flashLights.intensity, 3f, Time.deltaTime * 50f);
                    }
                }
                else
                {
                    foreach (Light flashLights in lightGroup2)
                    {
                        flashLights.intensity = Mathf.Lerp(flashLights.intensity, 0f, Time.deltaTime * 10f);
                    }
                }
            }

            // Head lights rise only while the tenth-of-a-second count is a multiple of 40, which
            // is the first tenth of every 4 seconds.
            if (Mathf.Approximately(((int)(Time.time * 10) % 40), 0))
            {
                foreach (Light flashLights in headLights)
                {
                    flashLights.intensity = Mathf.Lerp(flashLights.intensity, 3f, Time.deltaTime * 50f);
                }
            }
            else
            {
                foreach (Light flashLights in headLights)
                {
                    flashLights.intensity = Mathf.Lerp(flashLights.intensity, 0f, Time.deltaTime * 10f);
                }
            }

        }


        // If flash lights is on, cycle in sequence
        if (flashLightsOn)
        {

            if (Mathf.Approximately(((int)(Time.time * 20) % 2), 0))
            {

                // Only ticks that are multiples of 20, the first twentieth of each second, raise
                // group 1; other even ticks leave it unchanged and odd ticks fade it.
                if (Mathf.Approximately(((int)(Time.time * 20) % 20), 0))
                {
                    foreach (Light flashLights in lightGroup1)
                    {
                        flashLights.intensity = Mathf.Lerp(flashLights.intensity, 3f, Time.deltaTime * 50f);
                    }
                }

            }
            else
            {
                foreach (Light flashLights in lightGroup1)
                {
                    flashLights.intensity = Mathf.Lerp(flashLights.intensity, 0f, Time.deltaTime * 10f);
                }
            }

        }



    }

}

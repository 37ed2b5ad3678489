/*
 * Every 3 seconds picks a random target color, and each frame eases the shared material's color,
 * its emissive lighting and all child lights toward it.
 */
using UnityEngine;

// Lights in showroom are changing color in certain time
public class OBDAVIO_LightsShowroom : MonoBehaviour
{
    public Material illuminMaterial;
    public GameObject lightsMain;
    private Light[] parentLights;

    private float red, green, blue;

    // Just getting the first lights in the meshdata
    void Start()
    {
        parentLights = lightsMain.GetComponentsInChildren<Light>();

        InvokeRepeating("ChangeColors", 3f, 3f);
    }

    // Change the colors in 3 secs
    void ChangeColors()
    {
        red = Random.Range(0f, 1f);
        green = Random.Range(0f, 1f);
        blue = Random.Range(0f, 1f);
    }

    // Update the lights colors
    void Update()
    {
        // Each frame closes deltaTime/3 of the gap, about 0.0056 at 60 fps, so over one 3-second
        // interval the color covers roughly 63% of the way before a new target replaces it.
        Color tempColor = new Color(Mathf.Lerp(illuminMaterial.color.r, red, Time.deltaTime / 3f),
        Mathf.Lerp(illuminMaterial.color.g, green, Time.deltaTime / 3f),
        Mathf.Lerp(illuminMaterial.color.b, blue, Time.deltaTime / 3f), 1);

        illuminMaterial.color = tempColor;
        DynamicGI.SetEmissive(lightsMain.GetComponent<MeshRenderer>(), tempColor);

        if (parentLights.Length > 0)
        {
            foreach (Light lightComp in parentLights)
            {
                // The lights start from the material color written just above, so they sit one
                // more small step closer to the target than the material does.
                lightComp.color = new Color(Mathf.Lerp(illuminMaterial.color.r, red, Time.deltaTime / 3f),
                Mathf.Lerp(illuminMaterial.color.g, green, Time.deltaTime / 3f),
                Mathf.Lerp(illuminMaterial.color.b, blue, Time.deltaTime / 3f), 1);
            }
        }
    }

}

using UnityEngine;

public class EthernetFlicker : MonoBehaviour
{
    Light light;
    private int flickerDelay = 10;
    private int lastFlicker = 10;

    // Start is called before the first frame update
    void Start()
    {
        // Requires a Light on the first child.
        light = transform.GetChild(0).GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        lastFlicker ++;
        // With flickerDelay 10, intensity changes every 11 frames.
        if (lastFlicker > flickerDelay) {
            // The int overload returns 0, 1 or 2.
            light.intensity = Random.Range(0, 3);
            lastFlicker = 0;
        }
    }
}

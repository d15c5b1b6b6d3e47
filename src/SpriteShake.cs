/*
 * Each frame, shakes this object by writing a noise sample to its local x and y, keeping z.
 */
using UnityEngine;

public class SpriteShake : MonoBehaviour {

    // Scale factor to impact how shaking will impact different axis of the sprite
    [SerializeField] Vector2 scaleFactor;

	// ******************** Shake factors ********************
	
	[Range (0, 100)]
	public float amplitude = 1f;
	
	[Range (1.0E-05f, 0.99999f)]
	public float frequency = 0.98f;
	
	[Range (1, 4)]
	public int octaves = 2;
	
	[Range (1.0E-05f, 5)]
	public float persistance = 0.2f;
	
	[Range (1.0E-05f, 100)]
	public float lacunarity = 20;

    [Range(1.0E-05f, 0.99999f)]
    public float burstFrequency = 0.5f;

    [Range(0, 5)]
    public int burstContrast = 2;
	
	void Update() {
        // Sampled at Time.time, so the shake follows game time.
        Vector2 shakingVector = NoiseGen.Shake2D(amplitude, frequency, octaves, persistance, lacunarity, burstFrequency, burstContrast, Time.time);
        // Because the position is overwritten rather than offset, the rest position is the
        // parent's origin. scaleFactor weights each axis.
        transform.localPosition = new Vector3(shakingVector.x * scaleFactor.x, shakingVector.y * scaleFactor.y, transform.localPosition.z);
    }
    
}

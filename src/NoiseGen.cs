using UnityEngine;

public static class NoiseGen
{
    /// <summary>
    /// Sums octaves of Perlin noise, scales the sum by a burst envelope, and normalises it to
    /// roughly [-1,1] times the amplitude. octaves must be at least 1, or the division by a total
    /// of 0 gives NaN.
    /// </summary>
    public static Vector2 Shake2D(float amplitude, float frequency, int octaves, float persistance, float lacunarity, float burstFrequency, int burstContrast, float time)
    {
        float noiseX = 0.0f;
        float noiseY = 0.0f;

        float levelOctaveAmplitude = 1;
        float levelOctaveFrequency = frequency;

        float totalValue = 0;

        //Calculates the noise for each octave level pair
        for (int i = 0; i < octaves; i++)
        {
            // A frequency of exactly 1 divides by zero. Values closer to 1 make the sample time
            // advance faster.
            float levelOctaveTime = (time / (1 - levelOctaveFrequency) / 10);
            float levelSampleNoiseX = Mathf.PerlinNoise(levelOctaveTime, 0.5f);
            float levelSampleNoiseY = Mathf.PerlinNoise(0.5f, levelOctaveTime);
            levelSampleNoiseX = (levelSampleNoiseX + 0.0352f) * 2 - 1;
            levelSampleNoiseY = (levelSampleNoiseY + 0.0345f) * 2 - 1;

            noiseX += levelSampleNoiseX * levelOctaveAmplitude;
            noiseY += levelSampleNoiseY * levelOctaveAmplitude;

            // Example: with persistance 0.5 and 3 octaves, the total is 1 + 0.5 + 0.25 = 1.75.
            totalValue += levelOctaveAmplitude; //Used for normalization later

            levelOctaveAmplitude *= persistance;
            levelOctaveFrequency *= lacunarity;
        }

        //Burst noise using perlin noise, raise burst value to a contrast level
        float burstTime = time / (1 - burstFrequency);
        float burstNoise = Mathf.PerlinNoise(burstTime, burstTime);
        // Perlin output lies in 0..1, so a higher contrast pushes the quiet stretches closer to
        // zero.
        burstNoise = Mathf.Pow(burstNoise, burstContrast);

        noiseX *= burstNoise;
        noiseY *= burstNoise;

        //Normalize the final noise value back to the range [-1,1]
        noiseX = noiseX / totalValue;
        noiseY = noiseY / totalValue;

        //Scale output value back up to amplitude
        noiseX *= amplitude;
        noiseY *= amplitude;

        return new Vector2(noiseX, noiseY);
    }
}

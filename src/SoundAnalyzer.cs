using UnityEngine;

/// <summary>
/// Measures the coach's voice every frame from its AudioSource output: RmsValue is the loudness
/// (about 0..0.1 while speaking) and PitchValue the frequency in Hz, from the zero crossings.
/// </summary>
public class SoundAnalyzer : MonoBehaviour
{
    public float RmsValue { get; private set; }
    public float PitchValue { get; private set; }

    private AudioSource voice;
    private float[] samples = new float[1024];

    void Awake()
    {
        voice = GetComponent<AudioSource>();
    }

    void Update()
    {
        voice.GetOutputData(samples, 0);
        float sum = 0;
        int crossings = 0;
        for (int i = 0; i < samples.Length; i++)
        {
            sum += samples[i] * samples[i];
            if (i > 0 && (samples[i - 1] < 0) != (samples[i] < 0))
                crossings++;
        }
        RmsValue = Mathf.Sqrt(sum / samples.Length);
        // Two crossings a period.
        PitchValue = crossings * 0.5f * AudioSettings.outputSampleRate / samples.Length;
    }
}

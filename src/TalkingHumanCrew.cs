/*
 * Moves the first three blend shapes of a skinned mesh while audio plays. A smoothed audio level
 * is split between shapes 0 and 1 by a Perlin noise bias, shape 2 follows a second noise alone,
 * and all three ease back to zero when the audio is silent. The mesh needs at least three blend
 * shapes.
 */
using UnityEngine;

public class TalkingHumanCrew : MonoBehaviour
{
	public Transform audioSource;
	public Transform meshSource;
	AudioSource audio;
	SkinnedMeshRenderer mesh;

	float level = 0f;
	float levelSmooth = 0f;

	public float maxValue = 100f;
    
    float [] blendShapesValues = new float[3];

    // Analyze the sound played by this object's AudioSource component
    float[] audioData = new float[16];

	void Start() {
		if (audioSource)
			audio = audioSource.GetComponent <AudioSource> ();
		else
			audio = GetComponent <AudioSource> ();

		if (meshSource)
			mesh = meshSource.GetComponent <SkinnedMeshRenderer> ();
		else
			mesh = GetComponent <SkinnedMeshRenderer> ();
	}
	
	void Update () {		
		if (mesh) {
			if (audio && audio.isPlaying) {
				audio.GetOutputData (audioData, 0);
				// Only the first of the 16 output samples sets the level.
				level = Mathf.Lerp (level, Mathf.Abs (audioData [0]), Time.deltaTime * 5f);

				// The clip length offsets the noise, so each clip gets its own pattern over time.
				float bias0 = Mathf.PerlinNoise (audio.clip.length * 100f + audio.time * 3f, 0f);
				float bias1 = Mathf.PerlinNoise (audio.clip.length * 200f + audio.time * 2f, 0f);

				// For example, level 0.05, maxValue 100 and bias0 0.4 give 12 here and 18 for
				// shape 1.
				blendShapesValues [0] = level * maxValue * 6f * bias0;
				blendShapesValues [1] = level * maxValue * 6f * (1f - bias0);
				blendShapesValues [2] = maxValue * bias1;
			} else {
                for (int i = 0; i < 3; i++)
                    blendShapesValues[i] = Mathf.Lerp(blendShapesValues[i], 0f, Time.deltaTime * 4f);
			}

            for (int i = 0; i < 3; i++)
                mesh.SetBlendShapeWeight(i, blendShapesValues[i]);
        }
	}
}

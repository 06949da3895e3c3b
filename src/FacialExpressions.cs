/*
 * Drives a face's emotion blend shapes and wrinkle normal maps on a skinned mesh, scaled by live
 * speech from a sibling SoundAnalyzer. SetEmotion is the entry point. A new emotion starts a
 * crossfade coroutine, and the same emotion starts an intensity ramp. Both coroutines wait on the
 * emotionChanging flag and then set it, so only one animates at a time. While neither runs, Update
 * reapplies the settled emotion so it follows the speech-driven variation factor. Every frame,
 * Update also animates a talk-wrinkle shape from pitch and loudness.
 */
using UnityEngine;

public class FacialExpressions : MonoBehaviour 
{
	
	
	/// <summary>
	/// One entry per emotion, looked up by the emotion's integer value; a negative blendShapeNum is
	/// skipped when Awake clears weights.
	/// </summary>
	[System.Serializable]
	public struct Emotion
	{
		public Schemas.EmotionType emotionType;
		public int blendShapeNum;
		public Texture2D wrinkleMap;
		public float wrinkleIntensity;
	}
	
	/// <summary>
	/// Pairs a talk blend shape with the normal map and strength shown while that shape has weight.
	/// </summary>
	[System.Serializable]
	public struct TalkWrinkle
	{
		public Texture2D map;				
		public int blendShapeNum;
		public float wrinkleIntensity;
	}
	
	/// <summary>
	/// Update subtracts one, so none drives no shape, while up and down select talkWrinkles[0] and
	/// talkWrinkles[1].
	/// </summary>
	public enum TalkWrinklesDirections
	{
		none,
		up,
		down
	}
    /// <summary>
    /// Indexes traitEmotionBlendShapes; Neutral selects no shape, so the trait weights stay at
    /// zero.
    /// </summary>
    public enum TraitEmotion { 
        Neutral,
        Anxious,
        Joyful
    }

	public TraitEmotion traitEmotion;
	public TalkWrinklesDirections talkWrinklesDirection;
	
	public SkinnedMeshRenderer skinnedMesh;
	private Material mat;
	
	public Emotion[] emotions;
	public int[] traitEmotionBlendShapes;
	private bool emotionChanging;
	
	
	private SoundAnalyzer soundAnalyzer;
	private float variation;

    private float wrinklesRange = 1.0f;
    private float traitEmotionMinWeight = 0.1f;
    private float wrinklesMultiplier = 1.0f;

	public TalkWrinkle[] talkWrinkles;
	
	private SightManager sight;
	
	/// <summary>
	/// Integer value of the emotion now shown; it changes only when a crossfade finishes.
	/// </summary>
	private int actualEmotion = (int)Schemas.EmotionType.N;
	private float actualIntensity = 1.0f;

	private float expTimer;
	private float alphaExp;
	
	/// <summary>
	/// Chooses which normal map slot receives the next emotion's map; flipped after each crossfade.
	/// </summary>
	private bool aStatus = true;

    private float percentageVariation = 0.4f;
    private float maxSoundAmplitude = 0.1f;
    private float smooth = 5.0f;
	
	/// <summary>
	/// Works on the renderer's own material instance. Element 0 of both the emotions array and the
	/// trait array is left as is, and the chosen trait shape starts at full weight.
	/// </summary>
	private void Awake()
	{
		if(skinnedMesh)
		{
			mat = skinnedMesh.material;
			mat.SetFloat("_Alpha", 0);
			mat.SetFloat("_Intensity", 0);
			
			for(int a = 1; a < emotions.Length; a++)
			{
				if(emotions[a].blendShapeNum >= 0)
					skinnedMesh.SetBlendShapeWeight(emotions[a].blendShapeNum, 0.0f);
			}
			
			soundAnalyzer = GetComponent<SoundAnalyzer>();
			sight = GetComponent<SightManager>();
			
			for (int a = 1; a < traitEmotionBlendShapes.Length; a++) {
                skinnedMesh.SetBlendShapeWeight(traitEmotionBlendShapes[a], 0);
			}
			if (traitEmotion != TraitEmotion.Neutral)
                skinnedMesh.SetBlendShapeWeight(traitEmotionBlendShapes[(int)traitEmotion], 100.0f);
			


		}
	}
	
	private void Update()
	{
		// The target is 1.0 in silence and falls linearly to 0.6 once RmsValue reaches
		// maxSoundAmplitude. For example, RMS 0.05 gives 0.6 + 0.4 * 0.5 = 0.8, so loud speech
		// damps the emotion by up to 40 percent.
		variation = Mathf.Lerp(variation, (1.0f-percentageVariation)+(percentageVariation*(1.0f-Mathf.InverseLerp(0, maxSoundAmplitude, soundAnalyzer.RmsValue))), Time.deltaTime*smooth);
		
		// The coroutines own these weights while emotionChanging is set.
		if(!emotionChanging && actualEmotion != (int)Schemas.EmotionType.N)
		{
			skinnedMesh.SetBlendShapeWeight(emotions[actualEmotion].blendShapeNum, 100.0f*variation*actualIntensity);
			mat.SetFloat("_Intensity", emotions[actualEmotion].wrinkleIntensity*variation*actualIntensity);
		}
		
		// Uses the first talk shape with positive weight, as written further down on the previous
		// frame. For example, weight 50 with wrinkleIntensity 2 gives _TalkNormalIntensity 1.
		for(int a = 0; a < talkWrinkles.Length; a++)
		{
			float v = skinnedMesh.GetBlendShapeWeight(talkWrinkles[a].blendShapeNum);
			if(v > 0)
			{
				mat.SetTexture("_TalkNormalMap", talkWrinkles[a].map);
				mat.SetFloat("_TalkNormalIntensity", Mathf.Clamp(v, 0,100)/100*talkWrinkles[a].wrinkleIntensity*wrinklesMultiplier);
				break;
			}
		}
		
		// Pitch from 200 to 350 speeds the noise scroll up to 4 units per second. RMS from 0.01 to
		// 0.035 sets the amplitude, eased at rate 3.
		float v1 = Mathf.InverseLerp(200, 350, soundAnalyzer.PitchValue);
		float v2 = Mathf.InverseLerp(0.01f, 0.035f, soundAnalyzer.RmsValue);
		expTimer += Time.deltaTime * v1 * 4;
		alphaExp = Mathf.Lerp(alphaExp, v2, Time.deltaTime * 3);
		
		float e = Mathf.PerlinNoise(expTimer, 0) * alphaExp;
		
		// The weight is e * 160 * wrinklesRange, so noise above 0.625 at full amplitude drives it
		// past 100.
		int talkWrinkleIndex = (int)talkWrinklesDirection - 1;
		if(talkWrinkleIndex != -1)
			skinnedMesh.SetBlendShapeWeight(talkWrinkles[talkWrinkleIndex].blendShapeNum, e * 100 * 1.6f * wrinklesRange);  
		
	}
	
	/// <summary>
	/// Kinds are matched to emotion entries by integer value. A different emotion turns on fast
	/// blinking for anger, fear or sadness. Because actualEmotion updates only when a crossfade
	/// ends, repeated calls before then each queue another crossfade.
	/// </summary>
	public void SetEmotion(Schemas.KindOfEmotionType kindOfEmotionType, float intensity = 1.0f) //intensity is between 0 and 1
	{
		intensity = Mathf.Clamp01(intensity);
		
		if(actualEmotion != (int)kindOfEmotionType)
		{
			StartCoroutine(SetEmotionAnim(kindOfEmotionType, intensity));
			
			if(sight != null)			
				sight.fastBlink = (kindOfEmotionType == Schemas.KindOfEmotionType.Anger || kindOfEmotionType == Schemas.KindOfEmotionType.Fear || kindOfEmotionType == Schemas.KindOfEmotionType.Sadness);
		}
		else
		{
			StartCoroutine(ChangeIntensity(intensity));
		}
	}
	
	/// <summary>
	/// Eases actualIntensity to the target over 0.3 seconds with SmoothStep, rewriting the current
	/// emotion's weight and wrinkle strength each frame.
	/// </summary>
	private System.Collections.IEnumerator ChangeIntensity(float targetIntensity)
	{
		while(emotionChanging) yield return null;
		emotionChanging = true;
		
		float changeBlendTime = 0.3f;
		float alpha = 0;
		float oldIntensity = actualIntensity;
		while(alpha < 1)
		{
			alpha += Time.deltaTime / changeBlendTime;
			
			actualIntensity = Mathf.SmoothStep(oldIntensity, targetIntensity, alpha);
			
			if(emotions[actualEmotion].blendShapeNum != -1)
			{
				skinnedMesh.SetBlendShapeWeight(emotions[actualEmotion].blendShapeNum, 100.0f*variation*actualIntensity);
				mat.SetFloat("_Intensity", emotions[actualEmotion].wrinkleIntensity*variation*actualIntensity);
			}
			
			yield return null;
		}
		
		emotionChanging = false;
	}
	
	/// <summary>
	/// Crossfades over 0.5 seconds, or 1 second towards Neutral. The outgoing shape falls to zero
	/// while the incoming one rises, both scaled by the easing actualIntensity.
	/// </summary>
	private System.Collections.IEnumerator SetEmotionAnim(Schemas.KindOfEmotionType kindOfEmotionType, float intensity = 1.0f)
	{
		while(emotionChanging) yield return null;
		emotionChanging = true;
		
		int targetEmotion = (int)kindOfEmotionType;
		
		float changeBlendTime = 0.5f;
        
		if(kindOfEmotionType == Schemas.KindOfEmotionType.Neutral)
			changeBlendTime = 1.0f;
		
		float alpha = 0;
		
		// _Alpha is swept from 0 to 1 when the new map sits in B and from 1 to 0 when it sits in
		// A. aStatus flips afterwards, so the next map goes to the other slot.
		if(aStatus)
			mat.SetTexture("_ExpressionNormalMapB", emotions[targetEmotion].wrinkleMap);
		else
			mat.SetTexture("_ExpressionNormalMapA", emotions[targetEmotion].wrinkleMap);
        
		float oldIntensity = actualIntensity;
		while(alpha < 1)
		{
			alpha += Time.deltaTime / changeBlendTime;
			
			actualIntensity = Mathf.SmoothStep(oldIntensity, intensity, alpha);
            
            
            
			if(actualEmotion != (int)Schemas.EmotionType.N)
            {
                
				skinnedMesh.SetBlendShapeWeight(emotions[actualEmotion].blendShapeNum, Mathf.SmoothStep(100 * variation * actualIntensity, 0, alpha));
            }
			
            
			if(targetEmotion != (int)Schemas.EmotionType.N)
				skinnedMesh.SetBlendShapeWeight(emotions[targetEmotion].blendShapeNum, Mathf.SmoothStep(0, 100 * variation * actualIntensity, alpha));
         

			// The trait shape rises from 10 to 100 when an emotion gives way to neutral and drops
			// from 100 to 10 when neutral gives way to an emotion.
			if(actualEmotion != (int)Schemas.EmotionType.N && targetEmotion == (int)Schemas.EmotionType.N && traitEmotion != TraitEmotion.Neutral)
				skinnedMesh.SetBlendShapeWeight(traitEmotionBlendShapes[(int)traitEmotion], Mathf.SmoothStep(traitEmotionMinWeight*100, 100, alpha));
			
			if(actualEmotion == (int)Schemas.EmotionType.N && targetEmotion != (int)Schemas.EmotionType.N && traitEmotion != TraitEmotion.Neutral)
				skinnedMesh.SetBlendShapeWeight(traitEmotionBlendShapes[(int)traitEmotion], Mathf.SmoothStep(100, traitEmotionMinWeight*100, alpha));
			
			if(aStatus)
				mat.SetFloat("_Alpha", Mathf.SmoothStep(0, 1, alpha));
			else
				mat.SetFloat("_Alpha", Mathf.SmoothStep(1, 0, alpha));
			
			float actualWrinkleIntensity = actualEmotion == (int)Schemas.EmotionType.N?0:emotions[actualEmotion].wrinkleIntensity;
			float targetWrinkleIntensity = targetEmotion == (int)Schemas.EmotionType.N?0:emotions[targetEmotion].wrinkleIntensity;
			
			// Neutral counts as zero wrinkle strength. For example, going from neutral to a 0.8
			// entry, the halfway point gives 0.4 times variation and actualIntensity.
			mat.SetFloat("_Intensity", Mathf.Lerp(actualWrinkleIntensity, targetWrinkleIntensity, Mathf.SmoothStep(0,1, alpha)) * variation * actualIntensity);
			
			yield return null;
		}
		
		aStatus = !aStatus;	
		
		actualEmotion = targetEmotion;

        emotionChanging = false;
		
	}
	
	/// <summary>
	/// Zeroes the blend factors and unbinds all three normal maps on the material.
	/// </summary>
	void OnDestroy()
	{
		mat.SetFloat("_Alpha", 0);
		mat.SetFloat("_Intensity", 0);
		mat.SetFloat("_TalkNormalIntensity", 0);
		mat.SetTexture("_ExpressionNormalMapA", null);
		mat.SetTexture("_ExpressionNormalMapB", null);
		mat.SetTexture("_TalkNormalMap", null);
	}
	
	/// <summary>
	/// A fixed share plus Perlin noise scrolling at half the game time; maxValue 10 with change 0.4
	/// gives 6 plus up to 4.
	/// </summary>
	private float Noiser(float maxValue, float change)
	{
		change = Mathf.Clamp01(change);
		return maxValue * (1-change) + (Mathf.PerlinNoise(Time.time * 0.5f, 0) * (maxValue*change));
	}
}

/*
 * Blinks an object's renderers and then destroys it. After Start it is hidden at 0.75 s, shown at
 * 1.0 s, hidden at 1.25 s, shown at 1.5 s and destroyed at 1.75 s.
 */
using UnityEngine;

public class LuggageFlashAndDestroy : MonoBehaviour {

    Renderer[] myRenderer;

	public LuggageFlashAndDestroy () {
	}

    void Start () {
        // The renderer array, which includes child renderers, is filled after the coroutine
        // starts. This works because the coroutine first reads it after its opening 0.75 s wait.
        StartCoroutine(FlashAndDestroy());
        myRenderer = GetComponentsInChildren<Renderer>();
    }

    System.Collections.IEnumerator FlashAndDestroy() {
        yield return new WaitForSeconds(0.75f);
        for (int i = 0; i < myRenderer.Length; i++) {
            myRenderer[i].enabled = false;
        }
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < myRenderer.Length; i++) {
            myRenderer[i].enabled = true;
        }
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < myRenderer.Length; i++) {
            myRenderer[i].enabled = false;
        }
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < myRenderer.Length; i++) {
            myRenderer[i].enabled = true;
        }
        yield return new WaitForSeconds(0.25f);
        Destroy(gameObject);
    }
}

/*
 * Gives a character a random texture at start. It also builds a copy of its material with grey
 * emission, and SetDefault and SetHighlighted swap between the two.
 */
using UnityEngine;

namespace LaunchVest {
    public class DressUp : MonoBehaviour {
        public Texture[] dresses;
        Renderer renderer;

        Material current;

        Material emissive;

        // Use this for initialization
        void Start() {
            renderer = GetComponent<SkinnedMeshRenderer>();

            // Reading renderer.material gives this renderer its own material instance, so the
            // texture change affects only this character.
            current = renderer.material;
            current.mainTexture = dresses[Random.Range(0, dresses.Length)];

            emissive = new Material(Shader.Find("Standard"));
            emissive.CopyPropertiesFromMaterial(current);
            emissive.SetColor("_EmissionColor", new Color(.5f, .5f, .5f));

            SetDefault();
        }

        public void SetDefault() {
            // The guard covers calls made before Start has cached the renderer.
            if(renderer)
                renderer.material = current;
        }

        public void SetHighlighted() {
            if (renderer)
                renderer.material = emissive;
        }
    }
}

/*
 * Gives each passenger a random outfit texture and builds a second, emissive copy of its material.
 * Other code then switches between the normal and highlighted look with SetDefault and
 * SetHighlighted.
 */
using UnityEngine;

namespace LuggageEscape
{
    public class LE_DressUp : MonoBehaviour
    {
        public Texture[] dresses;
        new Renderer renderer;
        Material current;
        Material emissive;
        public bool randomizeBodyMass;

        void Start()
        {
            renderer = GetComponent<SkinnedMeshRenderer>();
            current = renderer.material;
            // Random.Range with int arguments excludes the upper bound, so every index of a
            // non-empty dresses array can be picked.
            current.mainTexture = dresses[Random.Range(0, dresses.Length)];
            emissive = new Material(Shader.Find("Standard"));
            emissive.CopyPropertiesFromMaterial(current);
            // A fixed mid-grey emission is the only property set differently on the copy.
            emissive.SetColor("_EmissionColor", new Color(0.5f, 0.5f, 0.5f));
            if(randomizeBodyMass)
            {
                SkinnedMeshRenderer blendShapes = GetComponent<SkinnedMeshRenderer>();
                // Blend shape 0 gets a random weight from 0 to 100 to vary the body shape.
                blendShapes.SetBlendShapeWeight(0, Random.Range(0f, 100f));
            }

            SetDefault();
        }

        public void SetDefault()
        {
            if(renderer)
            {
                renderer.material = current;
            }
        }

        public void SetHighlighted()
        {
            if (renderer)
            {
                renderer.material = emissive;
            }
        }
    }
}

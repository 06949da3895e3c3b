/*
 * Uses one random index into two parallel arrays, so the highlight material always matches the
 * chosen default. highlightMaterials must be at least as long as materials.
 */
using UnityEngine;

namespace LaunchVest{
    public class DressUp2 : MonoBehaviour {
        public Material[] materials;
        public Material[] highlightMaterials;

        SkinnedMeshRenderer r;
        Material defaultMat;
        Material emissiveMat;

        // Use this for initialization
        void Start() {
            r = GetComponent<SkinnedMeshRenderer>();
            int random = Random.Range(0, materials.Length);
            defaultMat = materials[random];
            emissiveMat = highlightMaterials[random];
            r.material = defaultMat;
        }

        public void SetDefault() {
            r.material = defaultMat;
        }

        public void SetHighlighted() {
            r.material = emissiveMat;
        }
    }
}

/*
 * Fades the mesh's vertex colors from alpha 1 to 0 over 0.8 seconds, then deactivates the object,
 * which triggers its destruction.
 */
using UnityEngine;
using DG.Tweening;
public class SpriteFader : MonoBehaviour
{
    MeshFilter MeshFilter;
    Color[] colors;
        void Start()
    {
        MeshFilter = GetComponent<MeshFilter>();
        DOVirtual.Float(1, 0, .8f, Fade).OnComplete(() => {gameObject.SetActive(false);});
    }
    void Fade(float alpha) 
    {
        // The colors are read each step, so only alpha changes and the vertex RGB stays as it is.
        colors = MeshFilter.mesh.colors;
        for (int i = 0; i < colors.Length; i++) {
            colors[i].a = alpha;       
        }
        MeshFilter.mesh.colors = colors;
    }
    void OnDisable()
    {
        Destroy(gameObject);
    }
}

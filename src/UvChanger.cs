/*
 * Logs every material name, then scrolls the first material whose name contains the stripe text. A
 * negative texture offset is added each frame and wrapped into 0..1, about 1/180 per frame, so one
 * loop takes 180 frames.
 */
using System.Linq;

using UnityEngine;

public class UvChanger : MonoBehaviour 
{
  void Start () 
  {
    materials = GetComponent<MeshRenderer> ().materials;
    foreach (Material material in materials)
    {
      print (material.name);
    }

    // First throws if no material name matches.
    stripeMaterial = materials.Where (x => x.name.Contains ("Shi_No08_stripe")).First ();
  }
  
  void Update()
  {
    yoffset = Mathf.Repeat(yoffset - 0.0055555556f, 1);
    stripeMaterial.SetTextureOffset("_MainTex", new Vector2(0, yoffset));
  }

  private Material[] materials;
  private float yoffset;
  private Material stripeMaterial;
}

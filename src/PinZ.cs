/*
 * Each frame forces the object's world z to the z field, keeping x and y.
 */
using UnityEngine;

public class PinZ : MonoBehaviour
{
  public float z;

  void Start()
  {
  }

  void Update()
  {
    Vector3 position = transform.position;
    position.z = z;
    transform.position = position;
  }
}

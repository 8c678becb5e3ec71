/*
 * Pans an orthographic camera with WASD inside a box around the origin and zooms it with the
 * scroll wheel, clamping both every frame.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

  public float speed = 0.3f;
  public float zoomMin = 0f;
  public float zoomMax = 80f;
  public float zoom = 60f;
  public float boundary = 0f;
  public float scanY = 0f;
  public float scanX = 0f;

  // Update is called once per frame
  void Update () {
    Vector2 movement = Vector2.zero;
    if (Input.GetKey(KeyCode.W)) {
      // Scaling by deltaTime makes speed units per second, so the frame rate doesn't change it.
      movement += Vector2.up * speed * Time.deltaTime;
    }

    if (Input.GetKey(KeyCode.S)) {
      movement += Vector2.down * speed * Time.deltaTime;
    }

    if (Input.GetKey(KeyCode.A)) {
      movement += Vector2.left * speed * Time.deltaTime;
    }

    if (Input.GetKey(KeyCode.D)) {
      movement += Vector2.right * speed * Time.deltaTime;
    }

    Vector3 vector = this.transform.position + new Vector3(movement.x, movement.y, 0);
    // Position is clamped to ±scanY and ±scanX; with the default 0 the camera cannot pan at all.
    if(vector.y > scanY) {
      vector.y = scanY;
    } else if (vector.y < -scanY) {
      vector.y = -scanY;
    }

    if(vector.x > scanX) {
      vector.x = scanX;
    } else if (vector.x < -scanX) {
      vector.x = -scanX;
    }

    // A fixed z of -10 keeps the camera in front of the 2D scene.
    vector.z = -10;

    this.transform.position = vector;

    // Scrolling up lowers the orthographic size, which zooms in. The size is held between zoomMin
    // and zoomMax.
    zoom -= Input.mouseScrollDelta.y;
    if(zoom > zoomMax) {
      zoom = zoomMax;
    } else if (zoom <= zoomMin) {
      zoom = zoomMin;
    }
    this.GetComponent<Camera>().orthographicSize = zoom;
  }

}
